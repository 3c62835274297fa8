/*
 * Runs a chain of FlipDigit components as an hours-minutes-seconds clock. SetTargetTime only
 * stores the three values. They reach the digits when Start or OnEnable runs, so the time must be
 * set before the object is enabled. Both callbacks also set up mainTickDigit: its Tick setter
 * starts that digit's own timer, and its Variation setter passes the direction down its nextDigit
 * chain. Counting and carrying therefore happen inside FlipDigit, not here.
 */
using UnityEngine;

public class FlipClock : MonoBehaviour
{

	public enum ClockVariation
	{
		Increase,
		Decrease,
	};

	public ClockVariation variation = ClockVariation.Decrease;

	public FlipDigit seconds;
	public FlipDigit minutes;
	public FlipDigit hours;

	public FlipDigit mainTickDigit;

	public float tick;
	public bool useStopZero;

	public GameObject ZeroCallTarget;
	public string ZeroCallFuncName = string.Empty;

	private int secondsValue;
	private int minutesValue;
	private int hoursValue;

	// Use this for initialization
	void Start ()
	{

		if (variation == ClockVariation.Decrease) {
			seconds.Digit = secondsValue;
			minutes.Digit = minutesValue;
			hours.Digit = hoursValue;

			if (mainTickDigit != null) {
				mainTickDigit.IsMainTickDigit = true;
				mainTickDigit.Tick = tick;
				mainTickDigit.Variation = FlipDigit.DigitVariation.Decrease;
				mainTickDigit.UseStopRemainTimeZero = useStopZero;
			}
		} else {
			seconds.Digit = secondsValue;
			minutes.Digit = minutesValue;
			hours.Digit = hoursValue;

			if (mainTickDigit != null) {
				mainTickDigit.IsMainTickDigit = true;
				// Tick is set before Variation, which still works because the timer waits one full
				// tick before its first step.
				mainTickDigit.Tick = tick;
				mainTickDigit.Variation = FlipDigit.DigitVariation.Increase;
			}
		}
	}

	void OnEnable ()
	{
		if (variation == ClockVariation.Decrease) {
			seconds.Digit = secondsValue;
			minutes.Digit = minutesValue;
			hours.Digit = hoursValue;

			if (mainTickDigit != null) {
				mainTickDigit.IsMainTickDigit = true;
				mainTickDigit.Tick = tick;
				mainTickDigit.Variation = FlipDigit.DigitVariation.Decrease;
				mainTickDigit.UseStopRemainTimeZero = useStopZero;
			}
		} else {
			seconds.Digit = secondsValue;
			minutes.Digit = minutesValue;
			hours.Digit = hoursValue;

			if (mainTickDigit != null) {
				mainTickDigit.IsMainTickDigit = true;
				mainTickDigit.Tick = tick;
				mainTickDigit.Variation = FlipDigit.DigitVariation.Increase;
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetTargetTime (System.TimeSpan remainTime)
	{
		if (remainTime.TotalSeconds < 24 * 60 * 60) {
			// These are components, not totals: 90 minutes gives hours 1, minutes 30, seconds 0.
			secondsValue = remainTime.Seconds;
			minutesValue = remainTime.Minutes;
			hoursValue = remainTime.Hours;
		} else {
			// A span of 24 hours or more is shown as 23:59:59.
			secondsValue = 59;
			minutesValue = 59;
			hoursValue = 23;
		}
	}
}
