/*
 * Lets the player pick a profile avatar from built-in sprites, upload a photo from the device
 * gallery, or sync a Facebook profile picture. Initialize ticks the checkbox matching the current
 * profile image and chooses which of the two image areas to show. Picker events are subscribed
 * only while enabled. A loaded image is clamped to the upload size limits, JPEG-encoded under a
 * byte cap, then sent through SequenceContents when the link is connected or otherwise stored on
 * MyInfo. Update watches the page view's position to swap the two page indicator icons.
 */
using UnityEngine;
using COMMUNITY;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

using PickerEvents;

public class PopupAvatar : PopupBase<PopupAvatar>
{
	const string LP = "[PopupAvatar.";

    public GameObject avatarRoot;

    [SerializeField]
    private GameObject  pageIcon1On;

    [SerializeField]
    private GameObject  pageIcon1Off;

    [SerializeField]
    private GameObject  pageIcon2On;

    [SerializeField]
    private GameObject  pageIcon2Off;

    [SerializeField]
    private GameObject  pageLineView;

    [SerializeField]
    private GameObject selectImageArea;

    [SerializeField]
    private GameObject selectImageAreaFB;

    [SerializeField]
    private UICheckbox noneAvatar;

    /// <summary>
    /// Either 1 or 2; Update uses it so the icons are switched once per crossing of the threshold,
    /// not on every frame.
    /// </summary>
    int currentPage = 1;

    public void Initialize()
    {
		// Lowercased, so only sprites whose names are entirely lowercase can match it in the loop
		// below.
		string profileImage = ZalbeZa<MyInfo>.Instance.ProfileImage.ToLower();

		bool bFBDefaultAvatar = false;

		// A URL means a photo rather than a built-in sprite, so the none option is ticked. For "F"
		// users the social-photo area shows only when the URL contains "galvelio-web".
		if( profileImage.ToLower().StartsWith("http://") || profileImage.ToLower().StartsWith("https://") )
		{
			if( ZalbeZa<MyInfo>.Instance.UserType == "F" )
			{
				// FaceBook 계정인 경우
				if( profileImage.Contains("galvelio-web") )
				{
					// 기본 이미지인 경우
					bFBDefaultAvatar = true;
				}			
			}

			if( noneAvatar != null)
			{
				noneAvatar.isChecked = true;
			}
		}
		else
		{
			// A checkbox is ticked when any of its child sprites is named like the profile image;
			// this loop only sets ticks and never clears them.
			UICheckbox [] checks = avatarRoot.GetComponentsInChildren<UICheckbox>();

			for( int i = 0; i < checks.Length; i++ )
			{
				UICheckbox check = checks[i];
				
				UISprite [] sprites = check.GetComponentsInChildren<UISprite>();
				
				for( int j = 0; j < sprites.Length; j++ )
				{
					if( sprites[j].spriteName == profileImage )
					{ 
						check.isChecked = true;
					}
				}
			}

			if( ZalbeZa<MyInfo>.Instance.UserType == "F" )
			{
				// FaceBook 계정인 경우
				bFBDefaultAvatar = true;
			}
		}
		
        // Exactly one of the two image areas is visible after this.
        selectImageAreaFB.SetActive( bFBDefaultAvatar );
        selectImageArea.SetActive( !bFBDefaultAvatar );
    }

    protected override void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a hidden popup does not receive picker
        // results.
        PickerEventListener.onImageSelect += OnImageSelect;
        PickerEventListener.onImageLoad += OnImageLoad;
        PickerEventListener.onError += OnError;
        PickerEventListener.onCancel += OnCancel;

        base.OnEnable();
    }

    protected override void OnDisable()
    {    
        PickerEventListener.onImageSelect -= OnImageSelect;
        PickerEventListener.onImageLoad -= OnImageLoad;
        PickerEventListener.onError -= OnError;
        PickerEventListener.onCancel -= OnCancel;

        base.OnDisable();
    }

    void OnError(string errorMsg)
    {
    }

    void OnCancel()
    {
        // Cancelling the picker passes the current reward data to the avatar reward callback, but
        // only when a callback is registered.
        if( ZalbeZa<ContentsInfo>.Instance.OnAvatarRewardInfo != null )
        {
            ZalbeZa<ContentsInfo>.Instance.OnAvatarRewardInfo( ZalbeZa<ContentsInfo>.Instance.AvatarRewardInfoData );
        }
    }

    void OnImageSelect(string imgPath)
    {
    }

    void OnImageLoad(string imgPath, Texture2D tex)
    {
        // Splitting on both separators makes the last segment the file name for either path style,
        // e.g. "a/b\c.jpg" yields "c.jpg".
        string[] sep = new string[] { @"\" , @"/" };

        string[] fileName = imgPath.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);

        int maxWidth = AvatarUploadImage.MAX_WIDTH;
        int maxHeight = AvatarUploadImage.MAX_HEIGHT;
        int maxByte = AvatarUploadImage.MAX_BYTE;

        // Each side is clamped on its own, so the aspect ratio can change: with limits of 1024 by
        // 1024, a 2000x1000 image becomes 1024x1000.
        if (tex.width > maxWidth || tex.height > maxHeight)
        {
            int w = 0; w = Mathf.Min( tex.width, maxWidth);
            int h = 0; h = Mathf.Min( tex.height, maxHeight);
            tex = ScaleTexture(tex, w, h);
        }

        byte[] imgByteSave = LimitImageLength(tex , maxByte);

        // When connected, the bytes go out Base64-encoded with the file name, length and a JPEG
        // content type; otherwise they are kept on MyInfo.
        if( ZalbeZa<CONNECTION.NCSLink>.Instance.IsConnected() )
        {
            NmZalderenMonoSingleton<SequenceContents>.Instance.UploadImage(System.Convert.ToBase64String(imgByteSave),
                                                                fileName.GetValue(fileName.Length - 1).ToString(),
                                                                imgByteSave.Length, "image/jpeg");
        }
        else
        {
            ZalbeZa<MyInfo>.Instance.UploadedImage = imgByteSave;
            ZalbeZa<MyInfo>.Instance.UploadedImagePath = fileName.GetValue(fileName.Length - 1).ToString();
        }
   }

    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // Keeps both sizes at least 1, since LimitImageLength can compute 0 for a very small
        // ratio.
        if (targetWidth <= 0) targetWidth = 1;
        if (targetHeight <= 0) targetHeight = 1; 

        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        
        Color[] rpixels = result.GetPixels(0);
        
        // Destination pixel px maps to column px % width and row px / width, sampled bilinearly at
        // normalized coordinates; in a 4x4 target, px 6 samples (0.5, 0.25).
        float incX = (1.0f / (float)targetWidth);
        float incY = (1.0f / (float)targetHeight);
        
        for (int px=0;px<rpixels.Length;px++) 
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px%targetWidth),
                                                                incY * ((float)Mathf.Floor(px/targetWidth)));
        }
        
        result.SetPixels(rpixels,0);
        result.Apply();

        return result;
    }

    byte[] LimitImageLength(Texture2D texture , int MAXBYTE)
    {
        byte[] ret = texture.EncodeToJPG();

        if (ret.Length > MAXBYTE)
        {
            // Pixel area changes with the square of the side factor, hence the square root: 400 KB
            // against a 100 KB cap gives 0.25, so both sides are scaled by 0.5.
            float ratio = (float)MAXBYTE / (float)ret.Length;

            ratio = Mathf.Sqrt(ratio);

            Texture2D rzTexture = ScaleTexture(texture,(int)(texture.width * ratio), (int)(texture.height * ratio));

            // A single shrink pass is made; these bytes are returned without comparing them to the
            // cap again.
            byte[] ret2 = rzTexture.EncodeToJPG();

            return ret2;
        }

        return ret;
    }

    public void OnClickChangeAvatar(GameObject obj)
    {
        UISprite target = null;

        // The child sprite with the lowest depth, inactive ones included, gives the avatar name;
        // the popup closes whether or not one was found.
        foreach(var sp in obj.GetComponentsInChildren<UISprite>(true))
        {
            if(target==null || target.depth > sp.depth)
                target = sp;
        }

        if (target!=null)
        {
            SetProfileAvatar(target.spriteName);
        }

        OnClose();
    }

    void OnClickUploadAvatar()
    {
        // Storage permission is requested only if not already granted; without it a message is
        // shown for 5 seconds instead of opening the gallery.
        AndroidRuntimePermissions.Permission permission = AndroidRuntimePermissions.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE");
        if (permission != AndroidRuntimePermissions.Permission.Granted)
            permission = AndroidRuntimePermissions.RequestPermission("android.permission.WRITE_EXTERNAL_STORAGE");

        if (permission == AndroidRuntimePermissions.Permission.Granted)
        {
            ImageVideoContactPicker.AndroidPicker.BrowseImage();
        }
        else
        {
            PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Avatar.NoPermission"), 5f);
        }
    }

    /// <summary>
    /// FB 이미지 동기화 버튼 클릭 이벤트
    /// </summary>
    void OnClickFBImageSync()
    {
        // Facebook Graph API 이미지 URL 생성 및 UID 값이 비정상적일 경우 무시한다.

        string FBUserImageURL = MembershipUtil.GetFBGraphAPIURL() + ZalbeZa<MyInfo>.Instance.FacebookID + MembershipUtil.GetFBAPIPicture();
        
        if( string.IsNullOrEmpty(MembershipUtil.GetFBGraphAPIURL()) ||
            string.IsNullOrEmpty(ZalbeZa<MyInfo>.Instance.FacebookID))
        {
            return;
        }

        NmZalderenMonoSingleton<SequenceCommunity>.Instance.ChangeImage( FBUserImageURL );

        // Closes through the singleton, and only when it reports active.
        if( PopupAvatar.IsActive )
        {
            PopupAvatar.Instance.OnClose();
        }
    }

    public void SetProfileAvatar(string avatar)
    {
        // Both sides are lowercased so a difference in case alone sends no request; the lowercased
        // name is what gets sent.
        string a = avatar.ToLower();
        string b = ZalbeZa<MyInfo>.Instance.ProfileImage.ToLower();

        if (a != b)
        {
            NmZalderenMonoSingleton<SequenceCommunity>.Instance.ChangeImage(a);
        }
    }

    private void Update()
    {
        // Below -0.4 means page 2 and above means page 1; exactly -0.4 changes neither.
        if (pageLineView.transform.position.x < -0.4f)
        {
            if( currentPage == 1 )
            {
                pageIcon1On.SetActive(false);
                pageIcon1Off.SetActive(true);

                pageIcon2On.SetActive(true);
                pageIcon2Off.SetActive(false);

                currentPage = 2;
            }            
        }

        if (pageLineView.transform.position.x > -0.4f )
        {
            if( currentPage == 2 )
            {
                pageIcon1On.SetActive(true);
                pageIcon1Off.SetActive(false);

                pageIcon2On.SetActive(false);
                pageIcon2Off.SetActive(true);

                currentPage = 1;
            }
        }
    }
}
