using System;
using System.IO;

using DrareVo.Common;

using App.Models;
using UnityEngine;

namespace DrareVo.Network {
    /// <summary>   NM Engine ZALDEREN 핸들러.
    ///             핸들러들의 부모 클래스.
    ///             핸들러 별 싱글톤과 자식 Mono GameObject 의 Answer 메서드를 호출하도록 구현되어 있음.</summary>
    public abstract class NmZalderenHandler<TZalderenLink, TMsg> : ZalbeZa<TMsg> {
        #region field
        protected ProtocolKind protocol                     = 0;
        protected int srcId                                 = 0;
        protected int dstId                                 = 0;
        protected NetMessage reqPayload                     = null;
        protected NetMessage ansPayload                     = null;

        protected NmZalderenLink<TZalderenLink> serverZalderenLink         = null;
        protected Action<MemoryStream> handlerAnswer        = null;

        protected BetterList<NmZalderenAnswerInfo> listTargetInfo = new BetterList<NmZalderenAnswerInfo>();
        #endregion field


        #region constructor
        /// <summary>
        /// InitZalderenHandler runs inside the base constructor, before the subclass constructor body
        /// runs. It must not depend on fields that the subclass constructor sets.
        /// </summary>
        public NmZalderenHandler() {
            handlerAnswer = Answer;
            InitZalderenHandler();
        }
        #endregion constructor


        #region varible interface method
        /// <summary>   초기화 메서드.
        ///             ZALDEREN Linker, Message 유형 등을 설정해준다.</summary>
        public abstract void InitZalderenHandler();

        /// <summary>   ZALDEREN 요청 메서드.
        ///             각각의 핸들러들은 이 메서드를 구현하여 핸들링할 ZALDEREN 요청을 수행한다.</summary>
        public abstract void Request();
        #endregion variable interface method


        #region method
        /// <summary>   특정 타겟 오브젝트, 특정 타겟 메서드가 이미 등록되었는지를 확인한다.</summary>
        public bool HasAnswerCallback(NmZalderenMono targetObject, string targetMethod) {
            for (int i = 0; i < listTargetInfo.size; i++) {
                NmZalderenAnswerInfo zalderenMsgInfo = listTargetInfo[i];
                if (zalderenMsgInfo == null) { continue; }

                if (zalderenMsgInfo.TargetObject == targetObject) {
                    if (zalderenMsgInfo.TargetObjectMethod == targetMethod) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>   ZALDEREN 메시지 Answer 핸들러를 인보크할 타겟을 등록한다.
        ///             일단은 한 개만 등록하지만, List 로 선언해놓았기 때문에 여러 객체의 메서드를 핸들링할 수 있다.</summary>
        public void AddAnswerCallback(NmZalderenMono targetObject, string targetMethod) {
            // Removing first keeps at most one entry per target and method pair.
            RemoveAnswerCallback(targetObject, targetMethod);

            // 메시지를 리스트에 추가.
            NmZalderenAnswerInfo zalderenMsgInfo = new NmZalderenAnswerInfo();
            zalderenMsgInfo.TargetObject = targetObject;
            zalderenMsgInfo.TargetObjectMethod = targetMethod;

            listTargetInfo.Add(zalderenMsgInfo);
        }

        /// <summary>   ZALDEREN 답변 메시지를 처리할 핸들러를 지운다.</summary>
        public void RemoveAnswerCallback(NmZalderenMono targetObject, string targetMethod) {
            for (int i = 0; i < listTargetInfo.size; i++) {
                NmZalderenAnswerInfo zalderenMsgInfo = listTargetInfo[i];
                if (zalderenMsgInfo == null) { continue; }

                if (zalderenMsgInfo.TargetObject == targetObject) {
                    if (zalderenMsgInfo.TargetObjectMethod == targetMethod) {
                        // break is needed because Remove changes the list during the loop. Only
                        // the first match is removed.
                        listTargetInfo.Remove(zalderenMsgInfo);
                        break;
                    }
                }
            }
        }

        /// <summary>   ZALDEREN 답변 메시지를 처리할 핸들러를 비운다.</summary>
        public void ClearAnswerCallback() {
            listTargetInfo.Clear();
        }

        protected void Request(IBinaryPacket req) {
            if (this.serverZalderenLink == null) { return; }

            using (MemoryStream stream = new MemoryStream()) {
                // 전체 길이
                byte[] buffForStreamLength = BitConverter.GetBytes((int)0);
                stream.Write(buffForStreamLength, 0, 4);

                // DIRECT 는 Protocol 만 따로 (1Byte 만 쓰면 되는데 Byte[] 가 번거로워서)
                byte[] buffForProtocol = BitConverter.GetBytes((short)protocol);
                // Only the low byte of the short is written. The single-byte protocol field relies
                // on little-endian order.
                stream.Write(buffForProtocol, 0, 1);

                if (this.protocol.Equals(ProtocolKind.DIRECT))            {
                    byte[] buffForSrc = BitConverter.GetBytes(srcId);
                    stream.Write(buffForSrc, 0, 4);
                    byte[] buffForDst = BitConverter.GetBytes(dstId);
                    stream.Write(buffForDst, 0, 4);
                }

                if (reqPayload != null) {
                    reqPayload.Peer = req;
                    MessageMarker.Transfer(stream, reqPayload);
                }

                // The length covers the whole frame, including these 4 bytes. For example, a
                // 10-byte payload with DIRECT gives 4+1+8+10 = 23. OnReceive treats any value
                // below 4 as invalid.
                buffForStreamLength = BitConverter.GetBytes((uint)stream.Length);
                stream.Position = 0;
                stream.Write(buffForStreamLength, 0, 4);

                serverZalderenLink.Send(stream);
            }
        }

        /// <summary>
        /// Runs on the receive thread. ansPayload is reused for every answer, so its Peer may be
        /// replaced by the next answer.
        /// </summary>
        public virtual void Answer(MemoryStream stream) {
            if (ansPayload != null) {
                MessageMarker.Deserialize(ansPayload, stream);
                Answer(ansPayload.Peer);
            }
        }

        /// <summary>
        /// Each target gets its own clone, so the queued messages do not share the mutable
        /// AnswerMessage field of the list entry.
        /// </summary>
        protected void Answer(IBinaryPacket ans) {
            for (int i = 0; i < listTargetInfo.size; i++) {
                NmZalderenAnswerInfo zalderenMsgInfo = listTargetInfo[i];
                if (zalderenMsgInfo.TargetObject is NmZalderenMono) {
                    zalderenMsgInfo.AnswerMessage = ans;
                    zalderenMsgInfo.TargetObject.AddZalderenMessage((NmZalderenAnswerInfo)zalderenMsgInfo.Clone());
                }
                else {
                    listTargetInfo.Remove(zalderenMsgInfo);
                }
            }
        } 
        #endregion method
    }
}
