/*
 * Drives a saturation value between from and to through NGUI's UITweener, and each time the value
 * is set it marks every widget under the object, inactive ones too, as changed so they are
 * rebuilt.
 */
using UnityEngine;

/// <summary>Tweens the colour saturation of the widgets on the object (0 grey, 1 full colour).</summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Tween Saturation")]
public class TweenSaturation : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mSaturation = 1f;

	public float saturation
	{
		get { return mSaturation; }
		set
		{
			mSaturation = value;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.MarkAsChanged();
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		saturation = Mathf.Lerp(from, to, factor);
	}

	public static TweenSaturation Begin(GameObject go, float duration, float saturation)
	{
		TweenSaturation comp = UITweener.Begin<TweenSaturation>(go, duration);
		comp.from = comp.saturation;
		comp.to = saturation;

		// A duration of 0 or less jumps straight to the target value and leaves the tween
		// disabled.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
