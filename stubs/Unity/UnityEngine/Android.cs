// Stand-in for Unity's Android bridge (UnityEngine) and, behind it, the channel SDK: sign-in, payment (unpaid) and ads.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>The SDK answers payments unpaid; only a test's own call may switch this on.</summary>
        public static bool PaymentsSucceed;

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }

        /// <summary>Answers go back as UnitySendMessage does: to the object named Android, in the next frame.</summary>
        public void Call(string methodName, params object[] args)
        {
            Debug.Log("SDK " + methodName + " " + string.Join(" ", args));
            if (methodName == "Login")
                Engine.SendNextFrame("Android", "SDKLoginSuccess", "sdk" + SystemInfo.deviceUniqueIdentifier.Substring(0, 8));
            else if (methodName == "Pay" && PaymentsSucceed)
                Engine.SendNextFrame("Android", "PaySuccess", "支付成功");
            else if (methodName == "Pay")
                Engine.SendNextFrame("Android", "DebugTip", "未付款：渠道SDK的替身不收款");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass() { }
        public AndroidJavaClass(string className) { }
    }
}
