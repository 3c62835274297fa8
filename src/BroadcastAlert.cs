/*
 * Pops up one broadcast alert for the first entry of CommunityInfo's broadcast list, plays a
 * sound, and hides after the show animation's length or on a touch. The static playDone flag is
 * set by Hide and shared by every instance, so once an alert has been hidden, later lists only
 * play the update sound. If no list exists at Start, the component waits for the update event
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;
using DrareVo.Common;
using App.Models;

public class BroadcastAlert : MonoBehaviour
{
	[SerializeField]
	GameObject mainObject = null;
	
	[SerializeField]
	UserAvatar avatar = null;
	
	[SerializeField]
	BroadcastItem[] items = null;
	
	[SerializeField]
	UILabel rewardMoney = null;

	[SerializeField]
	AudioClip soundPop = null;
	
	[SerializeField]
	AudioClip soundUpdate = null;
	
	AudioSource playerPop = null;
	AudioSource playerUpdate = null;

	bool startHideOnTouch = false;
	static bool playDone = false;

	void Start()
	{
		startHideOnTouch = false;
		playerPop = null;
		playerUpdate = null;
		if ( CommunityInfo.Instance.AllBroadcastingInfo != null )
		{
			ShowOne( CommunityInfo.Instance.AllBroadcastingInfo );
		}
		else
		{
			// The handler is registered only on this path; RemoveCallback in OnDestroy unregisters
			// it in either case.
			CommunityInfo.Instance.OnBroadcastingInfo += this.OnBroadcastingInfo;
		}
	}
	
	void RemoveCallback()
	{
		if ( CommunityInfo.IsActive) 
		{
			CommunityInfo.Instance.OnBroadcastingInfo -= this.OnBroadcastingInfo;
		}
	}

	void OnDestroy()
	{
		RemoveCallback();
	
		if ( playerPop != null )
		{
			SoundSystem.Instance.StopSound( playerPop, false );
		}
	
		if ( playerUpdate != null )
		{
			SoundSystem.Instance.StopSound( playerUpdate, false );
		}
	}
	
	private void OnBroadcastingInfo(LinkedList<Layout3> lstInfo)
	{
		// An update that arrives while the animation is playing is dropped, not queued.
		if ( IsPlaying() == true )
			return;

		if ( playDone == true )
		{
			if ( soundUpdate != null )
			{
				playerUpdate = SoundSystem.Instance.PlaySound( soundUpdate, 0.1f, false, false, 1f );
			}
			return;
		}
		
		ShowOne( lstInfo );
	}
	
	private void ShowOne( LinkedList<Layout3> lstInfo)
	{
		if ( playDone == true )
			return;

		if ( lstInfo.Count == 0 || lstInfo.First == null )
			return;

		var bi = lstInfo.First.Value;
		// Entries whose Layer is -1 show nothing.
		if ( bi.Layer == -1 )
			return;

		if ( avatar != null )
		{
			// The first pair's Value is used as the avatar image.
			if ( bi.Pairs.Count > 0 )
			{
				avatar.SetAvatar( bi.Pairs[0].Value );
			}
		}
		
		if ( rewardMoney != null )
		{
			rewardMoney.text = CommonTools.MoneyFormat( bi.Stamp );
		}
		
		for ( int i = 0; items != null && i < items.Length; ++i )
		{
			CommonTools.SetActive( items[i].gameObject, items[i].IsType(bi.Layer) );
		}

		if ( mainObject != null )
		{
			// Without an Animation component, neither timer is set, so nothing here hides the
			// alert.
			if ( mainObject.GetComponent<Animation>() != null )
			{
				float time = mainObject.GetComponent<Animation>().GetClip("Lobby.BroadShow").length;
				Invoke( "Hide", time );
				// Touches only start closing the alert 0.5 seconds after it is shown.
				Invoke( "StartHideOnTouch", 0.5f );
			}
		}
		CommonTools.SetActive( mainObject, true  );

		if ( soundPop != null )
		{
			playerPop = SoundSystem.Instance.PlaySound( soundPop, 0.1f, false, false, 1f );
		}
	
	}
	
	private void Hide()
	{
		CancelInvoke( "Hide" );
		CancelInvoke( "StartHideOnTouch" );	
		// Setting playDone here stops any later ShowOne in this or any other instance.
		playDone = true;
		startHideOnTouch = false;
		
		CommonTools.SetActive( mainObject, false  );
		
		if ( playerPop != null )
		{
			SoundSystem.Instance.StopSound( playerPop, true );
		}
	}
	
	void OnClick()
	{
		UserTracking.Instance.OneGroupEvent("게임실행 구역", "브로드캐스팅 동동이 영역");
	}
	
	private	void StartHideOnTouch()
	{
		startHideOnTouch = true;
	}

	void Update()
	{
		if ( startHideOnTouch == false )
			return;
			
		if ( mainObject == null )
			return;
		
		if ( mainObject.activeSelf == false )
			return;
		
		// Any touch hides the alert. The raycast, which uses the first camera and mouse button 0,
		// only decides whether OnClick's tracking event is sent.
		bool isTouch = Input.touchCount > 0;
		if ( isTouch == false )
			return;

		RaycastHit		hitInfo;
		if ( Camera.allCameras.Length > 0 && Camera.allCameras[0] != null )
		{
			if ( Input.GetMouseButtonDown( 0 ) == true )
			{
				Ray ray = Camera.allCameras[0].ScreenPointToRay( Input.mousePosition );

				if ( Physics.Raycast( ray, out hitInfo ) == true )
				{
					if ( hitInfo.collider != null && hitInfo.collider.gameObject == mainObject )
					{
						this.OnClick();
					}
				}
			}
		}
		
		Hide();
	}
	
	private	bool	IsPlaying()
	{
		if ( mainObject != null )
		{
			return mainObject.GetComponent<Animation>().isPlaying;
		}
		
		return false;
	}
}
