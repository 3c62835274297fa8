using System;
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;
using UnityEngine;
using DrareVo.Common;

public class CrossPromotion : ZalbeZaMono<CrossPromotion>
{
	private Texture2D texture;
	private bool IsAlreadyShow;
	private string requestUrl = "http://promo.example/ExtNotify/ExtNotify.aspx?os=aos&id=com.example.slots&screen=row&country=";
	private string packageId = string.Empty;

	/// <summary>
	/// 연결할 패키지 아이디
	/// </summary>
	/// <value>The package identifier.</value>
	public string PackageId
	{
		get { return this.packageId; }
	}

	/// <summary>
	/// 초기화
	/// </summary>
	public override void Initialize()
	{
		// 국가 설정
		var countryCode = this.GetNetworkCountryIso();
		// An empty or missing country code sends the literal "empty". Otherwise only the first two
		// characters are appended, since the URL already ends with the country parameter.
		this.requestUrl += string.IsNullOrEmpty(countryCode) ? "empty" : countryCode.Substring(0, 2);

		// 크로스 프로모션 정보는 초기에 한번만 가져온다.
		Coroutine coroutine = StartCoroutine(this.GetData(requestUrl));
	}

	/// <summary>
	/// 국가 설정을 가져온다.
	/// </summary>
	private string GetNetworkCountryIso()
	{
		var countryCode = string.Empty;

		// 언어 지원
		if(Application.platform == RuntimePlatform.Android)
		{
			// Any failure querying the Android telephony service is swallowed and leaves the code
			// empty. On other platforms the code is always empty.
			try
			{
				using (var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (var telephonyManager = jo.Call<AndroidJavaObject>("getSystemService", jo.GetStatic<string>("TELEPHONY_SERVICE")))
					{
						countryCode = telephonyManager.Call<string>("getNetworkCountryIso");
					}
				}
			}
			catch(Exception)
			{
			}
		}

		return countryCode;
	}

	/// <summary>
	/// 링크 데이터를 가져온다.
	/// 이미지를 가져온 뒤 이미지 url을 파싱하여 텍스쳐를 가져온다.
	/// </summary>
	/// <returns>The data.</returns>
	private IEnumerator GetData(string url)
	{
		// 7. 통계 개선
		foreach (var param in UnityTools.GetHttpAdditionalParams("proc_type", "cp_get"))
			url += param;

		WWW www = new WWW(url);
		yield return www;

		if (www.error == null)
		{
			int count = 0;
			var hashTable = JSON.JsonDecode(www.text) as Hashtable;
			if (hashTable != null)
			{
				if (hashTable.ContainsKey("notilistcnt"))
					int.TryParse(hashTable["notilistcnt"].ToString(), out count);
			}

			// count comes from "notilistcnt", not from the list itself. Range(0, count) with ints
			// excludes count, so count 3 picks 0, 1 or 2.
			if (count > 0)
			{
				int random = UnityEngine.Random.Range(0, count);
				if (hashTable != null)
				{
					if (hashTable.ContainsKey("notilist"))
					{
						var notilist = hashTable["notilist"] as ArrayList;
						if (notilist != null)
						{
							// If the server's count is larger than the real list, the draw can
							// miss. Then nothing loads, and since GetData runs only from
							// Initialize, no promotion appears that session.
							if (random < notilist.Count)
							{
								var info = notilist[random] as Hashtable;
								// packageId is set before the image arrives. IsEnableShow looks
								// only at texture, so a set id with a null texture never shows.
								if (info != null)
								{
									// 이동할 패키지 아이디
									this.packageId = info.Contains("id") ? info["id"].ToString() : string.Empty;

									// url
									var imageUrl = info.Contains("url") ? string.Concat(info["url"].ToString(), ".png") : string.Empty;

									// 이미지 가져온다.
									Coroutine coroutine = StartCoroutine(this.LoadImage(imageUrl));
								}
							}
						}
					}
				}
			}
		}
		// Reached on both the success and error paths.
		www.Dispose();
	}

	/// <summary>
	/// 이미지를 가져온다.
	/// </summary>
	/// <returns>The image.</returns>
	private IEnumerator LoadImage(string url)
	{
		using (var imageCache = new ImageCache(url, false))
		{
			yield return imageCache;

			this.texture = imageCache.LoadImage();
		}
	}

	/// <summary>
	/// 크로스 프로모션을 표시할 수 있는지를 리턴한다.
	/// </summary>
	/// <returns><c>true</c>, if enable show was ised, <c>false</c> otherwise.</returns>
	public bool IsEnableShow()
	{
		// True only after the image has loaded and before the first ShowPopup call.
		return !this.IsAlreadyShow && this.texture != null;
	}

	/// <summary>
	/// 크로스 프로모션팝업을 표시한다.
	/// </summary>
	/// <returns>The popup.</returns>
	public IEnumerator ShowPopup()
	{
		if (this.IsAlreadyShow)
			yield break;

		// The flag is set before the texture check. A call made while the image is still loading
		// uses up the single showing and displays nothing.
		this.IsAlreadyShow = true;

		if (this.texture == null)
			yield break;

		if (!PopupCrossPromotion.IsActive)
			PopupTools.CreatePopup("PopupCrossPromotion");

		var popup = PopupCrossPromotion.Instance;

		// 이미지 설정
		popup.SetTexture(this.texture);

		var cTransform = popup.transform;
		cTransform.localPosition = PopupTools.Layer.INGAME;

		// 팝업 표시
		popup.Visible(true);

		// Finishes only when the popup hides, so callers can yield on this to wait for dismissal.
		while (PopupCrossPromotion.IsVisible)
			yield return null;
	}

	/// <summary>
	/// 상태를 초기화한다.
	/// </summary>
	public void Reset()
	{
		// IsAlreadyShow is kept, so the popup stays suppressed after closing.
		this.texture = null;
		this.packageId = string.Empty;
	}
}
