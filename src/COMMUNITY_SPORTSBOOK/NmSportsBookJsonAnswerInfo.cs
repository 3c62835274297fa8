/*
 * Pairs a proxy with the name of the method that is called on it through SendMessage when an
 * answer arrives.
 */
using DrareVo;using DrareVo.Common;
using UnityEngine;

namespace COMMUNITY_SPORTSBOOK {
    public class NmSportsBookJsonAnswerInfo {
        public NmSportsBookJsonProxy TargetObject { get; set; }
        public string TargetObjectMethod { get; set; }
    }
}
