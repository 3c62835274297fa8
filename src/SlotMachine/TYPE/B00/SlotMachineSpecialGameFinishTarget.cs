using UnityEngine;
using App.Models;

namespace SlotMachine.TYPE.B00
{
	/// <summary>
	/// Base of the finish stage targets of the special game (oven, zombie): the player stops the
	/// marker on the finish gauge, the zone hit grades the finish, and the grade goes to the
	/// server (group QBONUS tag 13, TimerState.Ticks = grade), whose answer brings the multiple.
	/// </summary>
	public class SlotMachineSpecialGameFinishTarget : MonoBehaviour
	{
		public enum Result
		{
			Bad = 0,
			Good = 1,
			Perfect = 2,
		}

		[SerializeField] protected GameObject stopButton = null;
		[SerializeField] protected SlotMachineSpecialGameFinishGauge finishGauge = null;
		[SerializeField] protected Animation finish = null;
		[SerializeField] protected string finishClipName = "SPECIALGAME.Finish";
		[SerializeField] protected UILabel multiple = null;

		protected Result result = Result.Bad;

		public virtual void OnEnable()
		{
		}

		public virtual void Reset()
		{
			result = Result.Bad;
			CommonTools.SetEnable(stopButton, true);
			if (finishGauge != null) finishGauge.Reset();
			if (multiple != null) multiple.text = string.Empty;
		}

		/// <summary>
		/// Grades the zone the gauge marker stopped in and sends it.
		/// </summary>
		public virtual void OnClickStop()
		{
			CommonTools.SetEnable(stopButton, false);
			if (finishGauge != null) finishGauge.Stop();

			switch (finishGauge != null ? finishGauge.CollisionObjName : null)
			{
				case "Perfect":
					result = Result.Perfect;
					break;
				case "Good":
					result = Result.Good;
					break;
				default:
					result = Result.Bad;
					break;
			}

			TimerState q = new TimerState();
			q.Ticks = (int)result;
			GameNetwork.Send(GroupId.QBONUS, 13u, q);
		}

		/// <summary>
		/// Plays the finish clip and returns its length.
		/// </summary>
		public virtual float OnFinish(int finishMultiple)
		{
			if (finish == null || finish.GetClip(finishClipName) == null) return 0f;
			finish.Play(finishClipName);
			return finish.GetClip(finishClipName).length;
		}

		public virtual void OnClickTestStop(GameObject obj)
		{
		}
	}
}
