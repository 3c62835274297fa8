/*
 * Requests GetSportsBookTimeEvent with no parameter besides the method name; the answer is passed
 * to every callback registered on this handler.
 */
using DrareVo.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace COMMUNITY_SPORTSBOOK {
    public class GetSportsBookTimeEvent : NmSportsBookJsonHandler<GetSportsBookTimeEvent> {

        public GetSportsBookTimeEvent() {
        }

        public override void InitJsonHandler() {
        }

        public override void Request() {
            var req = new Dictionary<string, System.Object>();
            req["method"] = "GetSportsBookTimeEvent";

            this.Request(req);
        }
    }
}
