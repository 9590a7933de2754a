/*
 * On every 2D collision, shows the child object named "1" for 0.3 seconds and plays a random peg
 * sound.
 */
using UnityEngine;
using System.Collections;

public class ChangeFace : MonoBehaviour
{
    GameObject face1;

    void OnCollisionEnter2D()
    {
        face1 = transform.Find("1").gameObject;
        face1.SetActive(true);
        StartCoroutine(WaitAndSetFalse());
        // Unity's integer Random.Range excludes its upper bound, so the clip name is "Pegs1" to
        // "Pegs4".
        SoundManage.SoundPlay("Pegs" + Random.Range(1, 5));
    }

    IEnumerator WaitAndSetFalse()
    {
        yield return new WaitForSeconds(0.3f);
        face1.SetActive(false);
    }
}
