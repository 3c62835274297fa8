/*
 * Singleton that sends slot game requests to the network. A caller passes a group, a tag and
 * optional long values; SendToGRC handles them in a coroutine, and only the EPG_SLOT group is
 * dispatched, by tag, to one of four handlers. Since UseLocalServer returns false, each handler
 * takes the branch that calls GameNetwork.Send with that handler's own parameters, and other tags
 * are ignored.
 */
using UnityEngine;
using System.Collections;
using App.Models;

namespace SlotMachine.TYPE.H00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineGRC")]
	public class SlotMachineGRC : MonoBehaviour
	{
		#region Private

		static SlotMachineGRC instance = null;

		#endregion

		#region Public

		/// <summary>
		/// Returns the registered instance, else one found in the scene, else a new GameObject with
		/// this component added.
		/// </summary>
		public static SlotMachineGRC Instance
		{
			get
			{
				if (instance == null) {
					instance = Object.FindObjectOfType(typeof(SlotMachineGRC)) as SlotMachineGRC;
					if (instance == null) {
						GameObject obj = new GameObject("SlotMachineGRC");
						instance = obj.AddComponent<SlotMachineGRC>();
					}
				}
				return instance;
			}
		}
		
		protected void Awake()
		{
			// The first instance to wake keeps the slot; later ones do not replace it.
			if(instance == null)
			{
				instance = this;
			}
		}
		
		private void OnDestroy()
		{
			// Only the registered instance clears the slot, so destroying another copy leaves it
			// in place.
			if(instance == this)
			{
				instance = null;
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
				return 0.0f;
			}
		}

		public void SendToGRC(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
            StartCoroutine(OnSendToGRC(groupID, tagID, value));
		}

		IEnumerator OnSendToGRC(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			if(UseLocalServer)
			{
				yield return new WaitForSeconds(NetworkDelay);
			}
			else
			{
				if(groupID == GroupId.EPG_SLOT)
				{
					switch(tagID)
					{
					case SymbolSet.OutcomeKind.RESET_REQ:
                    case SymbolSet.OutcomeKind.RESET_DEV_REQ:
						OnRcvResetReq(groupID, tagID, value);
						break;
					case SymbolSet.OutcomeKind.ROOM_BETTING_REQ:
						OnRcvBettingNtf(groupID, tagID, value);
						break;
					case SymbolSet.OutcomeKind.SPIN_REQ:
						OnRcvSpinReq(groupID, tagID, value);
						break;
					case SymbolSet.OutcomeKind.BONUS_SHOT_REQ:
						OnRcvBonusShotReq(groupID, tagID, value);
						break;
					}
				}
			}
		}

        void OnRcvResetReq(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{

			if(UseLocalServer)
			{

			}
			else
			{
				// Sends the reset tag with no values, then a message to the antispam group with
				// arguments 3u and 0.
				bool sendResult = GameNetwork.Send(groupID, (uint)tagID);
				bool antispamResult = GameNetwork.Send(GroupId.EPG_ANTISPAM,
					3u,
					0);
			}
		}

		void OnRcvBettingNtf(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			// Expects at least two values, room type then betting point, both narrowed to int
			// before sending.
			int roomType = (int)value[0];
			int bettingPoint = (int)value[1];

			if(UseLocalServer)
			{
				
			} 
			else
			{
				GameNetwork.Send(groupID, (uint)tagID, roomType, bettingPoint);
			}
		}

		void OnRcvSpinReq(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			if(UseLocalServer)
			{
				
			} 
			else
			{
				bool result = GameNetwork.Send(groupID, (uint)tagID);
			}
		}

		void OnRcvBonusShotReq(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			// Expects at least one value, the shot, narrowed to int.
			int shot = (int)value[0];
			if(UseLocalServer)
			{

			} 
			else
			{
				bool result = GameNetwork.Send(groupID, (uint)tagID, shot);
			}
		}

		#endregion
	}
}
