using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UIGridSportsBookLeague : MonoBehaviour
{
	/// <summary>
	/// Ascending ordinal order, unlike the bet slip grid.
	/// </summary>
	static public int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name, System.StringComparison.Ordinal); }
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
		
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			Transform t = list[i];
			if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;
			
			// A "~" name forces a new row unless the current row is already empty.
			if( t.name.StartsWith("~") && x>0 )
			{
				y++;
				x=0;
			}
			
			float z = t.localPosition.z;
			Vector3 pos = (arrangement == Arrangement.Horizontal) ?
			new Vector3(cellWidth * x, -cellHeight * y - cellPaddingTop, z) :
							new Vector3(cellWidth * y, -cellHeight * x - cellPaddingTop, z);

			TweenPosition item_amim = t.GetComponent<TweenPosition>();
			if( item_amim != null )
			{
				// Without animation the tween is left enabled but the position is set directly.
				if (!animate)
				{
					t.localPosition = pos;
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
					
					// The delay uses the list index, so skipped inactive items still add to it.
					item_amim.delay = i * 0.1f;
					item_amim.enabled = true;
					
					if (amim == null) amim = item_amim;
				}
			}
			else
			{
				t.localPosition = pos;
			}


			if ( (++x) >= maxPerLine && maxPerLine > 0 )
			{
				x=0;
				y++;
			}
		}
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (panel != null) panel.UpdateScrollbars(true);
	}
	
}
