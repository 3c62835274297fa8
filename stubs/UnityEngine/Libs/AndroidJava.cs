// Stand-in of Unity's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass) and of the Java side that the
// app reaches through it (the player plays Android). Answers go back as UnityPlayer.UnitySendMessage does: to the
// named object, on the next frame.
// - billing plug-in (com.selrorex.plugins.iab.BillingActivity): Init answers OnAndroidInitComplete "1"; every
//   RequestPurchase is answered OnPurchaseFail (not paid); a purchase is never made.
// - push plug-in (GCMManager): registering answers its listener onRegisteredForPushNotifications with a fixed token.
// - misc plug-in (PluginUtil) and the device: on the network, not rooted, density 1, version Application.version,
//   locale en_US, network country "us"; no other app is installed (startActivity logs the intent's address).
// Other calls do nothing and return default ("" for a string, a blank object for an object).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const string Billing = "com.selrorex.plugins.iab.BillingActivity";
        const string PushToken = "standin-push-token";
        readonly string className;
        string listener, data;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) => Answer(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Return<T>(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Answer(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Return<T>(methodName, args);
        /// <summary>A Java object field (e.g. UnityPlayer.currentActivity) is a blank object; a string field its name.</summary>
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName)
            : typeof(T) == typeof(string) ? (T)(object)fieldName : default;
        public void Dispose() { }

        void Answer(string method, object[] args)
        {
            if (className == Billing && method == "Init") UnitySendMessage("InAppBuy", "OnAndroidInitComplete", "1");
            else if (className == Billing && method == "RequestPurchase") UnitySendMessage("InAppBuy", "OnPurchaseFail", "not paid");
            else if (method == "setListenerName") listener = (string)args[0];
            else if (method == "registerForPushNotifications") UnitySendMessage(listener, "onRegisteredForPushNotifications", PushToken);
            else if (method == "setData") data = ((AndroidJavaObject)args[0]).className;
            else if (method == "startActivity") Debug.Log("[Android] startActivity " + ((AndroidJavaObject)args[0]).data);
        }

        T Return<T>(string method, object[] args)
        {
            Answer(method, args);
            object r = method switch
            {
                "IsNetworkAvailable" => true,
                "GetDIPS" => 1f,
                "GetVersionName" => Application.version,
                "GetVersionCode" => 1,
                "toString" => "en_US",
                "getNetworkCountryIso" => "us",
                "getPushToken" => PushToken,
                "parse" => new AndroidJavaObject((string)args[0]),
                _ => null,
            };
            if (r == null && typeof(T) == typeof(string)) r = "";
            if (r == null && typeof(T) == typeof(AndroidJavaObject) && method != "getLaunchIntentForPackage")
                r = new AndroidJavaObject(method == "Instance" || method == "getInstance" ? className : method);
            return r is T t ? t : default;
        }

        static void UnitySendMessage(string objectName, string method, string arg) =>
            EngineLoop.Post(() => GameObject.Find(objectName)?.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
