/*
 * Singleton that forwards slot-game requests to GameNetwork. Instance returns the first component
 * found in the scene or creates a new GameObject to hold one. SendToGRC starts a coroutine that
 * routes requests by tag to one handler each; each handler unpacks its arguments from the value
 * array and sends them. Requests for any group other than SlotGame, or for an unlisted tag, are
 * dropped.
 */
using UnityEngine;
using System.Collections;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineGRC : MonoBehaviour
	{
		private static SlotMachineGRC instance;
		
		public static SlotMachineGRC Instance
		{
			get
			{
				if(instance == null)
				{
					instance = FindObjectOfType(typeof(SlotMachineGRC)) as SlotMachineGRC;

					if(instance == null)
					{
						GameObject go = new GameObject("SlotMachineGRC");
						instance = go.AddComponent<SlotMachineGRC>();
					}
				}

				return instance;
			}
		}

		protected void Awake()
		{
			// Keeps the first instance registered rather than replacing it with later ones.
			if(instance == null) instance = this;
		}

		private void OnDestroy()
		{
			// Clears the reference only if this object is the registered one, so the next Instance
			// access searches or creates again.
			if(instance == this) instance = null;
		}

		/// <summary>
		/// Returns false, so the delay and early returns below are skipped and every handler sends
		/// over GameNetwork.
		/// </summary>
		public bool UseLocalServer { get { return false; } }

		public float NetworkDelay { get { return 0; } }

		public void SendToGRC(GroupId groupID, Reply.ReplyKind tagID, params long[] value) { StartCoroutine(OnSendToGRC(groupID, tagID, value)); }

		private IEnumerator OnSendToGRC(GroupId groupID, Reply.ReplyKind tagID, params long[] value)
		{
			// With no wait taken, the coroutine runs to completion inside StartCoroutine, so the
			// send happens during the SendToGRC call.
			if(UseLocalServer)
			{
				yield return new WaitForSeconds(NetworkDelay);
			}

			if(groupID == GroupId.SlotGame)
			{
				if(tagID == Reply.ReplyKind.ResetReq) OnRcvResetReq(groupID, tagID, value);
				else if(tagID == Reply.ReplyKind.BettingNtf) OnRcvBettingNtf(groupID, tagID, value);
				else if(tagID == Reply.ReplyKind.SpinReq) OnRcvSpinReq(groupID, tagID, value);
				else if(tagID == Reply.ReplyKind.BonusShotReq) OnRcvBonusShotReq(groupID, tagID, value);
				else if(tagID == Reply.ReplyKind.BonusGameReq) OnRcvBonusGameReq(groupID, tagID, value);
			}
		}

		private void OnRcvResetReq(GroupId groupID, Reply.ReplyKind tagID, params long[] value)
		{
			if(UseLocalServer) return;

			GameNetwork.Send(groupID, (uint)tagID);
			// A reset also asks for fresh user info.
			GameNetwork.Send(GroupId.User, (uint)Reply.ReplyKind.UserInfoReq, 0);
		}

		private void OnRcvBettingNtf(GroupId groupID, Reply.ReplyKind tagID, params long[] value)
		{
			// Requires at least two values, line count then bet kind; fewer throws an index error.
			int lineCount = (int)value[0];
			int betKind = (int)value[1];

			if(UseLocalServer) return;

			GameNetwork.Send(groupID, (uint)tagID, lineCount, betKind);
		}

		private void OnRcvSpinReq(GroupId groupID, Reply.ReplyKind tagID, params long[] value)
		{
			if(UseLocalServer)
			{
				return;
			}

			GameNetwork.Send(groupID, (uint)tagID);
		}

		private void OnRcvBonusShotReq(GroupId groupID, Reply.ReplyKind tagID, params long[] value)
		{
			// Requires at least one value, the chosen index; the same holds for the bonus game
			// request.
			int index = (int)value[0];

			if(UseLocalServer)
			{
				return;
			}
			
			GameNetwork.Send(groupID, (uint)tagID, index);
		}

		private void OnRcvBonusGameReq(GroupId groupID, Reply.ReplyKind tagID, params long[] value)
		{
			int index = (int)value[0];

			if(UseLocalServer)
			{
				return;
			}

			GameNetwork.Send(groupID, (uint)tagID, index);
		}
	}
}
