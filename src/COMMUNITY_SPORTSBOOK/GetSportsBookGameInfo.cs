/*
 * Sends a GetSportsBookGameInfo call for one user number through the JSON handler base; answers go
 * to the callbacks registered on this handler.
 */
using DrareVo.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace COMMUNITY_SPORTSBOOK {
    public class GetSportsBookGameInfo : NmSportsBookJsonHandler<GetSportsBookGameInfo> {

        public GetSportsBookGameInfo() {
        }

        public override void InitJsonHandler() {
        }

        public override void Request() {
        }

        /// <summary>
        /// The parameterless Request sends nothing, so this overload is the one that calls out; the
        /// user number goes as a string under "usn".
        /// </summary>
        public void Request(int USN) {
            var req = new Dictionary<string, System.Object>();
            req["method"] = "GetSportsBookGameInfo";
            req["usn"] = USN.ToString();
            this.Request(req);
        }
    }
}
