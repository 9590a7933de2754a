/*
 * Drives the ball in a 2D physics mini-game. A trigger whose name starts with "b" hides the ball
 * and passes that object's price label to ViewBall. Contact with objects whose names start with
 * "l" or "r" pushes the ball right or left.
 */
using UnityEngine;

public class TriggerEnter : MonoBehaviour
{
    private static GameObject ball;
    private static GameObject face1;

    public static GameObject Btn_Close;

	// Use this for initialization
	void Start ()
    {
        ball = gameObject;
        Btn_Close = ViewGlobal.UIRoot.transform.Find("BallPanel/Btn_Close").gameObject;
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.name.StartsWith("b"))
        {
            gameObject.SetActive(false);
            string money = collider.transform.Find("price").GetComponent<UILabel>().text;
            ViewBall.GetGold(collider.gameObject, money);
            SoundManage.SoundPlay("BambooHit");
            ViewBall.Reset();
        }
    }
  
    void OnCollisionStay2D(Collision2D collider)
    {
        if (collider.transform.name.StartsWith("l"))
        {
            // Force is added on every physics step of contact, so the push keeps building while
            // the contact lasts.
            ball.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 40);
        }
        else if (collider.transform.name.StartsWith("r"))
        {
            ball.GetComponent<Rigidbody2D>().AddForce(Vector2.left * 40);
        }
    }
}
