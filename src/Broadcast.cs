/*
 * Rotates through BroadcastItem slots on a timer, showing the next slot that has content. Slots
 * are filled from CommunityInfo's broadcast list at Awake and again on each update event, and the
 * first non-null list starts the rotation. A default image shows until some list with entries has
 * arrived.
 */
using System.Collections.Generic;
using UnityEngine;
using DrareVo.Common;
using App.Models;

public class Broadcast : MonoBehaviour
{
	[SerializeField] GameObject defaultImage;
	[SerializeField] float changeSeconds = 5.0f;
	
	[SerializeField] BroadcastItem[] items = null;
	int pos = -1;

	private bool startRotation = false;
	private bool emptyItems = true;
	private int hideOnUpdate = -1;

	void Awake()
	{
		pos = -1;
		startRotation = false;
		
		CommunityInfo.Instance.OnBroadcastingInfo += this.OnBroadcastingInfo;
		
		SetItems(CommunityInfo.Instance.AllBroadcastingInfo);
		if (CommunityInfo.Instance.AllBroadcastingInfo != null)
		{
			startRotation = true;
			RotateItem();
		}
	}

	void OnDestroy()
	{
		CancelInvoke( "RotateItem" );
		if ( CommunityInfo.IsActive) 
		{
			CommunityInfo.Instance.OnBroadcastingInfo -= this.OnBroadcastingInfo;
		}
	}

	private void RotateItem()
	{
		CancelInvoke( "RotateItem" );	
		// Below 2 seconds no repeat is scheduled, so the rotation advances only on explicit calls.
		if ( changeSeconds >= 2.0f )
			Invoke( "RotateItem", changeSeconds );

		if(this.items == null || this.items.Length == 0)
		{
			return;
		}

		int prevIndex = pos;
		int nextIndex = pos;
		// Scans at most one full lap starting after pos; e.g. with 3 slots, pos 2 and only slot 1
		// filled, it checks 0 then 1. If no slot has content, nextIndex keeps the starting pos.
		for(int i = 0; i < items.Length; ++i)
		{
			pos = (pos + 1) % items.Length;
			if(items[pos].HaveItem())
			{
				nextIndex = pos;
				break;
			}
		}

		_RotateItem(prevIndex, nextIndex);
	}
	
	void _RotateItem(int prevIndex, int nextIndex)
	{
		if(prevIndex == -1)
		{
			if(nextIndex == -1)
			{
				return;
			}
		}
		
		if(nextIndex != -1) items[nextIndex].Show(true);
		
		if(prevIndex != -1 && prevIndex != nextIndex)
		{
			// The previous slot is hidden on the next Update, after the new slot has been shown.
			hideOnUpdate = prevIndex;
		}
	}
	void Update()
	{
		if(hideOnUpdate != -1)
		{
			items[hideOnUpdate].Show(false);
			hideOnUpdate = -1;
		}
	}
	private void SetItems(LinkedList<Layout3> lstBI )
	{
		// Once any non-empty list arrives, emptyItems stays false from then on.
		emptyItems = ( emptyItems && ( lstBI == null || lstBI.Count == 0 ) );
		CommonTools.SetActive( defaultImage, emptyItems );
		
		if ( items == null || lstBI == null )
		{
		    return;
		}
		
		foreach ( var bi in lstBI )
		{
			for ( int i = 0; i < items.Length && items[i] != null; ++i )
			{
				if ( items[i].IsType( bi.Layer ) == true )
				{
					items[i].SetItem( bi );
					break;
				}
			}
		}
	}

	// 서버의 Info 갱신에 대한 Callback
	private void OnBroadcastingInfo(LinkedList<Layout3> lstInfo)
	{
		// Null lists are ignored; the first non-null one starts the rotation if Awake did not.
		if (lstInfo != null)
		{
			SetItems(lstInfo);
			if (startRotation == false)
			{
				startRotation = true;
				RotateItem();
			}
		}
	}
}
