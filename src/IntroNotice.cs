using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using DrareVo.Network;

/// <summary>
/// 인트로 공지사항 관리 클래스.
/// </summary>
public class IntroNotice : MonoBehaviour
{
	[SerializeField]
	UILabel title;

	[SerializeField]
	UILabel contents;

	[SerializeField]
	UISprite thumbnail;

	[SerializeField]
	GameObject noticeObj;

	/// <summary>Keeps the server config's intro notice (intronotice.title, contents, image, enddate) for the next
	/// start's intro; a config without one takes the kept one away.</summary>
	public static void SaveFromConfig() {
		var notice = new Dictionary<string, object>();
		foreach ( string key in new[] { "title", "contents", "image", "enddate" } )
			notice[key] = DrareVo.Common.ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("intronotice." + key);
		if ( string.IsNullOrEmpty((string)notice["title"]) )
			PlayerPrefs.DeleteKey("intronotice");
		else
			PlayerPrefs.SetString("intronotice", Json.Serialize(notice));
	}

	void Awake() {
		noticeObj.SetActive(false);
	}

	void Start() {
		if ( !PlayerPrefs.HasKey("intronotice") ) 
			return;

		string data = PlayerPrefs.GetString("intronotice");

		var dict = Json.Deserialize(data) as Dictionary<string, object>;
		if ( !dict.ContainsKey("title") ) 
			return;
		if ( !dict.ContainsKey("image") )
			return;
		if ( !dict.ContainsKey("contents") )
			return;
		if ( !dict.ContainsKey("enddate") )
			return;

		string t = dict["title"].ToString();
		string c = dict["contents"].ToString();
		string i = dict["image"].ToString();
		string e = dict["enddate"].ToString();

		if ( string.IsNullOrEmpty(t) )
			return;
		if ( string.IsNullOrEmpty(c) ) 
			return;
		if ( string.IsNullOrEmpty(i) )
			return;
		if ( string.IsNullOrEmpty(e) )
			return;

		var enddate = new DateTime();
		if ( DateTime.TryParse(e, out enddate) ) {
			enddate = enddate.ToUniversalTime();
			if ( enddate.CompareTo(DateTime.UtcNow) <= 0 ) {
#if UNITY_EDITOR
				Debug.Log("intro notice enddate: " + enddate.ToString("s"));
#endif
				return;
			}
		}

		title.text = t;
		contents.text = c;

		if ( thumbnail != null ) {
			thumbnail.spriteName = i;
			thumbnail.MarkAsChanged();
		}
		
		noticeObj.SetActive(true);
	}
}
