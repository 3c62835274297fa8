using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid for a long scroll list: its children (the items) are shown only while their cell lies
/// in the clip of the panel that scrolls them (UICustomDraggablePanel gives the clip size and
/// the scrolled distance); the others are hidden.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Custom Grid")]
public class UICustomGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	float clipWidth = 0.0f;
	float clipHeight = 0.0f;
	List<Transform> items = null;

	/// <summary>Clip size along the scroll direction; the other one is 0.</summary>
	public void SetClip(float width, float height)
	{
		clipWidth = width;
		clipHeight = height;
	}

	/// <summary>Shows the items within the clip at the scrolled distance, with one cell to spare on each side.</summary>
	public void Culling(float position)
	{
		if (items == null)
		{
			items = new List<Transform>();
			for (int i = 0; i < transform.childCount; ++i)
			{
				Transform item = transform.GetChild(i);
				UICustomGridItem gridItem = item.GetComponent<UICustomGridItem>();
				if (gridItem == null) gridItem = item.gameObject.AddComponent<UICustomGridItem>();
				gridItem.CustomGrid = this;
				items.Add(item);
			}
		}

		bool horizontal = clipWidth > 0.0f;
		float cell = horizontal ? cellWidth : cellHeight;
		float clip = horizontal ? clipWidth : clipHeight;

		foreach (Transform item in items)
		{
			// Items go right along x, and down (negative y) along y.
			float at = horizontal ? item.localPosition.x : -item.localPosition.y;
			bool visible = (at + cell >= position) && (at - cell <= position + clip);
			CommonTools.SetActive(item.gameObject, visible);
		}
	}

	public void RemoveItem(Transform item)
	{
		if (items != null) items.Remove(item);
	}
}
