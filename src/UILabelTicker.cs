using System.Collections;
using UnityEngine;

/// <summary>
/// A label whose text runs across a window of tickerWidth, from its right edge until the text has
/// left by the left edge, at speed units a second.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Label Ticker")]
public class UILabelTicker : UILabel
{
	[SerializeField]
	private float tickerWidth = 400f;
	[SerializeField]
	private float speed = 200f;

	public IEnumerator StartTickerCoroutine()
	{
		Transform t = cachedTransform;
		float textWidth = relativeSize.x * t.localScale.x;
		float x = tickerWidth * 0.5f;
		float end = -tickerWidth * 0.5f - textWidth;

		while (x > end)
		{
			t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z);
			yield return null;
			x -= speed * Time.deltaTime;
		}
		t.localPosition = new Vector3(end, t.localPosition.y, t.localPosition.z);
	}
}
