using System.Collections.Generic;
using System.IO;
using System.Threading;
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using ROOM;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>GameModule's reader takes the in-room frame apart again.</summary>
    public class InRoomFrameTests : EngineTest
    {
        public class RecordingGame : GameMain
        {
            public readonly List<(GroupId, uint, int, int)> Got = new List<(GroupId, uint, int, int)>();
            protected override void Start() { }   // no prefabs to load; Awake registers it as GameModule.GameMain
            public override GamePlayer GetPlayer(int index) { return null; }
            public override GamePlayerUI GetPlayerUI(int index) { return null; }
            public override void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream)
            {
                int d1 = 0, d2 = 0;
                GameNetwork.GetData(stream, ref d1, ref d2);
                Got.Add((groupID, tagID, d1, d2));
            }
        }

        readonly LoopbackServer server;

        public InRoomFrameTests()
        {
            _ = ZalderenDispatcher.Instance;
            ZalbeZa<MyInfo>.Instance.USN = 1234;
            server = new LoopbackServer();
        }

        public override void Dispose()
        {
            server.Dispose();
            GameNetwork.isGameMsgEnable = false;
            base.Dispose();
        }

        [Fact]
        public void InRoomFrameSentThroughGameDataReachesGameMainOnlyWhileEnabled()
        {
            RecordingGame game = new GameObject("game").AddComponent<RecordingGame>();
            Assert.Same(game, GameModule.GameMain);
            ZalbeZa<GameData>.Instance.ClearAnswerCallback();
            ZalbeZa<GameData>.Instance.AddAnswerCallback(GameModule.Instance, "OnRcvGameMsg");   // as GameModule.InitCallback
            GameNetwork.isGameMsgEnable = true;
            Assert.True(GameNetwork.Send(GroupId.GROUP_GAME, 301u, 7, -8));
            MemoryStream request = server.ReadFrame();
            request.Position = 17;   // length, protocol, src, dst, message id
            byte[] echo = LoopbackServer.Frame(4, new ResultMessage(ResultMessage.ResultCode.GameData).Id, MessageStub.Convert<Packet>(request));

            GameNetwork.isGameMsgEnable = false;
            server.Send(echo);
            Thread.Sleep(300);
            EngineLoop.Step();
            Assert.Empty(game.Got);

            GameNetwork.isGameMsgEnable = true;
            server.Send(echo);
            Assert.True(LoopbackServer.WaitFor(() => game.Got.Count > 0));
            Assert.Equal((GroupId.GROUP_GAME, 301u, 7, -8), Assert.Single(game.Got));
        }
    }
}
