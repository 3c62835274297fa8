/*
 * Hides the betting slider when the attached time slider reports a timeout.
 */
using UnityEngine;

public class BaccaratBettingTimer : MonoBehaviour {

	public UITimeSlider timeSlider;
	public GameObject bettingSlider;

	// Use this for initialization
	void Start () 
	{
		if (null != timeSlider)
		{
			timeSlider.onTimeOut += OnTimeOut;
		}
	}

	public void OnTimeOut()
	{
		if (null != bettingSlider)
			CommonTools.SetActive(bettingSlider, false);
	}
}
