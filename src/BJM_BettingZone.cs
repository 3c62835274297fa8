/*
 * Lets the player drag a placed chip stack away from its betting spot to take that bet back.
 * OnPress and OnDrag track how far the chip has moved from the position saved in Start. Dragging
 * upward snaps it back, and the stack fades as it nears the limit. Past resetDistance it sends one
 * reset request for this place and waits for the server's bet-button notification, or a one-second
 * timeout, before Restore puts the chip, collider and alpha back.
 */
using UnityEngine;
using System.Collections;
using App.Models;

public class BJM_BettingZone : MonoBehaviour {

	[SerializeField] BJM_Place place;
	[SerializeField] Transform chipTransform;
	[SerializeField] UIPanel chipPanel;
	[SerializeField] float resetDistance = 50.0f;

	Vector3 originalPos = Vector3.zero;
	bool resetRequested = false;
	
	void Start() {
		originalPos = chipTransform.localPosition;
	}
	
	void OnPress (bool pressed)
	{
		// The collider is off while the chip is held. On release the chip snaps back unless it is
		// already past the reset distance.
		GetComponent<Collider>().enabled = !pressed;
		if(IsResetPosition() == false && pressed == false)
		{			
			Restore();
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		// Only downward or sideways drags count; any upward component cancels the drag at once.
		Vector3 distance = chipTransform.localPosition - originalPos;
		if(distance.y > 0.0f)
		{
			Restore();
			return;
		}
			
		if(chipPanel != null)
		{
			if(resetDistance > 0.0f)
			{
				// Alpha falls with squared distance, down to 0.3 at the limit. With resetDistance
				// 50 and a 25-unit drag: 625/2500 = 0.25, times 0.7 is 0.175, so alpha is 0.825.
				chipPanel.alpha = 1.0f - ((distance.sqrMagnitude/(resetDistance*resetDistance)) * 0.7f);
			}
			else
			{
				chipPanel.alpha = 1.0f;
			}
		}
		
		if(IsResetPosition() == true && resetRequested == false)
		{
			// The flag keeps further drags from sending a second reset request while
			// the first is pending.
			resetRequested = true;
			GetComponent<Collider>().enabled = false;
			
			//Request Delete To Server
			BJM_Main bjm_main = GameModule.GameMain as BJM_Main;
			
			if(null == bjm_main)
			{
				return;
			}
			
			BJM_ButtonsBetting buttonsBetting = bjm_main.BettingButton;
			if(null != buttonsBetting)
			{
				if(null != place)
				{
					buttonsBetting.OnClickResetPlace(place.constSeatIDX);
				}
			}
			
			// Removing the handler before adding it keeps repeated requests from subscribing it
			// twice.
			bjm_main.onRcvBetButtonNtf -= OnRcvBetButtonNtf;
			bjm_main.onRcvBetButtonNtf += OnRcvBetButtonNtf;
			// The timeout job restores the chip if no notification arrives within one second.
			JOB.Manager.Instance.StartJob(WaitNtfMsg());
		}
	}

	void OnDisable() {
		Restore();
	}

	bool IsResetPosition() {
		return (chipTransform.localPosition - originalPos).sqrMagnitude > resetDistance * resetDistance;
	}

	void Restore() {
		StopCoroutine("WaitNtfMsg");
		
		resetRequested = false;
		GetComponent<Collider>().enabled = true;
		
		if(chipTransform != null)
		{
			chipTransform.localPosition = originalPos;
		}
		
		if(chipPanel != null)
		{
			chipPanel.alpha = 1.0f;
		}
	}
	
	public void OnRcvBetButtonNtf(BetError error)
	{
		BJM_Main bjm_main = GameModule.GameMain as BJM_Main;
		if(null == bjm_main)
		{
			return;
		}
		
		bjm_main.onRcvBetButtonNtf -= OnRcvBetButtonNtf;
		
		StopCoroutine("WaitNtfMsg");

		// The place's betting is cleared only on success; the chip is restored either way.
		if(error == BetError.BETERROR_SUCCESS)
		{
			JOB.Manager.Instance.StartJob(place.ResetBetting(false));
		}
		
		Restore();
	}
	
	IEnumerator WaitNtfMsg()
	{
		yield return JOB.Manager.Instance.WaitForSeconds(1.0f);
		Restore();
	}
}
