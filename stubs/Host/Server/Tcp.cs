// Stands in for the game server's TCP side (the one link that CONNECTION.NCSLink opens). Frames as
// NmZalderenHandler.Request writes them and NmZalderenLink.OnMsg reads them, little-endian:
//   u32 totalLen (incl. itself)  u8 protocol  [i32 src  i32 dst  when DIRECT]  u32 message id  body
// Requests are routed by (dst service, message id) to a handler registered with Tcp.On; a body is read with the
// client's own packet classes (MessageStub.Convert<T>: the packet's Serialize reads). Answers go out DIRECT-framed
// with src = the service that the client's handler registered under (the request's dst; 0 for the connection
// manager) and dst = the user's USN.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using App.Models;

namespace Host.Server
{
    /// <summary>One request from a client: its session, service, message id and the body still to be read.</summary>
    public class Request
    {
        public Session Session;
        public int Service;
        public uint Id;
        public int Src;
        public MemoryStream Body;

        /// <summary>Reads the body as the client's packet class T.</summary>
        public T Read<T>() where T : IBinaryPacket, new() => MessageStub.Convert<T>(Body);

        /// <summary>Answers from this request's service.</summary>
        public void Reply(NetMessage answer) => Session.Send(Service, answer);
    }

    /// <summary>One client connection.</summary>
    public class Session
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object sendLock = new object();
        public Account Account;
        public int Usn;
        public bool InLobby;
        /// <summary>When the link dropped.</summary>
        public DateTime DroppedAt;

        public Session(TcpClient client) { this.client = client; stream = client.GetStream(); }

        public bool Connected => client.Connected;

        /// <summary>Sends a message (its id and peer) as a DIRECT frame from the service.</summary>
        public void Send(int service, NetMessage message)
        {
            using (var s = new MemoryStream())
            {
                s.Write(new byte[4], 0, 4);
                s.WriteByte((byte)ProtocolKind.DIRECT);
                s.Write(BitConverter.GetBytes(service), 0, 4);
                s.Write(BitConverter.GetBytes(Usn), 0, 4);
                MessageMarker.Transfer(s, message);
                byte[] frame = s.ToArray();
                BitConverter.GetBytes((uint)frame.Length).CopyTo(frame, 0);
                lock (sendLock)
                {
                    try { stream.Write(frame, 0, frame.Length); }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
                }
            }
        }

        public void Close() { try { client.Close(); } catch (Exception) { } }

        internal void Run(Tcp tcp)
        {
            var header = new byte[4];
            try
            {
                while (ReadFull(header, 4))
                {
                    int len = BitConverter.ToInt32(header, 0);
                    if (len < 5) break;
                    var frame = new byte[len];
                    Array.Copy(header, frame, 4);
                    if (!ReadFull(frame, len - 4, 4)) break;
                    tcp.Handle(this, frame);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            DroppedAt = DateTime.UtcNow;
            Close();
        }

        bool ReadFull(byte[] buffer, int count, int offset = 0)
        {
            for (int got = 0; got < count;)
            {
                int n = stream.Read(buffer, offset + got, count - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }
    }

    public class Tcp
    {
        /// <summary>Seconds between the keep-alive checks that the server sends (the client answers them).</summary>
        public static int AliveCheckSeconds = 30;

        readonly Dictionary<(int, uint), Action<Request>> handlers = new Dictionary<(int, uint), Action<Request>>();
        readonly List<Session> sessions = new List<Session>();
        readonly HashSet<(int, uint)> reported = new HashSet<(int, uint)>();
        TcpListener listener;
        System.Threading.Timer aliveTimer;

        /// <summary>Registers the handler of a request: service (the request's dst) and the request's kind.</summary>
        public void On(int service, object kind, Action<Request> handler) => handlers[(service, Convert.ToUInt32(kind))] = handler;

        public IReadOnlyList<Session> Sessions { get { lock (sessions) return sessions.ToArray(); } }

        public void Start(string host, int port)
        {
            listener = new TcpListener(IPAddress.Parse(host), port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "stand-in tcp" }.Start();
            aliveTimer = new System.Threading.Timer(_ => SendAliveChecks(), null, AliveCheckSeconds * 1000, AliveCheckSeconds * 1000);
        }

        public void Stop()
        {
            aliveTimer?.Dispose();
            try { listener?.Stop(); } catch (Exception) { }
            foreach (Session s in Sessions) s.Close();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                c.NoDelay = true;
                var session = new Session(c);
                lock (sessions) sessions.Add(session);
                new Thread(() => { session.Run(this); lock (sessions) sessions.Remove(session); }) { IsBackground = true, Name = "stand-in session" }.Start();
            }
        }

        void SendAliveChecks()
        {
            foreach (Session s in Sessions)
                if (s.Account != null) s.Send(0, new KindEntry(KindEntry.KindCode.CONNECTION_ALIVE_CHECK_ANS, new MarkerRecord2()));
        }

        internal void Handle(Session session, byte[] frame)
        {
            var s = new MemoryStream(frame) { Position = 4 };
            int protocol = s.ReadByte();
            var req = new Request { Session = session };
            if (protocol == (int)ProtocolKind.DIRECT)
            {
                req.Src = MessageStub.ReadInt32(s);
                req.Service = MessageStub.ReadInt32(s);
            }
            req.Id = MessageStub.ReadUInt32(s);
            req.Body = s;
            if (session.Usn == 0) session.Usn = req.Src;
            if (GameServer.Verbose) GameServer.Log("request service " + req.Service + " message " + req.Id + " from " + req.Src);
            if (!handlers.TryGetValue((req.Service, req.Id), out Action<Request> handler))
            {
                lock (reported)
                    if (reported.Add((req.Service, req.Id))) GameServer.Log("no handler for service " + req.Service + " message " + req.Id + " (ignored)");
                return;
            }
            try { handler(req); }
            catch (Exception e) { GameServer.Log("handler for service " + req.Service + " message " + req.Id + " failed: " + e); }
        }
    }
}
