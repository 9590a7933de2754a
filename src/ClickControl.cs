/*
 * Throttles input: Click clears the shared canClick flag, and Update sets it again once more than
 * 0.35 seconds of in-game time have passed.
 */
using UnityEngine;

public class ClickControl : MonoBehaviour
{
    public static bool canClick = false;
    const float interval = 0.35f;
    const float autoDelay = 2f;
    static float curTime;
    static bool isAuto;

    void Update()
    {
        // Outside the game the timer does not advance, so a pending lockout pauses there.
        if (!PlotManage.InGame) return;
        if (!canClick)
        {
            curTime += Time.deltaTime;
            if (curTime > interval)
            {
                curTime = 0;
                canClick = true;
            }
        }
    }

    public static void Click()
    {
        canClick = false;
    }

    public static void SetAuto(bool value)
    {
        isAuto = value;
    }
}
