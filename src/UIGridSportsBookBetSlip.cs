/*
 * Lays out the active children of this object as a grid of fixed-size cells. Children are grouped
 * by the first character of their name: '!' and '@' first, '#' and '~' last, and the rest in
 * descending name order. Reposition computes each cell and either places the child there or tweens
 * it in from below with a staggered delay. It then sets the collider height of '!' children from
 * the final row count and refreshes an enclosing draggable panel. AnimateHide plays the tweens
 * backwards, and isPlaying reports whether any is still enabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Start and Update also run in the editor, so setting repositionNow in the inspector relays out
/// the grid there.
/// </summary>
[ExecuteInEditMode]
public class UIGridSportsBookBetSlip : MonoBehaviour
{
	/// <summary>
	/// The ordinal comparison is negated, so names sort in descending order.
	/// </summary>
	static public int SortByName (Transform a, Transform b) { return -string.Compare(a.name, b.name, System.StringComparison.Ordinal); }
	public float cellWidth = 200;
	public float cellHeight = 200;
	public bool hideInactive = true;
	public float cellPaddingTop = 10.0f;
	
	/// <summary>
	/// When a tween that ran in reverse, as AnimateHide plays them, ends, its object is
	/// deactivated.
	/// </summary>
	public void	TweenPositionFinished( UITweener tw )
	{
		if( tw.direction == AnimationOrTween.Direction.Reverse )
		{
			tw.gameObject.SetActive(false);
		}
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

	/// <summary>
	/// Reposition before Start only sets repositionNow, and Update performs the layout later
	/// without animation.
	/// </summary>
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
			Reposition(false);
		}
	}

	public void Reposition ( bool animate = false, bool fromOutside = false)
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}

		bool playTogether = true;
		
		Transform myTrans = transform;
		int x = 0, y = 0;
		TweenPosition amim = null;
		
		List<Transform> list_first	= new List< Transform >();
		List<Transform> list_center	= new List< Transform >();
		List<Transform> list_last	= new List< Transform >();
		
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t)
			{
				if ( hideInactive )
				{
					if (!NGUITools.GetActive(t.gameObject))
						continue;
				}
				
				// Only the first character is tested, so every child must have a non-empty name.
				if( "!@".IndexOf(t.name[0])>=0 )
				{
					list_first.Add(t);
				}
				else if( "#~".IndexOf(t.name[0])>=0 )
				{
					list_last.Add(t);
				}
				else
				{
					list_center.Add(t);
				}
			}
		}
		
		list_center.Sort(SortByName);
		
		List< Transform >	list = new List< Transform >();
		list.AddRange( list_first );
		list.AddRange( list_center );
		list.AddRange( list_last );
		
		int count = list.Count;
		int itemIdx = 0;
		for( int i = 0, imax=list.Count; i<imax; i++ )
		{
			Transform t = list[i];
			if (!NGUITools.GetActive(t.gameObject) && hideInactive)
				continue;

			// A '~' child starts a new row unless the current row is still empty.
			if( t.name.StartsWith("~") && x>0 )
			{
				y++;
				x=0;
			}
			
			// '!' children take no cell; they are only resized in the collider pass below.
			if( t.name.StartsWith("!") )
				continue;
			
			itemIdx ++;
			
			float z = t.localPosition.z;
			// arrangement is Horizontal and is not changed here, so x steps columns and y steps
			// rows. With 200 by 200 cells, padding 10 and maxPerLine 1, the third item lands at
			// (0, -410).
			Vector3 pos = (arrangement == Arrangement.Horizontal) ?
			new Vector3(cellWidth * x, -cellHeight * y - cellPaddingTop, z) :
				new Vector3(cellWidth * y, -cellHeight * x - cellPaddingTop, z);
			
			TweenPosition item_amim = t.GetComponent<TweenPosition>();
			if( item_amim != null )
			{
				// count includes '!' children, which itemIdx never counts, so the final snap
				// applies only when no '!' child is present.
				if( !animate || itemIdx>=count )
				{
					t.localPosition = pos;
					item_amim.enabled = false;
				}
				else
				{
					Vector3 p = pos + new Vector3(0,-1000,0);
					if (fromOutside) t.localPosition = p;
					
					if( playTogether )
					{
						item_amim.from = t.localPosition;
						item_amim.to = pos;
						item_amim.eventReceiver = this.gameObject;
						item_amim.Reset();
						
					}
					
					// Staggers the start: the first tweened item waits 0 seconds and the third 0.2
					// seconds.
					item_amim.delay = (itemIdx - 1) * 0.1f;
					item_amim.enabled = true;
					item_amim.Play(true);
					
					if (amim == null) amim = item_amim;
				}
			}
			else
			{
				t.localPosition = pos;
			}
			
			// With maxPerLine 0 every item stays on row 0; with 3, every fourth item wraps to a
			// new row.
			if ( (++x) >= maxPerLine && maxPerLine > 0 )
			{
				x=0;
				y++;
			}
		}
		float z2 = 0;
		Vector3 pos2 = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y , z2) :
				new Vector3(cellWidth * y, -cellHeight * x , z2);
		// The height is one cell below the next free row: with 200-unit cells and three rows of
		// one item, y ends at 3 and the height is -800.
		float d = -cellHeight;
		float tempHeight = pos2.y+d;
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			Transform t = list[i];
			if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;
			
			
			
			if( t.name.StartsWith("!") )
			{
				BoxCollider box = t.GetComponent<BoxCollider>();
				box.size = new Vector3(box.size.x,tempHeight,0);
			}
		}
		// ResetPosition runs before UpdateScrollbars so the scrollbars reflect the new content.
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		
		if(panel != null)
		{
			panel.ResetPosition();
		}
		if (panel != null) panel.UpdateScrollbars(true);
	}

	/// <summary>
	/// Reverses the position tween of each active child; with TweenPositionFinished as receiver,
	/// each child is then deactivated.
	/// </summary>
	public void		AnimateHide()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t)
			{
				if (hideInactive)
				{
					if (!NGUITools.GetActive(t.gameObject)) { continue; }
				}
				
				list.Add(t);
			}
		}
		list.Sort(UIGridSportsBookBetSlip.SortByName);
		
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			Transform t = list[i];
			if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;
			
			TweenPosition item_amim = t.GetComponent<TweenPosition>();
			if( item_amim != null )
			{
				item_amim.enabled = true;
				item_amim.Play(false);
			}
		}
	}

	/// <summary>
	/// True while any active child's TweenPosition is enabled; the sort does not affect the result.
	/// </summary>
	public bool	isPlaying
	{
		get{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();

		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t)
			{
				if (hideInactive)
				{
					if (!NGUITools.GetActive(t.gameObject)) { continue; }
				}
				
				list.Add(t);
			}
		}
		list.Sort(UIGridSportsBookBetSlip.SortByName);
		
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			Transform t = list[i];
			if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;
			
			TweenPosition item_amim = t.GetComponent<TweenPosition>();
			if( item_amim != null )
			{
				if( item_amim.enabled == true )
					return true;
			}
		}
		return false;
		}
	}
}
