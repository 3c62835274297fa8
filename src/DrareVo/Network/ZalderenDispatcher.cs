using System.Collections.Generic;
using UnityEngine;

using DrareVo.Common;
using CONNECTION;

namespace DrareVo.Network {
    /// <summary>   Nm 어댑터 리스너.
    ///             서버에서 보낸 ZALDEREN 메시지를 동적으로 디스패치(Invoke) 해주기 위한 리스너.</summary>
    public sealed class ZalderenDispatcher : ZalbeZaMono<ZalderenDispatcher> {
        #region field
        private object thisLock                                         = new object();
        private Queue<NmZalderenAnswerInfo> queueZalderenHandler                  = new Queue<NmZalderenAnswerInfo>();
        #endregion field


        #region method
        /// <summary>   ZALDEREN 답변 핸들러를 큐에 추가한다.
        ///             스레드의 쓰레드가 ZALDEREN 핸들러에서 게임 오브젝트로 갈 때 생기는
        ///             쓰레드 문제에 대한 옵션 1:패치 처리. </summary>
        public void AddZalderenMessage2(NmZalderenAnswerInfo zalderenAnswerMsgInfo) {
            // The lock is needed because enqueues come from the network thread while FixedUpdate
            // drains the queue on the main thread.
            lock (this.thisLock) {
                queueZalderenHandler.Enqueue(zalderenAnswerMsgInfo);
            }
        }

        /// <summary>   ZALDEREN 답변 핸들러를 디큐잉하여 핸들러를 Invoke 한다. </summary>
        private void FixedUpdate() {
            // Runs at the fixed timestep, so queued answers are delivered on the main thread at
            // that rate rather than once per rendered frame.
            CallbackZalderenHandler();
        }
        private void CallbackZalderenHandler() {
            NmZalderenAnswerInfo nmZalderenMsgInfo = null;

            // 모든 ZALDEREN 메시지에 대하여...
            while (queueZalderenHandler.Count > 0) {
                lock (this.thisLock) {
                    nmZalderenMsgInfo = queueZalderenHandler.Dequeue();
                }

                if (nmZalderenMsgInfo == null) { continue; }
                // Unity's == treats a destroyed target as null, so answers for destroyed objects
                // are dropped.
                if (nmZalderenMsgInfo.TargetObject == null) { continue; }

                // 타겟에 대한 핸들러 호출
                nmZalderenMsgInfo.TargetObject.SendMessage(nmZalderenMsgInfo.TargetObjectMethod, nmZalderenMsgInfo.AnswerMessage);
            }
        }

        /// <summary>   특정 오브젝트에 대한 메시지 큐잉을 비운다. </summary>
        public void ClearZalderenMessage2(NmZalderenMono obj) {
            lock (thisLock) {
                Queue<NmZalderenAnswerInfo> queueNew = new Queue<NmZalderenAnswerInfo>();
                while (queueZalderenHandler.Count > 0) {
                    NmZalderenAnswerInfo nmZalderenMsgInfo = queueZalderenHandler.Dequeue();

                    if (!ReferenceEquals(nmZalderenMsgInfo.TargetObject, obj)) {
                        queueNew.Enqueue(nmZalderenMsgInfo);
                    }
                }

                // Rebuilding the queue keeps the order of the other messages and drops only those
                // for obj.
                queueZalderenHandler = queueNew;
            }
        }

        protected override void OnDestroy() {
            // IsActive is checked so that shutdown does not create an NCSLink just to clear its
            // handlers.
            if (NCSLink.IsActive) {
                NCSLink.Instance.ClearDisconnectHandler();
            }

            base.OnDestroy();
        }
        #endregion method
    }
}
