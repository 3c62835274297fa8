using UnityEngine;

/// <summary>
/// v1.20, 시간이 지남에 따라 UISpriteAnimation의 FrameIndex가 증가, TotalTime / TotalFrames = 각 Frame마다의 Loading Time
/// 단순한 Timer로 시작, prevTime 설정이 가능함, 최대값에 도달하면 timeOutHandler로 callback을 보냄
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("GALVELIO/NGUI Extension/Timer Gauge")]
public partial class UITimerGauge : MonoBehaviour
{
	[SerializeField] private GameObject timeOutHandler;

	[SerializeField]
	private float totalTime = 10.0f;

	[SerializeField]
	private string timeOutHandlerMethod = "OnTimeOut";

	public float TotalTime
	{
		get
		{
			return totalTime;
		}
	}

	// Use this for initialization
	void Start()
	{
		SetTotalTime(totalTime);
	}

	/// <summary>
	/// 지정된 Time으로 Timer를 시작한다.
	/// </summary>
	public void StartTimer(float totalTime)
	{
		// Set Total Time
		SetTotalTime(totalTime);

		// Activating the object starts the timer; StopTimer deactivates it.
		gameObject.SetActive(true);
	}

	// Starts the timer with the inspector's TotalTime
	public void StartTimer()
	{
		StartTimer(totalTime);
	}

	// Stops the timer
	public void StopTimer()
	{
		gameObject.SetActive(false);
	}

	private void OnFinished()
	{
		// The timer is deactivated before the handler is called.
		StopTimer();

		if(timeOutHandler != null)
		{
			timeOutHandler.SendMessage(timeOutHandlerMethod);
		}
	}
}
