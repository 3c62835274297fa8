/*
 * Wraps a MonoBehaviour so that answers and coroutines reach it until Destroy clears the owner.
 * After that, SendMessage and StartCoroutine do nothing, while the proxy stays in any handler list
 * that holds it.
 */
using DrareVo;using DrareVo.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace COMMUNITY_SPORTSBOOK {
	public class NmSportsBookJsonProxy {

		private MonoBehaviour 		owner 	= null;
		protected Queue<NmSportsBookJsonAnswerInfo> queueJsonHandler = new Queue<NmSportsBookJsonAnswerInfo>();


		public NmSportsBookJsonProxy(MonoBehaviour owner) {
			this.owner = owner;
		}

		public void Destroy() {
			owner = null;
		}

		/// <summary>
		/// Unity's SendMessage calls the named method on every component of the owner's GameObject.
		/// </summary>
		public void SendMessage(string method, object message) {
			if(owner != null) {
				owner.SendMessage(method, message);
			}
		}

		public void StartCoroutine(System.Collections.IEnumerator en) {
			if(owner != null) {
				Coroutine coroutine = owner.StartCoroutine(en);
			}
		}
	}
}
