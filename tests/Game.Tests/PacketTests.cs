/*
 * Tests NCSLink and the message handlers against a LoopbackServer. Requests the client sends are
 * read back from the server end and decoded field by field. Frames built with LoopbackServer.Frame
 * are pushed in, whole, split or with an unknown id, to see which callbacks fire. Answers are read
 * on the socket thread, so each test steps the engine, by WaitFor or by a sleep and an
 * EngineLoop.Step, before it checks anything. The constructor fixes the sender USN that Header
 * expects, and Dispose resets the static game-message switch so one test's setting does not carry
 * into the next.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using App.Models;
using COMMUNITY;
using CONNECTION;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using ROOM;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Packets through the handlers and NCSLink; GameModule's reader takes the in-room frame apart again.</summary>
    public class PacketTests : EngineTest
    {
        public class Listener : NmZalderenMono
        {
            public readonly List<object> Got = new List<object>();
            /// <summary>
            /// The lock guards the list against calls from another thread; the last test also
            /// registers this method as the disconnect handler, so any call is counted.
            /// </summary>
            void OnAnswer(object message) { lock (Got) Got.Add(message); }
        }

        public class RecordingGame : GameMain
        {
            public readonly List<(GroupId, uint, int, int)> Got = new List<(GroupId, uint, int, int)>();
            protected override void Start() { }   // no prefabs to load; Awake registers it as GameModule.GameMain
            public override GamePlayer GetPlayer(int index) { return null; }
            public override GamePlayerUI GetPlayerUI(int index) { return null; }
            /// <summary>
            /// Records each in-room message together with the two ints GameNetwork.GetData reads
            /// from its body.
            /// </summary>
            public override void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream)
            {
                int d1 = 0, d2 = 0;
                GameNetwork.GetData(stream, ref d1, ref d2);
                Got.Add((groupID, tagID, d1, d2));
            }
        }

        readonly LoopbackServer server;
        readonly Listener listener;

        public PacketTests()
        {
            _ = ZalderenDispatcher.Instance;   // answers arrive on the socket thread: the dispatcher must exist first
            listener = new GameObject("listener").AddComponent<Listener>();
            // 1234 is the src that Header expects in every frame the client sends.
            ZalbeZa<MyInfo>.Instance.USN = 1234;
            server = new LoopbackServer();
        }

        public override void Dispose()
        {
            server.Dispose();
            GameNetwork.isGameMsgEnable = false;
            base.Dispose();
        }

        /// <summary>Reads the outer frame header, checks length, protocol, src and dst, returns the message id.</summary>
        static uint Header(MemoryStream frame, int dst)
        {
            // The length field equals the frame's whole size. src must be the USN set in the
            // constructor, and dst is the service: 8 for the community handler and 4 for
            // GameNetwork here. The id is the last header field, which leaves the stream at byte
            // 17 where the body starts.
            Assert.Equal(frame.Length, MessageStub.ReadUInt32(frame));
            Assert.Equal((int)ProtocolKind.DIRECT, frame.ReadByte());
            Assert.Equal(1234, MessageStub.ReadInt32(frame));
            Assert.Equal(dst, MessageStub.ReadInt32(frame));
            return MessageStub.ReadUInt32(frame);
        }

        [Fact]
        public void HandlerRequestIsReadBackToTheValuesSent()
        {
            ZalbeZa<MyInfo>.Instance.NickName = "닉네임";
            ZalbeZa<MyInfo>.Instance.ProfileImage = "http://img/1.png";

            // The non-ASCII message and nickname check that strings survive encoding in both
            // directions.
            ZalbeZa<P2pMessageSend>.Instance.Request(new LinkedList<int>(new[] { 5, -6 }), "hello ✓");

            MemoryStream frame = server.ReadFrame();
            Assert.Equal(new SlotPacket(SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_SEND_REQ).Id, Header(frame, 8));
            QueueConfig got = MessageStub.Convert<QueueConfig>(frame);
            // The body decodes as a QueueConfig holding the id list, the message text, the profile
            // image and the nickname, in those fields.
            Assert.Equal(new[] { 5, -6 }, got.ItemIds);
            Assert.Equal("hello ✓", got.QueueOwner);
            Assert.Equal("http://img/1.png", got.QueueGroup);
            Assert.Equal("닉네임", got.QueueName);
            // Nothing is left after the body, so no field was written twice or skipped.
            Assert.Equal(frame.Length, frame.Position);
        }

        [Fact]
        public void GameNetworkSendsOnlyTheSitUntilGameMessagesAreEnabled()
        {
            GameNetwork.isGameMsgEnable = false;
            // While disabled, a GROUP_GAME send returns false, but the sit on GameUser still goes
            // out.
            Assert.False(GameNetwork.Send(GroupId.GROUP_GAME, 301u, 7));
            Assert.True(GameNetwork.Send(GroupId.GameUser, (uint)GameUserMessage.GameSit, (int)MessageCode.MessageCodeMain));

            MemoryStream frame = server.ReadFrame();   // the refused message never went out
            Header(frame, 4);
            Assert.Equal((int)GroupId.GameUser, GameNetwork.GetData(frame));
            // The int between the group and the tag is read past without a check.
            GameNetwork.GetData(frame);
            Assert.Equal((uint)GameUserMessage.GameSit, GameNetwork.GetTagID(frame));
            Assert.Equal((int)MessageCode.MessageCodeMain, GameNetwork.GetData(frame));
        }

        [Fact]
        public void InRoomFrameSentThroughGameDataReachesGameMainOnlyWhileEnabled()
        {
            RecordingGame game = new GameObject("game").AddComponent<RecordingGame>();
            Assert.Same(game, GameModule.GameMain);
            ZalbeZa<GameData>.Instance.ClearAnswerCallback();
            ZalbeZa<GameData>.Instance.AddAnswerCallback(GameModule.Instance, "OnRcvGameMsg");   // as GameModule.InitCallback
            GameNetwork.isGameMsgEnable = true;
            // 7 and -8 travel as the two data ints that RecordingGame reads back.
            Assert.True(GameNetwork.Send(GroupId.GROUP_GAME, 301u, 7, -8));
            MemoryStream request = server.ReadFrame();
            request.Position = 17;   // length, protocol, src, dst, message id
            // The request body, cut from byte 17 on, goes back wrapped as a GameData result from
            // service 4, so the echo carries the same in-room payload.
            byte[] echo = LoopbackServer.Frame(4, new ResultMessage(ResultMessage.ResultCode.GameData, null).Id, MessageStub.Convert<Packet>(request));

            GameNetwork.isGameMsgEnable = false;
            server.Send(echo);
            Thread.Sleep(300);
            EngineLoop.Step();
            Assert.Empty(game.Got);

            GameNetwork.isGameMsgEnable = true;
            server.Send(echo);
            Assert.True(LoopbackServer.WaitFor(() => game.Got.Count > 0));
            // Single shows that the first echo, sent while disabled, was dropped rather than held
            // and delivered once messages were enabled.
            Assert.Equal((GroupId.GROUP_GAME, 301u, 7, -8), Assert.Single(game.Got));
        }

        [Fact]
        public void SplitFrameIsHandledOnceWholeAndFramesAfterItInOrder()
        {
            P2pMessageSend handler = ZalbeZa<P2pMessageSend>.Instance;
            handler.ClearAnswerCallback();
            handler.AddAnswerCallback(listener, "OnAnswer");
            uint answerId = new Command(Command.CommandKind.COMMUNITY_P2P_MESSAGE_SEND_ANS).Id;
            byte[] first = LoopbackServer.Frame(8, answerId, new Index { Position = 0, Keyword = "first", Hits = new LinkedList<int>(new[] { 1, 2 }) });
            byte[] second = LoopbackServer.Frame(8, answerId, new Index { Position = 9, Keyword = "second" });
            // No callback is registered for this id; its frame must be skipped without losing the
            // bytes that follow it.
            byte[] unknown = LoopbackServer.Frame(8, 0xFFFFFFF0u, new Index { Keyword = "dropped" });

            // This sends the unknown frame whole, then only the first 7 bytes of "first", which is
            // less than its 17-byte header, so nothing may be delivered yet.
            server.Send(unknown.Concat(first.Take(7)).ToArray());
            Thread.Sleep(300);
            EngineLoop.Step();
            Assert.Empty(listener.Got);

            // The rest of "first" and all of "second" go in one write; "first" must be put back
            // together and both must come out in order.
            server.Send(first.Skip(7).Concat(second).ToArray());
            Assert.True(LoopbackServer.WaitFor(() => listener.Got.Count >= 2));
            // The extra wait and step give a duplicate or stray answer time to show up, and the
            // exact sequence check below would catch it.
            Thread.Sleep(100);
            EngineLoop.Step();

            Index[] got = listener.Got.Cast<Index>().ToArray();
            Assert.Equal(new[] { "first", "second" }, got.Select(i => i.Keyword));
            Assert.Equal(new[] { 1, 2 }, got[0].Hits);
            Assert.Equal(9, got[1].Position);
        }

        [Fact]
        public void FrameShorterThanItsLengthFieldClosesTheLink()
        {
            NCSLink.Instance.DisconnectHandler(listener, "OnAnswer");
            // This is a length field of 2, less than the 4 bytes of the field itself, followed by
            // one more byte; the link must close and call the handler.
            server.Send(new byte[] { 2, 0, 0, 0, 0 });
            Assert.True(LoopbackServer.WaitFor(() => listener.Got.Count > 0));
            Assert.False(NCSLink.Instance.IsConnected());
        }
    }
}
