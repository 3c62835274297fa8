/*
 * Configures and starts a TweenPosition on this object when it starts. It adds the tween component
 * if none exists. The start point is either the object's current local position or fromPosition.
 * toPosition is added to the start point as a per-axis offset. TweenPositionStart and
 * TweenPositionStop can be called again later to restart or halt the tween from the start point
 * captured at startup.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Tween Position Extend")]
public class TweenPositionExtend : MonoBehaviour {

	private enum Effect
	{
		TweenPosition,
	}

	/// <summary>
	/// Cast directly to UITweener.Style, so the members must keep the same order as that enum.
	/// </summary>
	private enum Style{
		Once,	
		Loop,
		PingPong,
	}

	[SerializeField]
	private Effect effect;
	[SerializeField]
	private float duration;
	[SerializeField]
	private Style style;
	[SerializeField]
	private bool datumPointFromObject = true;
	[SerializeField]
	private Vector3 fromPosition = new Vector3(0,0,0);
	[SerializeField]
	private Vector3 toPosition = new Vector3(0,0,0);

	private TweenPosition tweenPosition;
	private Vector3 startTransform;

	void Start()
	{
		if(Effect.TweenPosition == effect)
		{
			tweenPosition = GetComponent<TweenPosition>();
			if(null == tweenPosition)
			{
				tweenPosition = gameObject.AddComponent<TweenPosition>();
			}
			TweenPositionInit();
		}
	}

	void TweenPositionInit()
	{
		if(datumPointFromObject)
		{
			startTransform = transform.localPosition;
		}
		else
		{
			startTransform = fromPosition; 
		}

		TweenPositionStart();
	}

	public void TweenPositionStart()
	{	
		tweenPosition.from = startTransform;
		// Each axis adds toPosition's value unless it equals the start value on that axis, in
		// which case the axis is unchanged. For example, start (10,0,0) and toPosition (10,5,0)
		// give a target of (10,5,0).
		tweenPosition.to = new Vector3(startTransform.x + (startTransform.x != toPosition.x ? toPosition.x : 0),startTransform.y + (startTransform.y != toPosition.y ? toPosition.y : 0), startTransform.z + (startTransform.z != toPosition.z ? toPosition.z : 0));

		tweenPosition.duration = this.duration;
		tweenPosition.style = (UITweener.Style)this.style;
		tweenPosition.enabled = true;
	}

	public void TweenPositionStop()
	{
		tweenPosition.enabled = false;
	}
}
