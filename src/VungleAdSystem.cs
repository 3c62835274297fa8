using System;
using DrareVo.Common;

/// <summary>
/// The project's wrapper of the video-ad service. No ad service is linked into this build, so no
/// ad is ever ready: IsValid stays false and Play shows nothing (PopupShop then tells the user).
/// </summary>
public class VungleAdSystem : ZalbeZaMono<VungleAdSystem>
{
	/// <summary>Raised with the ad's id when an ad has been watched to the end.</summary>
	public Action<string> OnPlayComplete;

	/// <summary>True when an ad is loaded and can be played.</summary>
	public bool IsValid
	{
		get { return false; }
	}

	public void Play()
	{
		UnityEngine.Debug.Log("[VungleAdSystem] no ad available");
	}
}
