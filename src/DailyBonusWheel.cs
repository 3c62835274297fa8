/*
 * Drives a prize wheel that spins up, loops, and then slows to land exactly on a chosen segment,
 * and shows the win highlights afterwards. A caller sets the result with SetWinningData, starts
 * with StartWheel and ends with StopWheel, or uses StopWheelForSkip to halt early. _StartWheel and
 * _StopWheel run as string-named coroutines so each can cancel the other. The two sound-player
 * fields hold a player only while its clip may still be playing, which lets the skip paths stop
 * it. When the landing finishes, onStopWheel fires, and winners can then be lit with
 * SetActiveWinning, SetActiveWinningEach and SetInactiveWinning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusWheel : MonoBehaviour
{
	[SerializeField]
	private GameObject wheelObj;

	[SerializeField]
	private GameObject smallWheelArrowObj;

	[SerializeField]
	private GameObject madeAreaObj;

	/// <summary>
	/// Number of equal segments; each spans 360 / divideCount degrees, e.g. 36 degrees for 10.
	/// </summary>
	[SerializeField]
	private int divideCount = 10;

	/// <summary>
	/// Segment the stop animation lands on; a value outside 0 to divideCount - 1 is replaced by 0
	/// and kept when stopping.
	/// </summary>
	[SerializeField]
	private int targetIndex;

	[SerializeField]
	private bool counterClockWise;

	[SerializeField]
	private DailyBonusWheel.RotationInfo startRotationInfo = new DailyBonusWheel.RotationInfo();

	[SerializeField]
	private DailyBonusWheel.RotationInfo loopRotationInfo = new DailyBonusWheel.RotationInfo();

	[SerializeField]
	private DailyBonusWheel.RotationInfo stopRotationInfo = new DailyBonusWheel.RotationInfo();

	/// <summary>
	/// How many leading winningObjs entries count as won; winningAreaInactiveObjs at or beyond this
	/// index are the ones SetInactiveWinning shows.
	/// </summary>
	[SerializeField]
	private int winningCount = 1;

	[SerializeField]
	private DailyBonusWheel.WinningObject[] winningObjs;

	[SerializeField]
	private GameObject[] winningAreaInactiveObjs;

	[SerializeField]
	private AudioClip wheelStart;

	private AudioSource wheelStartSoundPlayer;

	[SerializeField]
	private AudioClip wheelStop;

	private AudioSource wheelStopSoundPlayer;

	[SerializeField]
	private AudioClip lightSound;

	[SerializeField]
	private AudioClip winSound;

	[SerializeField]
	private float stopSoundDelay;

	public Action onStopWheel;

	private void Start()
	{
		// Starts the idle wheel on a random segment boundary, e.g. value 3 of 10 gives 108
		// degrees.
		int value = UnityEngine.Random.Range(0, this.divideCount);
		float degree = (float)value * (360f / (float)this.divideCount);
		this.SetWheelAngle(degree);
	}

	private void OnEnable()
	{
		// Hides every highlight each time the wheel is shown again.
		this.Reset();
	}

	private void OnDisable()
	{
		if (this.smallWheelArrowObj != null)
		{
			this.smallWheelArrowObj.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			this.smallWheelArrowObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Turns off all win highlights and the made area and puts the arrow back at its local origin;
	/// StartWheel also calls this so each new spin begins with a clean display.
	/// </summary>
	public void Reset()
	{
		if (this.winningObjs != null)
		{
			for (int i = 0; i < this.winningObjs.Length; i++)
			{
				DailyBonusWheel.WinningObject winningObject = this.winningObjs[i];
				for (int j = 0; j < winningObject.Objs.Length; j++)
				{
					GameObject obj = winningObject.Objs[j];
					CommonTools.SetActive(obj, false);
				}
			}
		}
		if (this.winningAreaInactiveObjs != null)
		{
			for (int k = 0; k < this.winningAreaInactiveObjs.Length; k++)
			{
				CommonTools.SetActive(this.winningAreaInactiveObjs[k], false);
			}
		}
		CommonTools.SetActive(this.madeAreaObj, false);
		if (this.smallWheelArrowObj != null)
		{
			this.smallWheelArrowObj.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			this.smallWheelArrowObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	public void SetStopWheelSpeed(float speed)
	{
		this.stopRotationInfo.speed = speed;
	}

	public void SetWinningData(int targetIndex, int winningCount)
	{
		this.targetIndex = targetIndex;
		this.winningCount = winningCount;
	}

	public void SetActiveWinning()
	{
		if (this.winningObjs != null)
		{
			int num = 0;
			for (int i = 0; i < this.winningObjs.Length; i++)
			{
				// Only the first winningCount entries are lit; with winningCount 0 nothing is
				// activated.
				if (num >= this.winningCount)
				{
					break;
				}
				DailyBonusWheel.WinningObject winningObject = this.winningObjs[i];
				for (int j = 0; j < winningObject.Objs.Length; j++)
				{
					GameObject obj = winningObject.Objs[j];
					CommonTools.SetActive(obj, true);
				}
				num++;
			}
		}
	}

	/// <summary>
	/// Lights one winner with its sounds so a caller can reveal winners one at a time; the result
	/// is true once index reaches the last winner, e.g. with winningCount 3, indices 0 and 1 return
	/// false and 2 returns true. The result is computed even when index is out of range and nothing
	/// was lit.
	/// </summary>
	public bool SetActiveWinningEach(int index)
	{
		if (this.winningObjs != null && index < this.winningCount && index < this.winningObjs.Length)
		{
			for (int i = 0; i < this.winningObjs[index].Objs.Length; i++)
			{
				GameObject obj = this.winningObjs[index].Objs[i];
				SoundSystem.Instance.PlaySound(this.lightSound, 0f, false, false, 1f);
				AudioSource winSoundPlayer = SoundSystem.Instance.PlaySound(this.winSound, 0f, false, false, 1f);
				CommonTools.SetActive(obj, true);
			}
		}
		return index >= this.winningCount - 1;
	}

	public void SetInactiveWinning()
	{
		if (this.winningAreaInactiveObjs != null)
		{
			for (int i = 0; i < this.winningAreaInactiveObjs.Length; i++)
			{
				// Only the areas past the won ones are shown, e.g. winningCount 2 with five areas
				// turns on indices 2, 3 and 4.
				if (i >= this.winningCount)
				{
					CommonTools.SetActive(this.winningAreaInactiveObjs[i], true);
				}
			}
		}
	}

	public void SetActiveMadeArea()
	{
		CommonTools.SetActive(this.madeAreaObj, true);
	}

	private void SetWheelAngle(float degree)
	{
		Vector3 localEulerAngles = this.wheelObj.transform.localEulerAngles;
		localEulerAngles.z = degree;
		this.wheelObj.transform.localEulerAngles = localEulerAngles;
	}

	public void StartWheel(float delayTime = 0f)
	{
		this.Reset();
		if (this.wheelStart != null)
		{
			// The start sound is scheduled 0.28 s after delayTime; the follow-up coroutine clears
			// the player reference once that offset plus the clip length has passed.
			this.wheelStartSoundPlayer = SoundSystem.Instance.PlaySound(this.wheelStart, delayTime + 0.28f, false, true, 1f);
			base.StartCoroutine(this.StopWheelStartSound(delayTime + 0.28f + this.wheelStart.length));
		}
		// Started by name so _StopWheel and StopWheelForSkip can end it with
		// StopCoroutine(string), which only matches coroutines started by name.
		Coroutine value = base.StartCoroutine("_StartWheel", delayTime);
	}

	private IEnumerator StopWheelStartSound(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		this.wheelStartSoundPlayer = null;
	}

	public void StopWheel(float delayTime = 0f)
	{
		// Restarting by name makes a second StopWheel call replace a pending stop instead of
		// running two.
		base.StopCoroutine("_StopWheel");
		Coroutine value = base.StartCoroutine("_StopWheel", delayTime);
	}

	public void StopWheelForSkip()
	{
		base.StopCoroutine("_StartWheel");
		base.StopCoroutine("_StopWheel");
		// The wheel keeps spinning for one second before iTween halts it wherever it is; on this
		// path the target angle is not applied and onStopWheel is not raised.
		Coroutine value = base.StartCoroutine(this._StopWheelForSkip());
		if (this.wheelStartSoundPlayer != null)
		{
			SoundSystem.Instance.StopSound(this.wheelStartSoundPlayer, true);
		}
		if (this.wheelStopSoundPlayer != null)
		{
			SoundSystem.Instance.StopSound(this.wheelStopSoundPlayer, true);
		}
	}

	public void StopWheelSoundForCoolTimeSkip()
	{
		if (this.wheelStartSoundPlayer != null)
		{
			SoundSystem.Instance.StopSound(this.wheelStartSoundPlayer, true);
		}
	}

	public void StopWheelForWaitTimeOver()
	{
		iTween.Stop(this.wheelObj);
	}

	private IEnumerator _StopWheelForSkip()
	{
		yield return new WaitForSeconds(1f);
		iTween.Stop(this.wheelObj);
	}

	private IEnumerator _StartWheel(float delayTime = 0f)
	{
		// Clears any running tween so a restart does not stack a second rotation.
		iTween.Stop(this.wheelObj);
		yield return new WaitForSeconds(delayTime);
		// RotateBy takes the z amount in full turns, and speed is turned into degrees per second,
		// so the wheel covers count turns at speed turns per second; clockwise is a negative z.
		iTween.RotateBy(this.wheelObj, iTween.Hash(new object[]
		{
			"z",
			this.counterClockWise ? this.startRotationInfo.count : (this.startRotationInfo.count * -1f),
			"speed",
			this.startRotationInfo.speed * 360f,
			"easeType",
			this.startRotationInfo.easyType
		}));
		// Waits out the spin-up before switching to the looping spin, e.g. 2 turns at 0.5 turns
		// per second is 4 seconds.
		float rotateDuration = this.startRotationInfo.count / this.startRotationInfo.speed;
		yield return new WaitForSeconds(rotateDuration);
		iTween.RotateBy(this.wheelObj, iTween.Hash(new object[]
		{
			"z",
			this.counterClockWise ? this.loopRotationInfo.count : (this.loopRotationInfo.count * -1f),
			"speed",
			this.loopRotationInfo.speed * 360f,
			"looptype",
			iTween.LoopType.loop,
			"easeType",
			this.loopRotationInfo.easyType
		}));
	}

	private IEnumerator _StopWheel(float delayTime = 0f)
	{
		if (this.wheelStop != null)
		{
			// The stop sound uses its own stopSoundDelay and starts counting at once, independent
			// of delayTime.
			this.wheelStopSoundPlayer = SoundSystem.Instance.PlaySound(this.wheelStop, this.stopSoundDelay, false, false, 1f);
			base.StartCoroutine(this.StopWheelStopSound(this.stopSoundDelay + this.wheelStop.length));
		}
		yield return new WaitForSeconds(delayTime);
		// Ends the spin-up coroutine in case it has not yet reached the looping tween.
		base.StopCoroutine("_StartWheel");
		iTween.Stop(this.wheelObj);
		float currentAngle = this.wheelObj.transform.localEulerAngles.z;
		if (this.targetIndex < 0 || this.targetIndex >= this.divideCount)
		{
			this.targetIndex = 0;
		}
		float targetAngle = (float)this.targetIndex * (360f / (float)this.divideCount);
		// Finds how far the wheel must still travel in its spin direction to reach the target,
		// wrapped into 0 to 360. With 10 segments, targetIndex 2 (72 degrees) and a current z of
		// 30, clockwise gives 30 - 72 = -42, plus 360 = 318 degrees; counter-clockwise gives 42.
		float angleDelta = currentAngle - targetAngle;
		if (this.counterClockWise)
		{
			angleDelta *= -1f;
		}
		if (angleDelta < 0f)
		{
			angleDelta += 360f;
		}
		float rotations = angleDelta / 360f;
		// Adds the extra full turns, so 318 degrees with count 1 becomes 0.883 + 1 = 1.883 turns.
		rotations += this.stopRotationInfo.count;
		iTween.RotateBy(this.wheelObj, iTween.Hash(new object[]
		{
			"z",
			this.counterClockWise ? rotations : (rotations * -1f),
			"speed",
			this.stopRotationInfo.speed * 360f,
			"easeType",
			this.stopRotationInfo.easyType
		}));
		// Same turns-over-speed timing as the spin-up: 1.883 turns at speed 1 waits about 1.88
		// seconds.
		float stopDuration = rotations / this.stopRotationInfo.speed;
		yield return new WaitForSeconds(stopDuration);
		iTween.Stop(this.wheelObj);
		// Snaps to the exact target angle so easing or timing drift cannot leave the pointer
		// between segments.
		this.SetWheelAngle(targetAngle);
		if (this.onStopWheel != null)
		{
			this.onStopWheel();
		}
	}

	private IEnumerator StopWheelStopSound(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		this.wheelStopSoundPlayer = null;
	}

	[Serializable]
	private class RotationInfo
	{
		/// <summary>
		/// Full turns per second for this phase; multiplied by 360 before it is passed to iTween.
		/// </summary>
		public float speed = 1f;

		/// <summary>
		/// Full turns for this phase; in the stop phase these are added on top of the distance to
		/// the target.
		/// </summary>
		public float count = 1f;

		public iTween.EaseType easyType = iTween.EaseType.linear;
	}

	[Serializable]
	public class WinningObject
	{
		/// <summary>
		/// Objects lit together for one winner.
		/// </summary>
		public GameObject[] Objs;
	}
}
