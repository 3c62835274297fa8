using System.Collections.Generic;
using System.IO;
using App.Models;
using CONNECTION;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 4: CONNECTION.CreateSession's request is read back by the same classes.</summary>
    public class CreateSessionPendingTests : EngineTest
    {
        [Fact]
        public void CreateSessionRequestIsReadBackToTheValuesSent()
        {
            _ = ZalderenDispatcher.Instance;
            MyInfo me = ZalbeZa<MyInfo>.Instance;
            me.USN = 1234;
            me.AuthKey = "auth-key";
            me.NickName = "닉네임";
            LinkedList<AttributeItem> webCalls = new LinkedList<AttributeItem>();
            webCalls.AddLast(new AttributeItem { Priority = 1, Name = "GetCoolTime", Category = "{}" });

            using (LoopbackServer server = new LoopbackServer())
            {
                ZalbeZa<CreateSession>.Instance.Request(null, webCalls, true);

                MemoryStream frame = server.ReadFrame();
                Assert.Equal(frame.Length, MessageStub.ReadUInt32(frame));
                Assert.Equal((int)ProtocolKind.DIRECT, frame.ReadByte());
                Assert.Equal(1234, MessageStub.ReadInt32(frame));
                Assert.Equal(0, MessageStub.ReadInt32(frame));   // the connection manager
                Assert.Equal(new ModeEntry(ModeEntry.ModeKind.CONNECTION_CREATE_SESSION_REQ).Id, MessageStub.ReadUInt32(frame));
                ComplexEntity got = MessageStub.Convert<ComplexEntity>(frame);
                Assert.Equal(frame.Length, frame.Position);

                Assert.Equal((1234, "auth-key", 1), (got.Id, got.Title, got.Level));
                Assert.Equal(ZalbeZa<ClientInfo>.Instance.Platform, got.Subtitle);
                Assert.Equal((1234, "닉네임"), (got.Style.Kind, got.Style.Email));
                Assert.Equal(System.Convert.ToInt32(MembershipInfo.GameLanguage), got.Rank);
                Assert.Equal((0u, 0u, 0u), (got.Items.Width, got.Items.Height, got.Items.Depth));
                Assert.Equal((0, 0), (got.Layout.Major, got.Layout.Minor));
                AttributeItem call = Assert.Single(got.Attributes);
                Assert.Equal((1, "GetCoolTime", "{}"), (call.Priority, call.Name, call.Category));
            }
        }
    }
}
