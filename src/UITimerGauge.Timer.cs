using UnityEngine;

public partial class UITimerGauge
{
	float elapsedTime;

	/// <summary>
	/// Restarts the count from zero over the given time.
	/// </summary>
	public void SetTotalTime(float totalTime)
	{
		this.totalTime = totalTime;
		elapsedTime = 0f;
	}

	// Activating the object starts the count again.
	void OnEnable()
	{
		elapsedTime = 0f;
	}

	void Update()
	{
		elapsedTime += Time.deltaTime;
		if(elapsedTime >= totalTime)
			OnFinished();
	}
}
