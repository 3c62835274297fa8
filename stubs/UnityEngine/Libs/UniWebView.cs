// Stand-in of the UniWebView plug-in (UniWebView, UniWebViewEdgeInsets, UniWebViewMessage). No page is drawn:
// Load() fetches url over HTTP (HttpClient); the next Update raises OnLoadBegin, and the Update after the answer
// raises OnLoadComplete(view, success, error). Show/Hide/LockScreenSize keep no state that anything reads.
// OnWebViewDestroy is raised when the component is destroyed. A touch on one of the loaded page's links
// "uniwebview://<path>" is TouchLink("<path>") (console: send <view object> TouchLink cancel), which raises
// OnReceivedMessage with rawData "<path>". OnWebViewShouldClose comes from the device's back button: never raised.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
    Task<string> loading;
    bool beginPending;
    string page = "";

    public string url { get; set; }
    public UniWebViewEdgeInsets insets { get; set; } = new UniWebViewEdgeInsets(0, 0, 0, 0);

    public event Action<UniWebView> OnLoadBegin;
    public event Action<UniWebView, bool, string> OnLoadComplete;
    public event Action<UniWebView, UniWebViewMessage> OnReceivedMessage;
    public event Func<UniWebView, bool> OnWebViewShouldClose;
    public event Action OnWebViewDestroy;

    public void Load()
    {
        string address = url;
        beginPending = true;
        loading = Task.Run(async () =>
        {
            try
            {
                using HttpResponseMessage answer = await client.GetAsync(address);
                page = await answer.Content.ReadAsStringAsync();
                return answer.IsSuccessStatusCode ? null : "HTTP " + (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e) { return e.Message; }
        });
    }

    /// <summary>The user touches the loaded page's link "uniwebview://" + path.</summary>
    public void TouchLink(string path)
    {
        if (loading == null && page.Contains("uniwebview://" + path)) OnReceivedMessage?.Invoke(this, new UniWebViewMessage(path));
        else Debug.Log("[UniWebView] no link uniwebview://" + path + " on the page " + url);
    }

    public void Show() { }
    public void Hide() { }
    public void LockScreenSize(bool lockScreenSize, int width, int height) { }

    void Update()
    {
        if (beginPending)
        {
            beginPending = false;
            OnLoadBegin?.Invoke(this);
        }
        if (loading != null && loading.IsCompleted)
        {
            string error = loading.Result;
            loading = null;
            OnLoadComplete?.Invoke(this, error == null, error);
        }
    }

    void OnDestroy() => OnWebViewDestroy?.Invoke();
}

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop; left = aLeft; bottom = aBottom; right = aRight;
    }
}

public class UniWebViewMessage
{
    public UniWebViewMessage(string rawMessage) { rawData = rawMessage; }
    public string rawData { get; }
}
