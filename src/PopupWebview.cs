/*
 * Shows a web page in a native UniWebView over the game, either as a centered window inside a
 * decorative frame or as a full-width view below a fan-page title bar. Each public Init method
 * turns page-unit sizes into pixel insets, places the frame and then calls the private Initialize,
 * which subscribes load, message and close handlers, starts a timeout coroutine and loads the URL.
 * The view is shown either when loading begins or when it completes, depending on loadShowScreen;
 * a timeout or failed load sends a "cancel" message to the link callback instead. Closing runs
 * DoCloseJob once per load, which unsubscribes handlers, restores the screen orientation and
 * reports the close to MembershipManager.
 */
using UnityEngine;
using System.Collections;

public class PopupWebview : PopupBase<PopupWebview> {
	/// <summary>
	/// Border added on each side of the web view when sizing the frame, so the frame is 70 pixels
	/// wider than the view; frameDY also serves as the top offset in Move2Top.
	/// </summary>
	public const int frameDX = 35;
	public const int frameDY = 35;
    /// <summary>
    /// When true the page is shown as soon as loading begins; when false it is shown only after a
    /// successful load completes.
    /// </summary>
    public bool loadShowScreen = false;

    public GameObject title;
    public UniWebView webView;
    public GameObject webFrame;
    public GameObject masking;

    public GameObject fanPageTitle;
    public GameObject fanPageTitleBackground;

    private System.Action<string> linkClickCallback;
    /// <summary>
    /// Set by ResizeFrame when the insets leave room for a frame; used when the page is shown to
    /// decide whether the frame becomes visible.
    /// </summary>
    private bool showFrameAfterLoading;

    private int pixelWidth;
    private int pixelHeight;
    /// <summary>
    /// Gates OnClickClose and OnBackButtonClose; before the page loads, a close only hides the web
    /// view.
    /// </summary>
    private bool isLoadComplete = false;

    public System.Action backCloseCallback = null;	//팬 초대 팝업과 같이 백버튼을 위한 예외처리 필요한 팝업들을 위해 새로 도입. 기본적으로 null이며 null이 아닐경우 OnBackButtonClose에 팝업닫기 문구를 요청됨을 알려줌.

    [UnityEngine.HideInInspector]
    private Orientation orientation = Orientation.Portrait;
    [UnityEngine.HideInInspector]
    private WebviewStyle webviewStyle;
    [UnityEngine.HideInInspector]
    private ScreenOrientation oldScreenOrientation;
    [UnityEngine.HideInInspector]
    private bool oldAutorotateToPortrait;
    [UnityEngine.HideInInspector]
    private bool oldAutorotateToPortraitUpsideDown;
    [UnityEngine.HideInInspector]
    private bool oldAutorotateToLandscapeLeft;
    [UnityEngine.HideInInspector]
    private bool oldAutorotateToLandscapeRight;
    [UnityEngine.HideInInspector]
    private int widthOnOpen;
    [UnityEngine.HideInInspector]
    private bool haveOnCloseJob = false;
    [UnityEngine.SerializeField]
    private UISprite backGround;
    public float timeOut = 15f;

    public struct IntVector2 {
        public int x;
        public int y;

        public IntVector2(int xx, int yy) {
            x = xx;
            y = yy;
        }
    }

    private enum Orientation {
        Portrait = 0,
        Landscape = 1,
    }

    private enum WebviewStyle {
        CenterWithFrame = 0,
        FullscreenWithTitle = 1,
    }

    public delegate void DelegateShowKeyboard(bool show);
    public event DelegateShowKeyboard OnShowAndroidKeyboard;

    protected override void Awake() {
        // Keeps the popup alive across scene loads, so the web view and its subscriptions outlive
        // the scene that opened it.
        DontDestroyOnLoad(transform.gameObject);
		base.Awake();
	}

	/// <summary>
	/// Returns the left offset that centers a span of len pixels, e.g. width 1280 and len 800 give
	/// (1280-800)/2 = 240; a span as wide as the screen or wider gives 0.
	/// </summary>
	private int MarginX(int len) {
		if ( len >= Screen.width)
			return 0;
		
		return (Screen.width - len) / 2;
	}

	private int MarginY(int len) {
		if (len >= Screen.height)
			return 0;
		
		return (Screen.height - len) / 2;
	}

    /// <summary>
    /// Scales page units by the device density from GalvelioPlugin and clamps to the screen, e.g.
    /// 400x300 at density 2 gives 800x600, and on a 1280x720 screen 700x400 at density 2 gives
    /// 1280x720 after clamping.
    /// </summary>
    public PopupWebview.IntVector2 WebWidth2Pixel(int widthPage, int heightPage) {
        float dips = GalvelioPlugin.GetDIPS();
        int widthPixel = Mathf.RoundToInt(widthPage * dips);
        int heightPixel = Mathf.RoundToInt(heightPage * dips);

        if (widthPixel > Screen.width)
            widthPixel = Screen.width;

        if (heightPixel > Screen.height)
            heightPixel = Screen.height;

        return new IntVector2(widthPixel, heightPixel);
    }

    public void Move2Top() {
		// Keeps the horizontal centering and puts the view frameDY pixels below the top edge.
		int x = MarginX(pixelWidth);
		ChangePos(x, frameDY);
	}

	public void Move2Center() {
		int x = MarginX(pixelWidth);
		int y = MarginY(pixelHeight);
		ChangePos(x, y);
	}

	/// <summary>
	/// Relies on pixelWidth and pixelHeight from a previous Init call to keep the view size while
	/// its top-left corner moves to (x, y).
	/// </summary>
	public void ChangePos(int x, int y) {
		if(webFrame == null)
			return;

		int w = Screen.width - pixelWidth - x;
		int h = Screen.height - pixelHeight - y;

		if (w < 0)
			w = 0;

		if (h < 0)
			h = 0;

        // Offsets are taken from the old insets before they are replaced, so the frame moves by
        // the same amount as the view.
        int dx = x - webView.insets.left;
        int dy = y - webView.insets.top;

		webView.insets = new UniWebViewEdgeInsets(y, x, h, w);

		// The frame moves by dx to the right and dy down; y is subtracted because the frame's
		// local y grows upward while the insets count from the top.
		if ( webFrame.activeSelf == true)
			webFrame.transform.localPosition = new Vector3(webFrame.transform.localPosition.x + dx, webFrame.transform.localPosition.y - dy, webFrame.transform.localPosition.z);
	}

    void Update() {
        if (webviewStyle == WebviewStyle.FullscreenWithTitle) {
            // Re-applies the title-bar top inset whenever the screen width changes, such as after
            // a rotation.
            if (widthOnOpen != Screen.width) {
                widthOnOpen = Screen.width;
                SetFanPageTitleSize();
            }
        }
    }

    public void Initialize(string url, int xpos, int ypos, int widthPage, int heightPage, System.Action<string> clickcallback) {
        if (webView == null)
            return;

        IntVector2 size = WebWidth2Pixel(widthPage, heightPage);

		pixelWidth = size.x;
		pixelHeight = size.y;

		// A position of zero or less means center on that axis.
		if ( xpos <= 0)
			xpos = MarginX(size.x);

		if ( ypos <= 0)
			ypos = MarginY(size.y);

		// Right and bottom insets are what is left after the view, e.g. a 1280x720 screen with an
		// 800x600 view centered at (240, 60) gives right 240 and bottom 60, so the insets are top
		// 60, left 240, bottom 60, right 240.
		int w = Screen.width - size.x - xpos;
		int h = Screen.height - size.y - ypos;

		if (w < 0)
			w = 0;

		if (h < 0)
			h = 0;

		webView.insets = new UniWebViewEdgeInsets(ypos, xpos, h, w);

		// Must run after the insets are set, because ResizeFrame sizes the frame from
		// webView.insets.
		ResizeFrame(xpos, ypos);
        
        orientation = Orientation.Landscape;
        webviewStyle = WebviewStyle.CenterWithFrame;

        Initialize(url, clickcallback);

        widthOnOpen = Screen.width;
    }

    public void InitEventPage(string url, int xpos, int ypos, int rightmargin, int bottommargin, System.Action<string> clickcallback) {
        if (webView == null)
            return;

        // Event pages take margins directly and skip ResizeFrame, so the frame stays hidden after
        // loading.
        showFrameAfterLoading = false;

        webView.insets = new UniWebViewEdgeInsets(ypos, xpos, bottommargin, rightmargin);

        orientation = Orientation.Landscape;
        webviewStyle = WebviewStyle.CenterWithFrame;

        Initialize(url, clickcallback);

        widthOnOpen = Screen.width;
    }

    public void InitWithFanpageTitle(string url, System.Action<string> clickcallback) {
        if (webView == null)
            return;

        IntVector2 size = WebWidth2Pixel(Screen.width, Screen.height);

        pixelWidth = size.x;
        pixelHeight = size.y;

        // Default title bar height, replaced by the title background's vertical scale when that
        // object is set.
        int top = 97;
        if (fanPageTitleBackground != null) {
            top = (int)fanPageTitleBackground.transform.localScale.y;
        }

        webView.insets = new UniWebViewEdgeInsets(top, 0, 0, 0);

        // With zero left and right insets ResizeFrame hides the frame and leaves
        // showFrameAfterLoading false.
        ResizeFrame(0, 0);

        orientation = Orientation.Portrait;
        webviewStyle = WebviewStyle.FullscreenWithTitle;

        if (fanPageTitle != null) {
            // Kept hidden until the page is shown; SetOrientationStyle turns it on for this style.
            fanPageTitle.SetActive(false);
        }

        Initialize(url, clickcallback);

        widthOnOpen = Screen.width;
    }

    /// <summary>
    /// Places and sizes the view and frame the same way as the first Initialize overload.
    /// </summary>
    public void InitPosition(string url, int xpos, int ypos, int widthPage, int heightPage, System.Action<string> clickcallback) {
        if (webView == null)
            return;

        IntVector2 size = WebWidth2Pixel(widthPage, heightPage);

        pixelWidth = size.x;
        pixelHeight = size.y;

        if (xpos <= 0)
            xpos = MarginX(size.x);

        if (ypos <= 0)
            ypos = MarginY(size.y);

        int w = Screen.width - size.x - xpos;
        int h = Screen.height - size.y - ypos;

        if (w < 0)
            w = 0;

        if (h < 0)
            h = 0;

        webView.insets = new UniWebViewEdgeInsets(ypos, xpos, h, w);

        ResizeFrame(xpos, ypos);

        orientation = Orientation.Landscape;
        webviewStyle = WebviewStyle.CenterWithFrame;

        Initialize(url, clickcallback);

        widthOnOpen = Screen.width;
    }

    void Initialize(string url, System.Action<string> clickcallback) {
        ShowLoading(true);
        // Restarting by name stops any timeout left from a previous load before a new one starts;
        // Unity stops a coroutine started by name only through its name.
        StopCoroutine("OnLoadFailCheck");
        Coroutine load = StartCoroutine("OnLoadFailCheck");
        haveOnCloseJob = true;
        isLoadComplete = false;

        // The message handler is subscribed only with a callback, and ClearCallback unsubscribes
        // it only when a callback was stored.
        if (clickcallback != null) {
            linkClickCallback = clickcallback;
            webView.OnReceivedMessage += OnReceivedMessage;
        }

        webView.OnLoadBegin += HandleOnLoadBegin;
        webView.OnLoadComplete += OnLoadComplete;
        webView.OnLoadComplete += OnLoadCompleteUserTracking;
        webView.OnWebViewShouldClose += OnWebViewClose;
        webView.OnWebViewDestroy += OnWebViewDestroy;
        webView.OnWebViewShouldClose += OnWebViewShouldClose;
		webView.url = url;
        RaiseCallbackOnWebOpening();

        webView.Load();
        
        if(masking) {
            masking.SetActive(false);
        }

        // Cleared at every load, so a caller that needs back-button handling must set
        // backCloseCallback after calling an Init method.
        backCloseCallback = null;
    }

    /// <summary>
    /// The parameter named webView hides the field inside this method.
    /// </summary>
    void HandleOnLoadBegin(UniWebView webView) {
        // Unsubscribes itself so the show steps run for the first load event only.
        webView.OnLoadBegin -= HandleOnLoadBegin;

        if (loadShowScreen) {
            isLoadComplete = true;
            StopCoroutine("OnLoadFailCheck");
            if (webView != null) {
                SetOrientationStyle();
                webView.Show();
                ShowFrame(showFrameAfterLoading);
                RaiseCallbackOnWebShow();
            } else {
                RaiseCallbackWebClose();
                OnReceivedMessage(webView, new UniWebViewMessage("cancel"));
            }
            ShowLoading(false);

            if (masking) {
                masking.SetActive(true);
            }
        }
    }

    public void ShowFrame(bool show) {
		if(webFrame)
			webFrame.SetActive(show);
	}

	public void ResizeFrame(int xpos, int ypos) {
		ShowFrame(false);

        // A frame is drawn only when the insets leave at least 70 pixels in both directions, which
        // is the width of the two frameDX or frameDY borders.
        if (webView.insets.top + webView.insets.bottom < 70 || webView.insets.left + webView.insets.right < 70) {
            showFrameAfterLoading = false;
            return;
        }

        showFrameAfterLoading = true;

        if (webFrame) {
            // The frame is the view size plus frameDX and frameDY on each side, e.g. insets
            // 60/240/60/240 on 1280x720 give a scale of 870x670.
            webFrame.transform.localScale = new Vector3(Screen.width -
                                                        webView.insets.right -
                                                        webView.insets.left +
                                                        frameDX +
                                                        frameDX,
                                                        Screen.height -
                                                        webView.insets.bottom -
                                                        webView.insets.top +
                                                        frameDY +
                                                        frameDY,
                                                        webFrame.transform.localScale.z);

            // Uses the scale set just above, so with the same example x = 240 - (640 - 435) - 35 =
            // 0 and y = 360 - 335 - 60 + 35 = 0, centering the frame around the view.
            webFrame.transform.localPosition = new Vector3(xpos - 
                (Screen.width / 2 - webFrame.transform.localScale.x / 2) -
                frameDX,
                Screen.height / 2 - webFrame.transform.localScale.y / 2 - ypos +
                frameDY,
                webFrame.transform.localPosition.z);
        }
    }

    public bool OnWebViewClose(UniWebView uniwebview) {
        return true;
    }

    public void DoCloseJob() {
        if (!haveOnCloseJob)
            return;

        // Cleared first so a repeated call from another close path returns at once.
        haveOnCloseJob = false;
        ClearCallback();
        ResetOrientationStyle();
        RaiseCallbackWebClose();
    }

    public void OnWebViewDestroy() {
        DoCloseJob();
        ShowLoading(false);
    }

    public void Destroy() {
        DoCloseJob();
        // OnClickClose hides the view; its own DoCloseJob call returns at once because the job
        // already ran.
        OnClickClose(gameObject);
    }
    /// <summary>
    /// Runs any pending back-button callback once, then reports "cancel" to the link callback;
    /// returning true lets the web view close.
    /// </summary>
    public bool OnWebViewShouldClose(UniWebView webView) {
        if (backCloseCallback != null) {
            backCloseCallback();
            backCloseCallback = null;
        }

		OnReceivedMessage(webView, new UniWebViewMessage("cancel"));
		return true;
	}

	public void SetBackGroundAlpha(float alphaValue) {
		backGround.color = new Color(backGround.color.r, backGround.color.g, backGround.color.b, alphaValue);
	}

	void OnClickXButton(GameObject obj) {	//x버튼 누를시에는 어차피 종료
		if (backCloseCallback != null) {
			backCloseCallback ();
			backCloseCallback = null;
		}

		OnClickClose(obj);
	}
		
	void RaiseCallbackOnWebOpening() {
		// The popup counts as full screen only when all four insets are zero; the same check
		// appears in each RaiseCallback method.
		bool isFullScreen = (webView.insets.left == 0 && webView.insets.right == 0 && webView.insets.top == 0 && webView.insets.bottom == 0) ? true : false;
		if (DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.IsActive) {
			DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RaiseCallback("OnWebPopupOpening", isFullScreen);
		}
	}

	void RaiseCallbackOnWebShow() {
		bool isFullScreen = (webView.insets.left == 0 && webView.insets.right == 0 && webView.insets.top == 0 && webView.insets.bottom == 0) ? true : false;
		if (DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.IsActive) {
			DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RaiseCallback("OnWebPopupShow", isFullScreen);
		}
	}

    void RaiseCallbackWebClose() {
        bool isFullScreen = (webView.insets.left == 0 && webView.insets.right == 0 && webView.insets.top == 0 && webView.insets.bottom == 0) ? true : false;
        if (DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.IsActive) {
            DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RaiseCallback("OnWebPopupClose", isFullScreen);
        }
    }

    void SetFanPageTitleSize() {
        // Reads fanPageTitleBackground directly, so it is only reached through Update for the
        // FullscreenWithTitle style.
        webView.insets = new UniWebViewEdgeInsets((int) fanPageTitleBackground.transform.localScale.y, 0, 0, 0);
    }

    void SetOrientationStyle() {
        // Only the portrait fan-page style forces portrait and turns off landscape auto-rotation,
        // while MembershipManager stops its orientation reset.
        if (orientation == Orientation.Portrait) {
            DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.Instance.StopOrientationReset();
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
        }

        if (fanPageTitle != null) {
            fanPageTitle.SetActive(webviewStyle == WebviewStyle.FullscreenWithTitle);
        }
    }

    /// <summary>
    /// Undoes SetOrientationStyle for the portrait style, returning to landscape and restarting the
    /// orientation reset in MembershipManager.
    /// </summary>
    void ResetOrientationStyle() {
        if(orientation == Orientation.Portrait) {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.Instance.StartOrientationReset();
        }

        if (fanPageTitle != null) {
            fanPageTitle.SetActive(false);
        }
    }

    void OnLoadComplete(UniWebView uniwebview, bool success, string errorMessage) {
        // Unsubscribes itself, so a later call from the timeout coroutine still runs the body but
        // removes nothing more.
        webView.OnLoadComplete -= OnLoadComplete;

        if (!loadShowScreen) {
            isLoadComplete = true;
            StopCoroutine("OnLoadFailCheck");
            // A failed load, or a timeout reaching here with success false, reports the close and
            // sends "cancel" to the link callback instead of showing the page.
            if (success) {
                SetOrientationStyle();
                webView.Show();
                ShowFrame(showFrameAfterLoading);
                RaiseCallbackOnWebShow();
            } else {
                RaiseCallbackWebClose();
                OnReceivedMessage(webView, new UniWebViewMessage("cancel"));
            }
            ShowLoading(false);

            if (masking) {
                masking.SetActive(true);
            }
        }
    }

    void OnLoadCompleteUserTracking(UniWebView uniwebview, bool success, string errorMessage) {
    }

    void OnReceivedMessage(UniWebView uniwebview, UniWebViewMessage message) {
        if (linkClickCallback == null)
            return;

        // Messages reach the callback as a path, e.g. the "cancel" message sent on failure arrives
        // as "/cancel".
        linkClickCallback("/" + message.rawData);
    }

    public void ShowAndroidKeyboard(string msg) {
        if (OnShowAndroidKeyboard != null) {
            // Any text other than "true", in any letter case, is passed to listeners as false.
            OnShowAndroidKeyboard(msg.ToLower() == "true");
        }
    }

    void ClearCallback() {
        if (linkClickCallback != null) {
            linkClickCallback = null;

            if (webView != null) {
                // Removed here only when a callback was stored, matching the conditional subscribe
                // in Initialize.
                webView.OnReceivedMessage -= OnReceivedMessage;
            }
        }

        if (webView != null) {
            webView.OnLoadBegin -= HandleOnLoadBegin;
            webView.OnLoadComplete -= OnLoadComplete;
            webView.OnLoadComplete -= OnLoadCompleteUserTracking;
            webView.OnWebViewShouldClose -= OnWebViewClose;
            webView.OnWebViewShouldClose -= OnWebViewShouldClose;
        }

        backCloseCallback = null;
    }

	/// <summary>
	/// Stopped by name from HandleOnLoadBegin, OnLoadComplete and Initialize; if none of them stops
	/// it within timeOut seconds it treats the load as failed and shows a network message for 5
	/// seconds.
	/// </summary>
	IEnumerator OnLoadFailCheck() {
		yield return new WaitForSeconds(timeOut);	//15초 그냥 다운받으면 그렇게까지 안걸림.
		string text = SettingSystem.Instance.Localize("Popup.Disconnected.CheckNetwork");
		OnLoadComplete(null, false, text);
		PopupMessage msg = PopupTools.CreateMessagePopup(text, 5f, null);
	}

	public void OnClickClose(GameObject obj) {
        webView.Hide();

        // Before loading finishes the view is only hidden; DoCloseJob and OnClose do not run and
        // the timeout coroutine keeps going.
        if (isLoadComplete) {
            DoCloseJob();
            OnClose();
        }
    }

	public void OnBackButtonClose() {
        // Ignored until the page has loaded; a set backCloseCallback runs before the close but is
        // not cleared here, since DoCloseJob clears it through ClearCallback.
        if (isLoadComplete) {
			if (backCloseCallback != null) {
				backCloseCallback ();	//체크되는 웹팝업이 있을 경우 알려주도록 한다.
			}

			OnClickClose(gameObject);
        }
	}

    /// <summary>
    /// Forwards the lock size unchanged to the web view.
    /// </summary>
    public void LockScreenSize(bool lockScreenSize, int lockScreenWidth, int lockScreenHeight) {
        webView.LockScreenSize(lockScreenSize, lockScreenWidth, lockScreenHeight);
    }
}
