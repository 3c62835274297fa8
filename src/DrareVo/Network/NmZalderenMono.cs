using System;
using DrareVo.Common;
using UnityEngine;

namespace DrareVo.Network {
    /// <summary>   ZALDEREN MonoBehaviour.
    ///
    ///             ZALDEREN Model 을 사용하는 Game Object 들의 부모.
    ///             ZALDEREN Message 에 대한 핸들을 제공하도록 구현되어있음.</summary>
    public class NmZalderenMono : MonoBehaviour {
        public void AddZalderenMessage(NmZalderenAnswerInfo zalderenAnswerMsgInfo) {
            // Answers are queued on the dispatcher instead of being invoked right away, because
            // they arrive on the network thread.
            ZalbeZaMono<ZalderenDispatcher>.Instance.AddZalderenMessage2(zalderenAnswerMsgInfo);
        }

        /// <summary>
        /// Drops answers already queued for this object, for example before the object is
        /// destroyed.
        /// </summary>
        public void ClearZalderenMessge() {
            ZalbeZaMono<ZalderenDispatcher>.Instance.ClearZalderenMessage2(this);
        }
    }
}
