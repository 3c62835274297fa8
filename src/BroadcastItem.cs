/*
 * Base slot for one broadcast entry, matched to entries by GameType. An entry set while the slot
 * is visible waits in pendInfo and is applied only at the next Show(true); subclasses render
 * entries in ChangeItem.
 */
using UnityEngine;
using DrareVo.Common;
using App.Models;

public class BroadcastItem : MonoBehaviour
{
	protected	Layout3 pendInfo;
	protected	Layout3 showInfo;
	public		GameType[] types;

	void Awake() {}
	void OnDestroy() {}
	void Start() {}
	
	public	bool HaveItem()
	{
		return showInfo != null;
	}
	
	public	void	SetItem( Layout3 bi )
	{
		if ( gameObject.activeSelf == true )
		{
			pendInfo = bi;
			return;
		}
	
		pendInfo = null;
		showInfo = bi;
		ChangeItem( bi );
	}

	public void Show( bool show )
	{
		// Showing with a pending entry always reaches SetActive, even if the object is already
		// active.
		if(show == true && pendInfo != null)
		{
			showInfo = pendInfo;
			ChangeItem(pendInfo);
			pendInfo = null;
		}
		else if (gameObject.activeSelf == show)
		{
			return;
		}
		
		CommonTools.SetActive( gameObject, show );
	}
	
	public	bool	IsType( int type )
	{
		if ( types == null )
			return false;
		
		for ( int i = 0; i < types.Length; ++i )
		{
			if ( (int)types[i] == type )
				return true;
		}

		return false;
	}
	
	public virtual void OnClick()
	{
		UserTracking.Instance.OneGroupEvent("People 구역", "브로드캐스팅 영역");
	}
	
	public virtual void ChangeItem( Layout3 bi )
	{
	}
}
