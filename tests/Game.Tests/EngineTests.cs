/*
 * Checks that ZalderenDispatcher holds a queued answer and hands it to the target's method named
 * in the message one engine step later.
 */
using System.IO;
using App.Models;
using DrareVo.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EngineTests : EngineTest
    {
        public class Receiver : NmZalderenMono
        {
            public IBinaryPacket Got;
            /// <summary>
            /// Private, and reached only through its name string in the queued message.
            /// </summary>
            void OnAnswer(IBinaryPacket p) { Got = p; }
        }

        [Fact]
        public void DispatcherDeliversQueuedAnswerToMethodByNameNextFrame()
        {
            ZalderenDispatcher dispatcher = new GameObject("dispatcher").AddComponent<ZalderenDispatcher>();
            Receiver target = new GameObject("target").AddComponent<Receiver>();
            FlaggedRecord answer = new FlaggedRecord();
            dispatcher.AddZalderenMessage2(new NmZalderenAnswerInfo { TargetObject = target, TargetObjectMethod = "OnAnswer", AnswerMessage = answer });
            Assert.Null(target.Got);
            // The Null check above proves delivery waits for this frame.
            EngineLoop.Step();
            Assert.Same(answer, target.Got);
        }
    }
}
