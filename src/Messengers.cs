/*
 * Opens messenger invite links through a native Android class. OnCreateInstance creates that class
 * once, calls its Initialize, and picks an app name and link based on whether ClientInfo reports
 * platform "M". InviteFriend gets the invite text and dispatches on the kind string. Each target
 * method calls the matching native static function and returns its boolean result.
 */
using UnityEngine;
using DrareVo.Common;
using DataPool;

public class Messengers : ZalbeZa<Messengers>
{
    private AndroidJavaClass classMessengers;
    private string appName = string.Empty;
    private string appLink = string.Empty;

    protected override void OnCreateInstance()
    {
        // The null check limits the native class, and its Initialize call, to one per instance.
        if (classMessengers == null)
        {
            classMessengers = new AndroidJavaClass("com.example.messengers.Messengers");
            classMessengers.CallStatic("Initialize", string.Empty);
        }

        // Only the exact string "M" selects the first name and link; any other value, including an
        // empty one, selects the second.
        if (ClientInfo.Instance.Platform == "M")
        {
            appName = "Sample Arcade Deluxe";
            appLink = "http://links.example/samplearcadedeluxe";
        }
        else
        {
            appName = "Sample Arcade";
            appLink = "http://links.example/samplearcade";
        }
    }

    public bool InviteFriend(string kind)
    {
        // The message is built once before dispatch, even when the kind is not recognized.
        string message = CommonTools.GetInviteFriendMessage();

        // This starts as true, so an unrecognized kind returns true without opening anything.
        bool result = true;
        switch (kind)
        {
            case "Whatsapp":
                result = WhatsAppLink(message);
                break;
            case "Line":
                result = LineLink(message);
                break;
            case "KakaoTalk":
                result = KakaoLink(message);
                break;
        }

        return result;
    }

    private bool KakaoLink(string message)
    {
        bool result = false;
        // The native function takes eight arguments. The two branches differ in their store,
        // scheme and fallback link values, and the "M" branch passes empty strings for the first
        // two.
        if (ClientInfo.Instance.Platform == "M")
        {
            result = classMessengers.CallStatic<bool>("cjOpenKakaoAppLinkWithFullArg",
                                                                            string.Empty,
                                                                            string.Empty,
                                                                            "market://details?id=com.example.samplearcadedeluxe",
                                                                            "samplearcadedeluxe://execute",
                                                                            appLink,
                                                                            message,
                                                                            appName,
                                                                            "UTF-8");

        }
        else
        {
            result = classMessengers.CallStatic<bool>("cjOpenKakaoAppLinkWithFullArg",
                                                                            "https://itunes.apple.com/app/idAPP_STORE_ID",
                                                                            "samplearcade://execute",
                                                                            "market://details?id=com.example.samplearcade",
                                                                            "samplearcade://execute",
                                                                            "https://www.facebook.com/SampleArcade",
                                                                            message,
                                                                            appName,
                                                                            "UTF-8");

        }

        return result;
    }

    private bool LineLink(string message)
    {
        bool result = false;
        // On any platform other than Android, this returns false without calling the native class.
        if (Application.platform == RuntimePlatform.Android)
        {
            result = classMessengers.CallStatic<bool>("cjOpenLineLink", message, appLink, appName);
        }

        return result;
    }

    private bool WhatsAppLink(string message)
    {
        bool result = false;
        // This uses the same Android-only guard as LineLink, and the arguments are the message,
        // the link, then the app name.
        if (Application.platform == RuntimePlatform.Android)
        {
            result = classMessengers.CallStatic<bool>("cjOpenWhatsAppLink", message, appLink, appName);
        }

        return result;
    }
}
