/*
 * Pairs an answer packet with the NmZalderenMono and method name that should receive it.
 */
using System;
using App.Models;

namespace DrareVo.Network {
    public class NmZalderenAnswerInfo : ICloneable {
        public NmZalderenMono TargetObject           { get; set; }
        public string TargetObjectMethod        { get; set; }
        public IBinaryPacket AnswerMessage      { get; set; }

        /// <summary>
        /// Shallow copy: the target and packet references are shared, and only the holder object is
        /// new.
        /// </summary>
        public object Clone() {
            return new NmZalderenAnswerInfo() {
                TargetObject = TargetObject, TargetObjectMethod = TargetObjectMethod, AnswerMessage = AnswerMessage
            };
        }
    }
}
