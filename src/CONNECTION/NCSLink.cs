/*
 * Wraps the server connection, taking host, port, timeout and policy ports from the NSAPInfo
 * singleton. It adds one optional disconnect callback and can suppress all outgoing sends through
 * preventRequest.
 */
using DrareVo;
using App.Models;
using UnityEngine;
using DrareVo.Common;
using DataPool;
using DrareVo.Network;
using System;
using System.IO;

namespace CONNECTION
{
    /// <summary>
    /// Single link to the connection server shared by every handler through ZalbeZa.
    /// </summary>
    public class NCSLink : NmZalderenLink<NCSLink>
    {
        /// <summary>
        /// While true, Send drops every stream without passing it on.
        /// </summary>
        public bool preventRequest;

        public bool Connect()
        {
            return Connect(ZalbeZa<NSAPInfo>.Instance.host, ZalbeZa<NSAPInfo>.Instance.port,
                ZalbeZa<NSAPInfo>.Instance.timeout, ZalbeZa<NSAPInfo>.Instance.policy_ports);
        }

        /// <summary>
        /// Holds the target object and method to notify on disconnect; null means nobody is
        /// notified.
        /// </summary>
        private NmZalderenAnswerInfo disconnect;

        public void DisconnectHandler(NmZalderenMono target, String method)
        {
            disconnect = new NmZalderenAnswerInfo();
            disconnect.TargetObject = target;
            disconnect.TargetObjectMethod = method;
        }
        public void ClearDisconnectHandler()
        {
            disconnect = null;
        }
        protected override void OnDisconnect(NmLink link)
        {
            if (disconnect != null)
            {
                // A clone is queued on each disconnect, and the field is not cleared, so the
                // stored info stays available for later disconnects.
                disconnect.TargetObject.AddZalderenMessage((NmZalderenAnswerInfo)disconnect.Clone());
            }
            base.OnDisconnect(link);
        }
        public override void Send(MemoryStream stream)
        {
            if (!preventRequest)
            {
                base.Send(stream);
            }
        }
    }
}
