/*
 * Draws page dots for the banner carousel. Init creates one dot per page, centred on this
 * transform. UpdateIndicator takes a fractional page and grows, recolours and shifts the one or
 * two nearest dots, so the active dot glides between pages.
 */
using UnityEngine;

namespace SlotMachine.Lobby
{
public class SlotMachineLobbyIndicator : MonoBehaviour
{
	[SerializeField] private GameObject dotPrefab;

	[SerializeField] private Color inactiveColor = Color.white;
	[SerializeField] private Color activeColor = Color.white;

	[SerializeField]
	private float activeSize = 15.0f;

	[SerializeField]
	private float gap = 30.0f;

	private int		pageCount = 0;
	private float	offset = 0.0f;

	private SlotMachineLobbyIndicotorDot[] dotList;

	public void Init(int pageCount)
	{
		if (dotList != null)
		{
			for (int i = 0; i < dotList.Length; ++i)
				NGUITools.Destroy(dotList[i].gameObject);

			dotList = null;
		}

		this.pageCount = pageCount;

		// With fewer than two pages no dots exist, and UpdateIndicator does nothing.
		if (pageCount < 2)		return;

		// Centres the row. For 3 pages, gap 30 and active size 15: (60 + 15) * -0.5 = -37.5.
		offset = (gap * (pageCount - 1) + activeSize ) * -0.5f;

		dotList = new SlotMachineLobbyIndicotorDot[pageCount];
		GameObject go = null;
		for (int i = 0; i < pageCount; ++i)
		{
			go = GameObject.Instantiate(dotPrefab) as GameObject;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = dotPrefab.transform.localScale;
			dotList[i] = go.GetComponent<SlotMachineLobbyIndicotorDot>();
		}

		UpdateIndicator(0);
	}

	public void UpdateIndicator(float page)
	{
		if (dotList == null)	return;

		float delta = 0.0f;
		// A negative page (the leading endless copy) wraps to the end. For example, -0.5 with 3
		// pages becomes 2.5.
		float p = (page < 0) ? page + pageCount : page;

		Vector3 pos = Vector3.zero;
		for (int i = 0; i < dotList.Length; ++i)
		{
			pos = dotList[i].transform.localPosition;
			// Dots at or past p are pushed right by activeSize to leave room for the enlarged
			// active dot.
			pos.x = offset + gap * i + ((i < p) ? 0.0f : activeSize);

			if (page < 0)
			{
				// Outside the real range, dot 0 is sized by its distance to pageCount. In the
				// example it is 0.5 active, matching the last dot's 0.5.
				delta = Mathf.Abs(pageCount - p);

				if (i != 0)
				{
					pos.x += (1.0f - delta) * activeSize;
					delta = Mathf.Abs(i - p);
				}
			}
			else if (page > pageCount - 1)
			{
				delta = Mathf.Abs(pageCount - p);

				if (i != 0)
				{
					pos.x += (1.0f - delta) * activeSize;
					delta = Mathf.Abs(i - p);
				}
			}
			else
			{
				delta = Mathf.Abs(i - p);
			}

			if (delta > 1.0f)
			{
				// A dot more than one page away is collapsed to the base size and given the
				// inactive colour.
				dotList[i].Size = 0;
				dotList[i].Color = inactiveColor;
			}
			else
			{
				delta = 1.0f - delta;
				pos.x -= Mathf.Lerp(0.0f, activeSize * 0.5f, delta) * ((i < p) ? -1 : 1);
				dotList[i].Size = Mathf.Lerp(0.0f, activeSize, delta);
				dotList[i].Color = Color.Lerp(inactiveColor, activeColor, delta);
			}

			dotList[i].transform.localPosition = pos;
		}
	}
}

}
