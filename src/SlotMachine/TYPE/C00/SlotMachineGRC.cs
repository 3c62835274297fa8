/*
 * A lazily found or created singleton that routes outgoing slot requests for group 17 by tag to
 * handlers that forward them through GameNetwork. Dispatch runs inside a coroutine started by
 * SendToGRC. UseLocalServer is always false, so no delay is waited for and every handler sends.
 */
using App.Models;
using System;
using System.Collections;
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineGRC")]
	public class SlotMachineGRC : MonoBehaviour
	{
		private static SlotMachineGRC instance;

		public static SlotMachineGRC Instance
		{
			get
			{
				// Looks for an instance already in the scene first, and creates a new GameObject
				// carrying the component only if none is found.
				if (SlotMachineGRC.instance == null)
				{
					SlotMachineGRC.instance = (UnityEngine.Object.FindObjectOfType(typeof(SlotMachineGRC)) as SlotMachineGRC);
					if (SlotMachineGRC.instance == null)
					{
						GameObject gameObject = new GameObject("SlotMachineGRC");
						SlotMachineGRC.instance = gameObject.AddComponent<SlotMachineGRC>();
					}
				}
				return SlotMachineGRC.instance;
			}
		}

		public bool UseLocalServer
		{
			get
			{
				return false;
			}
		}

		public float NetworkDelay
		{
			get
			{
				return 0f;
			}
		}

		protected void Awake()
		{
			// Claims the static slot only if it is empty, so an instance already found by Instance
			// is kept.
			if (SlotMachineGRC.instance == null)
			{
				SlotMachineGRC.instance = this;
			}
		}

		private void OnDestroy()
		{
			// Clears the static reference only if it points at this object, leaving any other
			// instance in place.
			if (SlotMachineGRC.instance == this)
			{
				SlotMachineGRC.instance = null;
			}
		}

		public void SendToGRC(GroupId groupID, ReelSet.SymbolKind tagID, params long[] value)
		{
			Coroutine exp = base.StartCoroutine(this.OnSendToGRC(groupID, tagID, value));
		}

		private IEnumerator OnSendToGRC(GroupId groupID, ReelSet.SymbolKind tagID, params long[] value)
		{
			if (this.UseLocalServer)
			{
				yield return new WaitForSeconds(this.NetworkDelay);
			}
			// Any other group id, or a tag other than 1, 3 or 4, is ignored.
			if (groupID == (GroupId)17)
			{
				switch (tagID)
				{
				case (ReelSet.SymbolKind)1:
					this.OnRcvResetReq(groupID, tagID, value);
					break;
				case (ReelSet.SymbolKind)3:
					this.OnRcvBettingNtf(groupID, tagID, value);
					break;
				case (ReelSet.SymbolKind)4:
					this.OnRcvSpinReq(groupID, tagID, value);
					break;
				}
			}
			yield break;
		}

		private void OnRcvResetReq(GroupId groupID, ReelSet.SymbolKind tagID, params long[] value)
		{
			if (!this.UseLocalServer)
			{
				// Sends the request with no payload, then a second message to group 2, tag 3, with
				// a zero argument.
				bool sendResult = GameNetwork.Send(groupID, (uint)tagID);
				bool sendResult2 = GameNetwork.Send((GroupId)2, 3u, 0);
			}
		}

		private void OnRcvBettingNtf(GroupId groupID, ReelSet.SymbolKind tagID, params long[] value)
		{
			// value must hold at least two entries; both are narrowed from long to int before
			// being sent.
			int addReel = (int)value[0];
			int freeGame = (int)value[1];
			if (!this.UseLocalServer)
			{
				GameNetwork.Send(groupID, (uint)tagID, new object[]
				{
					addReel,
					freeGame
				});
			}
		}

		private void OnRcvSpinReq(GroupId groupID, ReelSet.SymbolKind tagID, params long[] value)
		{
			if (!this.UseLocalServer)
			{
				// Forwards the spin request with no payload; the values passed in are not sent.
				bool sendResult = GameNetwork.Send(groupID, (uint)tagID);
			}
		}
	}
}
