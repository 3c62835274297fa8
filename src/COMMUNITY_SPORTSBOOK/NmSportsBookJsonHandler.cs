/*
 * Base for the sportsbook API calls. Subclasses build a parameter dictionary with a "method" entry
 * and pass it to Request, which posts it to "api/call" in a coroutine. When the reply arrives,
 * Answer forwards it to each registered proxy and method pair in list order. The pairs live in
 * listTargetInfo, which the Add, Remove and Clear methods edit and Answer prunes.
 */
using DrareVo.Common;
using DrareVo.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace COMMUNITY_SPORTSBOOK
{
    public abstract class NmSportsBookJsonHandler<TMsg> : ZalbeZa<TMsg>
    {
        public abstract void InitJsonHandler();
        public abstract void Request();
        protected BetterList<NmSportsBookJsonAnswerInfo> listTargetInfo = new BetterList<NmSportsBookJsonAnswerInfo>();

        /// <summary>
        /// InitJsonHandler runs from the base constructor, before the body of the subclass
        /// constructor.
        /// </summary>
        public NmSportsBookJsonHandler()
        {
            this.InitJsonHandler();
        }

        public bool HasAnswerCallback ( NmSportsBookJsonProxy targetObject, string targetMethod ) {
            for(int step = 0; step < listTargetInfo.size; ++step) {
                NmSportsBookJsonAnswerInfo info = listTargetInfo[step];
                if(info == null) { continue; }
                if(info.TargetObject != targetObject) { continue; }
                if(info.TargetObjectMethod != targetMethod) { continue; }
                return true;                
            }
            return false;
        }

        /// <summary>
        /// Removing first keeps each proxy and method pair in the list at most once; adding it
        /// again moves it to the end.
        /// </summary>
        public void AddAnswerCallback(NmSportsBookJsonProxy targetObject, string targetMethod)
        {
            this.RemoveAnswerCallback(targetObject, targetMethod);
            NmSportsBookJsonAnswerInfo j = new NmSportsBookJsonAnswerInfo();
            j.TargetObject = targetObject;
            j.TargetObjectMethod = targetMethod;
            listTargetInfo.Add(j);
        }

        /// <summary>
        /// Stops at the first match; entries for the same proxy with other methods stay.
        /// </summary>
        public void RemoveAnswerCallback(NmSportsBookJsonProxy targetObject, string targetMethod)
        {
            for (int step = 0; step < listTargetInfo.size; ++step)
            {
                NmSportsBookJsonAnswerInfo j = listTargetInfo[step];
                if (j == null)
                {
                    continue;
                }

                if (j.TargetObject == targetObject)
                {
                    if (j.TargetObjectMethod == targetMethod)
                    {
                        listTargetInfo.Remove(j);
                        break;
                    }
                }
            }
        }

        public void ClearAnswerCallback()
        {
            listTargetInfo.Clear();
        }

        /// <summary>
        /// The coroutine runs on NmZalderenMonoSingleton&lt;Sequence&gt;.Instance; when that is
        /// null, the call is dropped and no answer is delivered.
        /// </summary>
        protected void Request(Dictionary<string, System.Object> req)
        {
            var requrl = "api/call"; // default value;

			MonoBehaviour monoBehaviour = NmZalderenMonoSingleton<Sequence>.Instance;
			if(monoBehaviour != null) {
				// The success flag is not read, and a body that is not a dictionary reaches the
				// callbacks as null.
				monoBehaviour.StartCoroutine(SportsBookUtil.WebRequestSportsBookApiSecureJson (requrl, req, (success, body) => {
	                var ans = body as Dictionary<string, System.Object>;
	                this.Answer(ans);
	            }));
			}
        }

        /// <summary>
        /// A callback may remove entries while it is being called, so the index is rechecked after
        /// each send.
        /// </summary>
        protected void Answer(Dictionary<string, System.Object> ans)
        {
            for(int step = 0; step < listTargetInfo.size; ++step)
            {
                NmSportsBookJsonAnswerInfo j = listTargetInfo[step];
            	// target object alive check
            	if(j.TargetObject is NmSportsBookJsonProxy) {
	                j.TargetObject.SendMessage(j.TargetObjectMethod, ans);
	                // If the entry at this index changed during the callback, the next entry has
	                // moved down, so the index is stepped back to visit it.
	                if(step < listTargetInfo.size && listTargetInfo[step] != j) { --step; }
            	} else {
					listTargetInfo.Remove(j);
					--step;
            	}
           }
        }
    }
}
