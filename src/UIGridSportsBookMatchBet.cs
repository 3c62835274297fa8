/*
 * Lays out active children in ascending name order as a grid of fixed-size cells. Children whose
 * names start with '!', '@' or '#' are skipped, and a '~' child starts a new row. Position and
 * alpha tweens on placed children are switched off and each child is set straight at its cell.
 * SortByMatchStartAt and its reverse compare children by the start time of their MatchBetItem
 * data. ClearItems destroys children, and a Reposition called before Start is deferred to the next
 * Update through repositionNow.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UIGridSportsBookMatchBet : MonoBehaviour
{
	static public int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name, System.StringComparison.Ordinal); }
	static public int	SortByMatchStartAtReverse( Transform a, Transform b) { return SortByMatchStartAt(b,a); }
	static public int	SortByMatchStartAt( Transform a, Transform b) 
	{
		MatchBetItem item_a = a.GetComponent<MatchBetItem>();
		MatchBetItem item_b = b.GetComponent<MatchBetItem>();
		
		// Also true when neither has a MatchBetItem, so two plain children compare equal.
		if (item_a == item_b) return 0;
		// Children without a MatchBetItem sort after those that have one.
		if (item_a == null) return 1;
		if (item_b == null) return -1;
		
		MatchBetItemData a_data = item_a.GetData();
		MatchBetItemData b_data = item_b.GetData();
		
		// Missing data takes a start far in the future, so such items sort last among items.
		System.DateTime a_startAt = (null != a_data) ? a_data.startAt : (new System.DateTime( 2999, 1, 1));
		System.DateTime b_startAt = (null != b_data) ? b_data.startAt : (new System.DateTime( 2999, 1, 1));
		
		return (a_startAt == b_startAt) ? 0 : (a_startAt > b_startAt) ? 1 : -1;
	}
	
	public float cellWidth = 200;
	public float cellHeight = 200;
	public bool hideInactive = true;
	public float cellPaddingTop = 10.0f;
	
	public void	TweenPositionFinished( UITweener tw )
	{
	}
	
	/// <summary>
	/// Arrangement type -- horizontal or vertical.
	/// </summary>
	
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}
	
	/// <summary>
	/// How the children will be arranged.
	/// </summary>
	
	Arrangement arrangement = Arrangement.Horizontal;
	
	/// <summary>
	/// Maximum children per line.
	/// If the arrangement is horizontal, this denotes the number of columns.
	/// If the arrangement is vertical, this stands for the number of rows.
	/// Set to 0 to keep it unlimited.
	/// </summary>
	
	public int maxPerLine = 0;
	
	/// <summary>
	/// Want to update the table? Set this flag.
	/// </summary>
	
	public bool repositionNow = false;
	
	bool mStarted = false;
	
	void Start ()
	{
		mStarted = true;
		Reposition(false, false);
	}
	
	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition(false, false);
		}
	}
	
	public	void		Reposition( bool animation = false, bool fromOutside = false )
	{
		animation = false;
		
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		
		Transform myTrans = transform;
		int x = 0, y = 0;
		
		List<Transform> list = new List<Transform>();
		
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t)
			{
				if ( hideInactive )
				{
					if (!NGUITools.GetActive(t.gameObject)) { continue; }
				}
				
				list.Add(t);
			}
		}
		
		list.Sort(SortByName);
		
		int itemIdx = 0;
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			Transform t = list[i];
			if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;
			
			// The row break is tested before the skip below, so a '~' child takes a cell on the
			// new row.
			if( "~".IndexOf(t.name[0])>=0 && x>0 )
			{
				y++;
				x=0;
			}
			if( "!@#".IndexOf(t.name[0])>=0 )
				continue;
			
			itemIdx ++;
			
			float z = t.localPosition.z;
			Vector3 pos = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y - cellPaddingTop, z) :
					new Vector3(cellWidth * y, -cellHeight * x - cellPaddingTop, z);

			TweenPosition item_amim = t.GetComponent<TweenPosition>();
			if( item_amim != null )
			{
				if (!animation)
				{
					// Disabling the tween first keeps it from moving the item away from the
					// position set next.
					item_amim.enabled = false;
					t.localPosition = pos;
				}
				else
				{
					item_amim.Reset();
					item_amim.enabled = true;
					Vector3 p = pos + new Vector3(0,-150,0);
					if (fromOutside) t.localPosition = p;
					t.localPosition = p;
					item_amim.from = p;
					item_amim.to = pos;
					
					item_amim.delay = (itemIdx - 1) * 0.1f;
					item_amim.Play(true);
										
				}
			}
			else
			{
				t.localPosition = pos;
			}
			

			TweenAlpha item_amim_alpha = t.GetComponent<TweenAlpha>();
			if( item_amim_alpha != null )
			{
				if (!animation)
				{
					item_amim_alpha.enabled = false;
				}
				else
				{
					item_amim_alpha.Reset();
					item_amim_alpha.delay = (itemIdx - 1) * 0.1f;
					item_amim_alpha.enabled = true;
					item_amim_alpha.Play(true);
				}
			}
			
			// With maxPerLine 0 all items share row 0; otherwise x wraps after maxPerLine items.
			if ( (++x) >= maxPerLine && maxPerLine > 0 )
			{
				x=0;
				y++;
			}
		}
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (panel != null) panel.UpdateScrollbars(true);
	}

	/// <summary>
	/// Destroys the item rows (inactive ones too when includeInactive); they go at the end of the
	/// frame.
	/// </summary>
	public void ClearItems(bool includeInactive = true)
	{
		// Iterating from the last index visits each child once, whatever order Destroy takes
		// effect in.
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (includeInactive || NGUITools.GetActive(child))
				Destroy(child);
		}
	}
	
}
