/*
 * Per-subclass singleton that owns one server NmLink and a static NmIOService. Connect opens the
 * link and Send ships a stream's bytes over it. Received bytes arrive in OnReceive, which cuts
 * length-prefixed frames from the link's buffer and passes each to OnMsg; OnMsg reads the frame
 * header and dispatches the rest to the handler registered under the frame's source id and payload
 * tag. Frames with no matching registration are dropped.
 */
using System;
using System.Net.Sockets;
using System.IO;

using App.Models;

namespace DrareVo.Network {
    public abstract class NmZalderenLink<TZalderenLink> : Common.ZalbeZa<TZalderenLink> {
        #region field
        /// <summary>
        /// Static per closed generic type and replaced by every constructor, so all instances of
        /// one link type share the service whose receive and disconnect callbacks point at the most
        /// recently constructed instance.
        /// </summary>
        private static NmIOService ioService;

        private NmLink serverLink                                                                       = null;
        /// <summary>
        /// Two-level lookup from source ServiceId to payload tag to answer handler.
        /// </summary>
        private System.Collections.Generic.Dictionary<ServiceId, System.Collections.Generic.Dictionary<uint, Action<MemoryStream>>> dicHandlerPayloadAnswer
                                                                                                        = new System.Collections.Generic.Dictionary<ServiceId, System.Collections.Generic.Dictionary<uint, Action<MemoryStream>>>();
        #endregion field

        #region constructor
        public NmZalderenLink() {
            ioService = new NmIOService();
            ioService.HandlerReceive = OnReceive;
            ioService.HandlerDisconnect = OnDisconnect;
        }
        #endregion constructor

        #region property
        public string Message { get { return ioService.Message; } }
        public int NativeErrorCode { get { return ioService.NativeErrorCode; } }
        public SocketError LastSocketError { get { return ioService.LastSocketError; } }
        #endregion property

        #region destructor
        ~NmZalderenLink() {
            DisConnect();
        }
        #endregion destructor


        #region method
        #region connection
        /// <summary>
        /// An existing live link is disconnected first; serverLink is then overwritten by the out
        /// result, which is null when the connection fails. timeout is in milliseconds.
        /// </summary>
        public bool Connect(string host, int port, int timeout, int[] policy_ports) {
            if (this.serverLink != null && serverLink.IsConnected()) {
                DisConnect();
            }

            return ioService.Connect(host, port, out serverLink, timeout, policy_ports);
        }

        private void OnMessage(byte[] data) {
            // There is only one data per message, so convert it to MemoryStream
            using (MemoryStream stream = new MemoryStream(data)) {
                OnMsg(null, stream);
            }
        }
        private void OnClose(uint code, string reason) {
            OnDisconnect(null);
        }

        public bool IsConnected() {
            if (this.serverLink != null && this.serverLink.IsConnected()) { return true; }
            return false;
        }

        public void DisConnect() {
            if (this.serverLink == null) { return; }

            this.serverLink.Disconnect();
            this.serverLink = null;
        }
        #endregion connection


        #region communication
        /// <summary>   ZALDEREN 메시지 전송. 연결되어 있을 때만 스트림 전체를 전송한다.</summary>
        ///
        /// <param name="stream">   The stream. </param>
        public virtual void Send(MemoryStream stream) {
            // Sends are dropped silently while disconnected; ToArray copies the whole stream from
            // the start regardless of its Position.
            if (this.serverLink == null || !serverLink.IsConnected()) { return; }

            ioService.Send(serverLink, stream.ToArray());
        }

        /// <summary>
        /// Creates the inner map for a new service id; a second registration for the same id and
        /// tag replaces the first handler.
        /// </summary>
        public void RegisterAnswerHandler(ServiceId serverNumber, uint answerTagId, Action<MemoryStream> handlerAnswer) {
            System.Collections.Generic.Dictionary<uint, Action<MemoryStream>> dicHandlerAnswer = null;

            if (!this.dicHandlerPayloadAnswer.TryGetValue(serverNumber, out dicHandlerAnswer)) {
                this.dicHandlerPayloadAnswer[serverNumber] = new System.Collections.Generic.Dictionary<uint, Action<MemoryStream>>();
            }

            this.dicHandlerPayloadAnswer[serverNumber][answerTagId] = handlerAnswer;
        }
        #endregion communication


        #region delegate callback
        protected virtual void OnConnect(NmLink link, object user_token) {
            this.serverLink = link;
        }
        protected virtual void OnDisconnect(NmLink link) { }

        /// <summary>
        /// Drains every complete frame currently buffered. Each frame begins with a 4-byte length
        /// that counts itself, so a value under 4 cannot be valid and closes the link, while a
        /// frame not yet fully received stops the loop until more data arrives. For example, 14
        /// buffered bytes starting with length 9 yield one 9-byte frame, ReadComplete(9) consumes
        /// it, and the next pass looks at the remaining 5. OnMsg runs while the link is locked.
        /// </summary>
        private void OnReceive(NmLink link, int bytesTransferred) {
            byte[] buffer = null;

            while (true) {
                lock (link) {
                    if (!link.ReadBuffer(out buffer)) { break; }

                    if (buffer.Length < 4) {
                        break;
                    }
                    int len = BitConverter.ToInt32(buffer, 0);
                    // The frame length includes its own 4-byte length field.
                    if (len < 4) {
                        link.Disconnect();
                        break;
                    }
                    if (buffer.Length < len) { break; }

                    // If at least one stream is continuous, data is copied and ReadComplete is processed.
                    byte[] copyed = new byte[len];
                    Buffer.BlockCopy(buffer, 0, copyed, 0, len);
                    link.ReadComplete(len);

                    using (MemoryStream stream = new MemoryStream(copyed)) {
                        OnMsg(link, stream);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the length, protocol byte and DIRECT ids written by NmZalderenHandler.Request: the
        /// 4-byte length (read here as ploconHeader), a 1-byte protocol command, for DIRECT a
        /// 4-byte source id and a 4-byte destination id, then a 4-byte payload tag. Non-DIRECT
        /// frames leave srcId at 0, so they are looked up under ServiceId 0.
        /// </summary>
        private void OnMsg(NmLink link, MemoryStream stream) {
            // 플로컨 헤더
            uint ploconHeader                   = 0;
            byte protocolCmd                    = 0;

            // 패킷 헤더            
            int srcId                           = 0;
            int dstId                           = 0;

            // 페이로드 헤더
            uint payloadHeader                  = 0;


            // 파싱
            MessageMarker.Transfer(stream, ref ploconHeader, MessageStub.ReadUInt32);

            byte[] cmd                          = new byte[1];
            int readCnt                         = stream.Read(cmd, 0, 1);
            protocolCmd                         = cmd[0];

            if (protocolCmd == (byte)ProtocolKind.DIRECT) {
                MessageMarker.Transfer(stream, ref srcId, MessageStub.ReadInt32);
                MessageMarker.Transfer(stream, ref dstId, MessageStub.ReadInt32);
            }

            // payload
            MessageMarker.Transfer(stream, ref payloadHeader, MessageStub.ReadUInt32);


            System.Collections.Generic.Dictionary<uint, Action<MemoryStream>> dicHandlerAnswer = null;

            if (this.dicHandlerPayloadAnswer.TryGetValue((ServiceId)srcId, out dicHandlerAnswer)) {
                Action<MemoryStream> handlerAnswer = null;

                if (dicHandlerAnswer.TryGetValue(payloadHeader, out handlerAnswer)) {
                    // Steps back over the payload tag so the handler deserializes from the tag
                    // onward.
                    stream.Position = stream.Position - 4;
                    handlerAnswer(stream);
                }
            }
        }
        #endregion delegate callback
        #endregion method
    }
}
