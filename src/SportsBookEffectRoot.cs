/*
 * Spawns a chip sprite when a match-bet checkbox is clicked and flies it with iTween toward the
 * betslip count position, shrinking it on the way. ChipMoving starts the move and names
 * OnThrowChipComplete on this object as its completion callback, with the chip as the parameter,
 * so each chip is destroyed when its move ends.
 */
using UnityEngine;

public class SportsBookEffectRoot : MonoBehaviour
{
	[SerializeField]
	private GameObject BetSlipChipPrefeb;
	/// <summary>
	/// Public so other code can set the target. Only x and y are used, and z comes from this root's
	/// position.
	/// </summary>
	public Vector3 vecSportsBookUIBetSlipCountPosition = Vector3.zero;
	[SerializeField]
	private float chipMovingDuration = 1.0f;
	[SerializeField]
	private float chipMovingDelay = 0.5f;
	[SerializeField]
	private iTween.EaseType chipEasyType = iTween.EaseType.easeOutCubic;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// iTween looks up "OnThrowChipComplete" by name on this game object, so renaming that method
	/// stops chips from being destroyed.
	/// </summary>
	public void ChipMoving(GameObject obj, Vector3 vTo, float duration, float delay = 0f)
	{
		iTween.MoveTo(obj,  iTween.Hash(  "position", vTo
		                                , "time", duration
		                                , "delay", delay
		                                , "easeType", this.chipEasyType
		                                , "oncomplete", "OnThrowChipComplete"
		                                , "oncompletetarget", this.gameObject
		                                , "oncompleteparams", obj));
	}
	/// <summary>
	/// The offset is taken in _throwPosTo's local space and turned into a world point. This
	/// overload starts with no delay.
	/// </summary>
	public void ChipMoving(GameObject obj, GameObject _throwPosTo, float duration, Vector3 offet)
	{
		Transform to = _throwPosTo.transform;
		Vector3 tPos = to.TransformPoint(offet);
		ChipMoving(obj, tPos, duration);
	}

	public void OnThrowChipComplete(GameObject go)
	{
		DestroyImmediate(go);

	}

	public void OnMatchBetListCheckboxClick(GameObject ob)
	{
		GameObject go = GameObject.Instantiate( this.BetSlipChipPrefeb ) as GameObject;
		go.transform.parent = transform;
		// The chip starts at the clicked object's world x and y. Its local z is then matched to
		// this root's local z.
		go.transform.position = new Vector3(ob.transform.position.x,ob.transform.position.y);
		go.transform.localScale = new Vector3(44, 44);
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, transform.localPosition.z);

		Vector3 to = new Vector3(vecSportsBookUIBetSlipCountPosition.x , vecSportsBookUIBetSlipCountPosition.y, (transform.position.z) );

		// With the defaults the move runs from 0.5 s to 1.5 s. The shrink starts at 1.0/1.5 + 0.5
		// ≈ 1.17 s and is set to last 1.5 s, so the chip is destroyed partway through it.
		ChipMoving(go, to, this.chipMovingDuration, this.chipMovingDelay);

		//--Chip Animation
		iTween.ScaleTo(go, iTween.Hash("scale", new Vector3(22, 18), "time", chipMovingDuration + chipMovingDelay, "delay",chipMovingDuration/1.5 + chipMovingDelay));

	}

}
