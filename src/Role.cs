/*
 * Makes a face blink by toggling the "curFace" child on and off. Start finds both face children,
 * and StartBlink sets the sprites and begins the cycle. After curFace reappears it stays visible
 * for 0.2 s, and after it hides it stays hidden for 1 or 2 s. StopBlink ends the cycle with
 * curFace shown.
 */
using UnityEngine;

public class Role : MonoBehaviour {
	
	private GameObject curFace;
	private GameObject preFace;

	public bool canBlink = false;	//可以眨眼，不是所有的脸部都可以实现眨眼功能

	public Color color = Color.white;
	public float posX = -100;

	void Start () {
		curFace = transform.Find("curFace").gameObject;
		preFace = transform.Find("preFace").gameObject;
	}

	private void SetFace(){
		curFace.GetComponent<UISprite>().color = Color.white;
		curFace.GetComponent<UISprite>().spriteName = "2";
		preFace.GetComponent<UISprite>().spriteName = "1";
	}

	private float FaceSpeed = 1;
	private bool Blinking = false;
	private bool show = true;
	private float time;

	void Update () {
		if(Blinking){
			time += Time.deltaTime;
			if(time > FaceSpeed)
			{
				show = !show;
				curFace.SetActive(show);
				time = 0;
				if(show){
					FaceSpeed = 0.2f;
				}
				else{
					// The integer overload excludes its maximum, so the wait is 1 or 2 seconds.
					FaceSpeed = Random.Range(1,3);
				}
			}
		}
	}
	
	public void StartBlink(){
		SetFace();
		Blinking = true;
	}

	public void StopBlink(){
		Blinking = false;
		// Stopping always leaves curFace visible, even when it was mid-blink.
		curFace.SetActive(true);
	}
}
