// Stand-in of the Facebook Unity SDK 6 (FB, FBResult, OGActionType, Facebook.HttpMethod, Facebook.MiniJSON.Json).
// Facebook is a sign-in service that is not reached here: Init completes, nobody is ever logged in (IsLoggedIn false,
// AccessToken ""), Login answers as a user who cancelled, and API, AppRequest and GetDeepLink answer with an error.
// Every answer comes in the next frame, as the SDK's do. The JSON reader parses for real (MiniJSON.Json).
using System;
using System.Collections.Generic;

public static class FB
{
    internal const string Unavailable = "Facebook is not available";

    public static bool IsLoggedIn => false;
    public static string AccessToken => "";

    public static void Init(Action onInitComplete, Action<bool> onHideUnity = null, string authResponse = null) =>
        LibRunner.Post(() => onInitComplete?.Invoke());

    public static void Login(string scope = "", Action<FBResult> callback = null) =>
        Answer(callback, new FBResult("{\"is_logged_in\":false,\"user_id\":\"\",\"access_token\":\"\",\"cancelled\":true}"));

    public static void Logout() { }

    public static void ActivateApp() { }

    public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback = null,
        Dictionary<string, string> formData = null) => Answer(callback, new FBResult("", Unavailable));

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
        string data, string title, Action<FBResult> callback) => Answer(callback, new FBResult("", Unavailable));

    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data,
        string title, Action<FBResult> callback) => Answer(callback, new FBResult("", Unavailable));

    public static void GetDeepLink(Action<FBResult> callback) => Answer(callback, new FBResult("", Unavailable));

    static void Answer(Action<FBResult> callback, FBResult result)
    {
        if (callback != null) LibRunner.Post(() => callback(result));
    }
}

public class FBResult
{
    public FBResult(string text, string error = null) { Text = text; Error = error; }
    public string Text { get; }
    /// <summary>null when the call succeeded.</summary>
    public string Error { get; }
}

public sealed class OGActionType { }

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) => global::MiniJSON.Json.Deserialize(json);
    }
}
