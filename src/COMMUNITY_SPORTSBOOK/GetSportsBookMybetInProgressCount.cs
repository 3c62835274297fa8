/*
 * Asks for the in-progress bet count with a GetSportsBookMyBetInProgressCount call, passing the
 * user number as a string under "usn". The parameterless Request sends nothing, and answers go to
 * the callbacks registered on this handler.
 */
using DrareVo.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace COMMUNITY_SPORTSBOOK {
    public class GetSportsBookMybetInProgressCount : NmSportsBookJsonHandler<GetSportsBookMybetInProgressCount> {

        public GetSportsBookMybetInProgressCount() {
        }

        public override void InitJsonHandler() {
        }

        public override void Request() {
        }

        public void Request(int USN) {
            var req = new Dictionary<string, System.Object>();
            req["method"] = "GetSportsBookMyBetInProgressCount";
            req["usn"] = USN.ToString();
            this.Request(req);
        }
        
    }
}
