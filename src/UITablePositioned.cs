using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Positions its children in a table of variably sized cells, then shifts them according to the pivot position.
/// </summary>
[UnityEngine.AddComponentMenu("NGUI/Interaction/TablePositioned")]
[UnityEngine.ExecuteInEditMode]
public class UITablePositioned : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public enum PivotPosition
	{
		Left,
		Center,
		Right,
	}

	/// <summary>
	/// Callback type.
	/// </summary>
	public delegate void OnReposition ();

	/// <summary>
	/// How many columns there will be before a new row is created.
	/// </summary>
	public int columns = 0;

	/// <summary>
	/// When arranging items vertically, you can specify whether they will start from the top or the bottom.
	/// </summary>
	public Direction direction = Direction.Down;

	/// <summary>
	/// Pivot position specifies where the table's position will be relative to the table's contents.
	/// </summary>
	public PivotPosition pivotPosition = PivotPosition.Left;

	/// <summary>
	/// Padding around every child element.
	/// </summary>
	public Vector2 padding = Vector2.zero;

	/// <summary>
	/// Whether children will be sorted alphabetically prior to repositioning.
	/// </summary>
	public bool sorted = false;

	/// <summary>
	/// Whether inactive children will be ignored.
	/// </summary>
	public bool hideInactive = true;

	/// <summary>
	/// Reposition the children on the next LateUpdate().
	/// </summary>
	public bool repositionNow = false;

	/// <summary>
	/// If set to 'true', the panel's clipping area will encompass the entire children region. Useful for ScrollViews.
	/// </summary>
	public bool keepWithinPanel = false;

	/// <summary>
	/// Want to get a callback when the widgets get repositioned? Set this delegate.
	/// </summary>
	public OnReposition onReposition;

	UIPanel mPanel;
	UIDraggablePanel mDrag;
	bool mStarted = false;
	List<Transform> mChildren = new List<Transform>();

	/// <summary>
	/// Alphabetic comparison of two transforms. Used for sorting.
	/// </summary>

	static public int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }

	/// <summary>
	/// Returns the list of table elements.
	/// </summary>

	public List<Transform> children
	{
		get
		{
			// The list is rebuilt only when empty; Reposition clears it to force a rescan.
			if (mChildren.Count == 0)
			{
				Transform myTrans = transform;
				mChildren.Clear();

				for (int i = 0; i < myTrans.childCount; ++i)
				{
					Transform child = myTrans.GetChild(i);
					if (child && child.gameObject && (!hideInactive || NGUITools.GetActive(child.gameObject)))
						mChildren.Add(child);
				}
				if (sorted) mChildren.Sort(SortByName);
			}
			return mChildren;
		}
	}

	/// <summary>
	/// Reposition the children by calculating their relative weights.
	/// </summary>
	void RepositionVariableSize (List<Transform> children)
	{
		float x = 0f;
		float y = 0f;

		// Row count is items/columns + 1, one spare for partial rows; with no column limit
		// everything is one row.
		int colSize = (columns > 0)?children.Count / columns + 1: 1;
		int rowSize = (columns > 0)?columns: children.Count;
		
		Bounds[,] childrenBoundsMatrix = new Bounds[colSize, rowSize];
		Bounds[] maxColumnBounds = new Bounds[rowSize];
		Bounds[] maxRowBounds = new Bounds[colSize];
		
		int col = 0;
		int row = 0;
		
		// 자식들의 Bounds 구하기
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 scale = t.localScale;
			// Bounds are scaled by the child's local scale so layout uses its visible size.
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);								
			
			// The matrix is indexed [row, col] even though its dimensions are named colSize and
			// rowSize.
			childrenBoundsMatrix[row, col] = b;
			// Encapsulating default Bounds also includes the origin, so column and row extents
			// always contain zero.
			maxColumnBounds[col].Encapsulate(b);
			maxRowBounds[row].Encapsulate(b);
			
			if (++col >= columns && columns > 0)
			{
				col = 0;
				row++;
			}
		}
		
		col = 0;
		row = 0;
		
		// Begin placing the objects
		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Bounds b = childrenBoundsMatrix[row, col];
			Bounds mcb = maxColumnBounds[col];			
			Bounds mrb = maxRowBounds[row];
			
			Vector3 pos = t.localPosition;
			
			pos.x = x + b.extents.x - b.center.x;
			// Children are left-aligned to the widest item of their column.
			pos.x += (b.min.x - mcb.min.x) + padding.x;
						
			if (direction == Direction.Down)
			{
				pos.y = -y - b.extents.y - b.center.y;
				// Children are vertically centered within their row's tallest item.
				pos.y += ((b.max.y - b.min.y) - (mrb.max.y - mrb.min.y)) * 0.5f - padding.y;
			}
			else
			{
				pos.y = y + b.extents.y - b.center.y;
				pos.y -= ((b.max.y - b.min.y) - (mrb.max.y - mrb.min.y)) * 0.5f - padding.y;
			}
			
			// Every cell advances by its column's full width plus padding on both sides.
			x += (mcb.max.x - mcb.min.x) + padding.x * 2;
			t.localPosition = pos;
			
			if (++col >= columns && columns > 0)
			{
				col = 0;
				row++;
				x = 0f;
				y += mrb.size.y + padding.y * 2;
			}		
		}
		
		RepositionPivot(children);
	}

	/// <summary>
	/// Shift the children horizontally according to the pivot position.
	/// </summary>
	public void RepositionPivot (List<Transform> children)
	{
		float extend_height = 0.0f;
		
		switch(pivotPosition)
		{
			case PivotPosition.Left:
				extend_height = 0.0f;
				break;	
			case PivotPosition.Center:
			case PivotPosition.Right:
				// Center and Right shift by the table's measured width, taken after layout.
				Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
				extend_height = bnd.size.x;
				break;
		}

		for (int i = 0, imax = children.Count; i < imax; ++i)
		{
			Transform t = children[i];
			Vector3 localpos = t.localPosition;
			switch(pivotPosition)
			{
				case PivotPosition.Left:
					localpos.x -= padding.x;
					break;	
				case PivotPosition.Center:
					localpos.x -= extend_height / 2.0f + padding.x;
					break;	
				case PivotPosition.Right:
					localpos.x -= extend_height + padding.x;
					break;	
			}

			t.localPosition = localpos;
		}
	}

	/// <summary>
	/// Force the table to reposition its entries.
	/// </summary>
	public void Reposition ()
	{
		if (mStarted)
		{
			Transform myTrans = transform;

			{
				// The cache is cleared so the children getter rescans the hierarchy on each
				// reposition.
				mChildren.Clear();

				List<Transform> ch = children;

				if (ch.Count > 0)
				{
					RepositionVariableSize(ch);
				}

				if (mDrag != null)
				{
					mDrag.UpdateScrollbars(true);
					bool b = mDrag.RestrictWithinBounds(true);
				}
				else if (mPanel != null)
				{
					mPanel.ConstrainTargetToBounds(myTrans, true);
				}

				if (onReposition != null) onReposition();
			}
		}
		else repositionNow = true;
	}

	void Start ()
	{
		mStarted = true;

		if (keepWithinPanel)
		{
			mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
		Reposition();
	}

	void LateUpdate ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
}
