/*
 * Routes reel-player requests to the network from a single shared component. SendToGRC starts a
 * coroutine that, for the ReelPlayer group, picks a handler by envelope kind. The handler unpacks
 * the long arguments into ints and sends them through GameNetwork. UseLocalServer is constant
 * false and NetworkDelay is zero, so the delay and the empty local branches never run. Instance
 * reuses or creates the component, while Awake and OnDestroy keep the static reference on a live
 * one.
 */
using UnityEngine;
using System.Collections;
using App.Models;

namespace SlotMachine.TYPE.A00
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineGRC")]
    public class SlotMachineGRC : MonoBehaviour {
        private static SlotMachineGRC instance;

        public static SlotMachineGRC Instance {
            get {
                if(SlotMachineGRC.instance == null) {
                    // An existing component in the scene is reused before a new GameObject is
                    // created to hold one.
                    SlotMachineGRC.instance = (SlotMachineGRC) FindObjectOfType(typeof(SlotMachineGRC));

                    if(SlotMachineGRC.instance == null) {
                        GameObject prefabSlot = new GameObject("SlotMachineGRC");
                        SlotMachineGRC.instance = prefabSlot.AddComponent<SlotMachineGRC>();
                    }
                }

                return SlotMachineGRC.instance;
            }
        }

        protected void Awake() {
            // Only claims the slot when it is empty, so a second component does not replace the
            // registered one.
            if(SlotMachineGRC.instance == null) {
                SlotMachineGRC.instance = this;
            }
        }

        private void OnDestroy() {
            // Clears the slot only for the registered component, so the next Instance access finds
            // or creates another.
            if(SlotMachineGRC.instance == this) {
                SlotMachineGRC.instance = null;
            }
        }

        public bool UseLocalServer {
            get {
                return false;
            }
        }

        public float NetworkDelay {
            get {
                return 0f;
            }
        }

        public void SendToGRC(GroupId groupID, Envelope.EnvelopeKind tagID, params long[] value) {            
            // With no delay, the coroutine body runs up to its end inside StartCoroutine, so
            // dispatch happens during this call.
            this.StartCoroutine(OnSendToGRC(groupID, tagID, value));
        }

        private IEnumerator OnSendToGRC(GroupId groupID, Envelope.EnvelopeKind tagID, params long[] value) {
            if(UseLocalServer) {
                yield return new WaitForSeconds(NetworkDelay);
            }

            // Any other group or envelope kind is ignored without sending anything.
            if(groupID == GroupId.ReelPlayer) { switch(tagID) {
                case Envelope.EnvelopeKind.ReelPlayerResetReq:            this.OnRcvResetReq(groupID, tagID, value);          break;
                case Envelope.EnvelopeKind.ReelPlayerBettingNtf:          this.OnRcvBettingNtf(groupID, tagID, value);        break;
                case Envelope.EnvelopeKind.ReelPlayerSpinReq:             this.OnRcvSpinReq(groupID, tagID, value);           break;
                case Envelope.EnvelopeKind.ReelPlayerBonusShotReq:        this.OnRcvBonusShotReq(groupID, tagID, value);      break;
                case Envelope.EnvelopeKind.ReelPlayerBonusGameReq:        this.OnRcvBonusGameReq(groupID, tagID, value);      break;
            }}
        }

        private void OnRcvResetReq(GroupId groupID, Envelope.EnvelopeKind tagID, params long[] value) {
            if(UseLocalServer) {
            } else {
                bool sendHeader = GameNetwork.Send(groupID, (uint) tagID);
                // Reset also sends a second message to the lobby server group with a fixed tag and
                // an int 0. Both send results are discarded.
                bool sendPayload = GameNetwork.Send(GroupId.GameLobbyServer, 3u, (int) 0);
            }
        }

        private void OnRcvBettingNtf(GroupId groupID, Envelope.EnvelopeKind tagID, params long[] value) {
            // Needs at least two values: the bet item and then the bet value. Casting a long to
            // int keeps only the low 32 bits.
            int betItem = (int) value[0];
            int betValue = (int) value[1];

            if(UseLocalServer) {
            } else {
                bool sendHeader = GameNetwork.Send(groupID, (uint) tagID, betItem, betValue);
            }
        }

        private void OnRcvSpinReq(GroupId groupID, Envelope.EnvelopeKind tagID, params long[] value) {
            if(UseLocalServer) {
            } else {
                bool sendHeader = GameNetwork.Send(groupID, (uint) tagID);
            }
        }

        private void OnRcvBonusShotReq(GroupId groupID, Envelope.EnvelopeKind tagID, params long[] value) {
            // An empty value array throws here, because element 0 is read unconditionally.
            int shotKind = (int) value[0];

            if(UseLocalServer) {
            } else {
                bool sendHeader = GameNetwork.Send(groupID, (uint) tagID, shotKind);
            }
        }

        private void OnRcvBonusGameReq(GroupId groupID, Envelope.EnvelopeKind tagID, params long[] value) {
            // The chosen bonus index is the first value, narrowed to int before sending.
            int selectIndex = (int) value[0];

            if(UseLocalServer) {
            } else {
                bool sendHeader = GameNetwork.Send(groupID, (uint) tagID, selectIndex);
            }
        }
    }
}
