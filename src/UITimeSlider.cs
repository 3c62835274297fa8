/*
 * Moves a UISlider by elapsed wall-clock time over sliderTime seconds, either forward from 0 to 1
 * or backward from 1 to 0, while playing a looping timer sound. When the time runs out, it calls
 * the handler object through SendMessage and then the onTimeOut action. ShowSlider is the entry
 * point: it clamps the time, activates the slider, and restarts the StartSlider coroutine by name
 * so that only one run is active. The sound stops on completion, disable, destroy or deactivation.
 */
using UnityEngine;
using System;

/// <summary>
/// 시간이 지남에 따라 UISlider의 value가 변하는 Component
/// 시간이 다되면 TimerOutHandler에 Callback을 보냄
/// </summary>
public class UITimeSlider : MonoBehaviour
{
	[SerializeField]
	private UISlider slider;
	[SerializeField]
	private float sliderTime = 10.0f;
	[SerializeField]
	private Direction direction = Direction.Backward;

	[SerializeField]
	bool playAutomatically;

	[SerializeField]
	GameObject timeOutHandler;
	[SerializeField]
	string timeOutHandlerMethod = "OnTimeOut";
	public Action onTimeOut;

	[SerializeField]
	AudioClip timerSound;
	[SerializeField]
	bool useTimerSound;
	[SerializeField]
	bool restrictTimerSoundTotalTime;
	[SerializeField]
	float timerSoundTotalTime = 10f;
	AudioSource timerSoundPlayer;

	public delegate void OnValueChange(float val);
	public OnValueChange onValueChange;

	/// <summary>
	/// SetSliderTime clamps to this value, so the division by sliderTime in StartSlider never
	/// divides by zero.
	/// </summary>
	private const float minSliderTime = 0.1f;

	public bool UseTimerSound
	{
		get
		{
			return useTimerSound;
		}

		set
		{
			if(useTimerSound != value)
			{
				useTimerSound = value;

				if(useTimerSound)
				{
					// Turning the sound on during a run starts playback right away.
					PlaySound();
				}
				else
				{
					StopSound();
				}
			}
		}
	}

	// Use this for initialization
	private void Start()
	{
		slider.sliderValue = 0f;

		slider.onValueChange += OnSliderValueChange;
	}

	private void OnEnable()
	{
		if(playAutomatically == true)
		{
			ShowSlider(sliderTime);
		}
	}

	private void OnDisable()
	{
		StopSound();
	}

	private void OnDestroy()
	{
		StopSound();
		timerSound = null;
	}

	public void SetAudioClip(AudioClip clip)
	{
		timerSound = clip;
	}

	void PlaySound()
	{
		if(useTimerSound == false) return;

		float startTime = 0f;
		// Elapsed seconds come from the slider value. For example, 0.5 of 20 s gives 10, and
		// subtracting a timerSoundTotalTime of 8 gives a startTime of 2, clamped at 0.
		if(restrictTimerSoundTotalTime == true)
		{
			float curTime = slider.sliderValue * sliderTime;
			startTime = curTime - timerSoundTotalTime;
			if(startTime < 0f) startTime = 0f;
		}

		if(timerSoundPlayer == null)
		{
			// The first call creates the player through SoundSystem, and later calls replay the
			// kept AudioSource without working out startTime again.
			timerSoundPlayer = SoundSystem.Instance.PlaySound(timerSound, startTime, true, false);
		}
		else if(timerSoundPlayer.isPlaying == false)
		{
			timerSoundPlayer.Play();
		}
	}

	void StopSound()
	{
		if(timerSoundPlayer != null)
		{
			timerSoundPlayer.Stop();
		}
	}

	public void ShowSlider(float time, float pastTime = 0f)
	{
		if(slider == null) return;

		SetSliderTime(time);
		ActiveSlider(true);
		
		// Stopping a coroutine by name works only for coroutines started with the string overload,
		// which is why the next line starts it that way.
		StopCoroutine("StartSlider");
		Coroutine cor = StartCoroutine("StartSlider", pastTime);
	}

	public void ActiveSlider(bool value)
	{
		// Stopping the coroutine here means no timeout callback fires for a hidden slider.
		if(value == false) StopCoroutine("StartSlider");

		CommonTools.SetActive(slider, value);

		if(value == false)
		{
			StopSound();
		}
	}

	public void SetSliderTime(float value)
	{
		sliderTime = value;
		sliderTime = Mathf.Max(minSliderTime, sliderTime);
	}

	private System.Collections.IEnumerator StartSlider(float pastTime = 0f)
	{
		// Calc result sliderTime Value
		DateTime startTime = DateTime.Now;
		// A pastTime of 2.5 becomes 2500 ms, as if the timer had started that much earlier.
		TimeSpan elapsedOffset = new TimeSpan(0, 0, 0, 0, (int)(pastTime * 1000f));

		bool keepRunning = true;

		bool pendingSound = true;
		if(slider != null)
		{
			while(keepRunning)
			{
				// DateTime.Now makes progress follow wall-clock time, not Time.timeScale.
				TimeSpan elapsedSpan = DateTime.Now - startTime;
				double elapsedMs = elapsedSpan.TotalMilliseconds + elapsedOffset.TotalMilliseconds;

				// With a sliderTime of 10 and 4000 ms elapsed, progress is 0.4, and a backward
				// slider shows 0.6.
				double progress = elapsedMs / (sliderTime * 1000);

				if(direction == Direction.Forward)
				{
					slider.sliderValue = (float)progress;

					if(slider.sliderValue >= 1f)
					{
						keepRunning = false;
					}
				}
				else if( direction == Direction.Backward )
				{
					slider.sliderValue = 1f - (float)progress;

					if(slider.sliderValue <= 0f)
					{
						keepRunning = false;
					}
				}

				// The sound starts once, after the first slider value is set, so the start-time
				// calculation in PlaySound sees the current value.
				if(pendingSound == true)
				{
					PlaySound();
					pendingSound = false;
				}

				yield return null;
			}
		}

		StopSound();

		// Timeout Call Back
		if(timeOutHandler != null)
		{
			// The handler named in the inspector is called first, and then the code-assigned
			// onTimeOut action.
			timeOutHandler.SendMessage(timeOutHandlerMethod);
		}

		if(onTimeOut != null)
		{
			onTimeOut();
		}

		yield return null;
	}

	void OnSliderValueChange(float stepValue)
	{
		if(onValueChange != null)
		{
			onValueChange(stepValue);
		}
	}

	enum Direction
	{
		Forward,
		Backward,
	}
}
