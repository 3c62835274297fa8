/*
 * Gives the packet tests the server end of a real loopback TCP connection to NCSLink. The
 * constructor connects the client and accepts it. ReadFrame pulls back whole frames the client
 * wrote, and Send pushes bytes the other way. Frame builds incoming frames in the layout the
 * client itself sends, and WaitFor steps the engine until work queued from the socket thread has
 * run. NCSLink.Instance is shared, so Dispose must run after every test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using App.Models;
using CONNECTION;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The server end of a loopback TCP link that NCSLink connects to, for the packet tests.</summary>
    public sealed class LoopbackServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, which is read back after Start.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        TcpClient client;
        NetworkStream stream;

        public LoopbackServer()
        {
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Connect must have succeeded before AcceptTcpClient, which blocks until a connection
            // is pending; after a successful Connect it returns with the queued one.
            Assert.True(NCSLink.Instance.Connect("127.0.0.1", port, 2000, null));
            client = listener.AcceptTcpClient();
            client.NoDelay = true;
            stream = client.GetStream();
            // If no frame comes, a read fails after 5 s instead of hanging the test.
            stream.ReadTimeout = 5000;
        }

        /// <summary>The next whole frame the client sent, from its length field.</summary>
        public MemoryStream ReadFrame()
        {
            byte[] head = new byte[4];
            stream.ReadExactly(head, 0, 4);
            // The length field counts the whole frame, itself included, in the machine's byte
            // order; a value below 4 throws here instead of returning a frame.
            byte[] frame = new byte[BitConverter.ToInt32(head, 0)];
            head.CopyTo(frame, 0);
            stream.ReadExactly(frame, 4, frame.Length - 4);
            return new MemoryStream(frame);
        }

        public void Send(byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>A DIRECT frame from service src: length, protocol, src, dst 0, message id, body.</summary>
        public static byte[] Frame(int src, uint id, IBinaryPacket body)
        {
            using (MemoryStream s = new MemoryStream())
            {
                // This is a zero placeholder for the length, overwritten once the size is known;
                // the header is 4+1+4+4+4 = 17 bytes, so an empty body gives a length of 17.
                MessageMarker.Write(s, 0, MessageStub.GetBytes);
                s.WriteByte((byte)ProtocolKind.DIRECT);
                MessageMarker.Write(s, src, MessageStub.GetBytes);
                MessageMarker.Write(s, 0, MessageStub.GetBytes);
                MessageMarker.Write(s, id, MessageStub.GetBytes);
                if (body != null) body.Deserialize(s);
                s.Position = 0;
                // Rewinding overwrites the placeholder; with a 10-byte body this writes 27.
                MessageMarker.Write(s, (int)s.Length, MessageStub.GetBytes);
                return s.ToArray();
            }
        }

        /// <summary>Steps the engine in real time until done() or 5 s.</summary>
        public static bool WaitFor(Func<bool> done, int ms = 5000)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // done() is checked before any step, so a condition that is already true returns at
            // once; otherwise each pass sleeps 10 ms and then steps the engine.
            while (!done())
            {
                if (clock.ElapsedMilliseconds > ms) return false;
                Thread.Sleep(10);
                EngineLoop.Step();
            }
            return true;
        }

        public void Dispose()
        {
            // The handler is cleared first, so the disconnect made here does not call one that a
            // test registered.
            NCSLink.Instance.ClearDisconnectHandler();
            NCSLink.Instance.DisConnect();
            client?.Close();
            listener.Stop();
        }
    }
}
