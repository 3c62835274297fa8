/*
 * Opens TCP connections with a timeout, hands each connected socket to a new NmLink, and then
 * forwards sends and disconnects to that link. Completed asynchronous socket operations come back
 * through IoComplete, which routes them to the NmLink stored in the event's UserToken. A
 * SocketException from the host lookup is recorded in NativeErrorCode and Message for the caller
 * to read.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;

namespace DrareVo.Network {
	public sealed class NmIOService {
		public Action<NmLink, int> HandlerReceive = null;
        public Action<NmLink> HandlerDisconnect = null;

        #region property
        #region connection info property
        [DefaultValue(SocketError.Success)]
        public SocketError LastSocketError { get; set; }
        [DefaultValue(0)]
        public int NativeErrorCode { get; set; }
        [DefaultValue("")]
        public string Message { get; set; }
		#endregion connection info property
		#endregion property


        /// <summary>
        /// Resolves the host and uses only its first address; returns true with a link opened on
        /// the socket only when the socket ended up connected, otherwise connectedLink is null.
        /// </summary>
        public bool Connect(string host, int port, out NmLink connectedLink, int timeout, int[] policy_ports) {
            Socket connectedSocket = null;

            try {
                // 도메인 네임으로 IP 조회
                IPAddress ip = Dns.GetHostAddresses(host)[0];

				// #1. Connect
				connectedSocket = this.SocketConnect(ip, port, timeout);
			}
            catch (SocketException ex) {
				NativeErrorCode = ex.NativeErrorCode;
                Message = ex.Message;
            }
            catch (Exception ex) {
            }

			// 연결된 정보로 link 생성
            if (connectedSocket != null && connectedSocket.Connected) {
                connectedLink = new NmLink(this);
                connectedLink.Open(connectedSocket); 
            }
            else {
                connectedLink = null;
            }

			return (connectedSocket != null && connectedSocket.Connected);
        }

		public void Disconnect(NmLink link) {
			link.Disconnect();
		}

        public void Send(NmLink link, byte[] message) {
            link.SendAsync(message);
        }

		/// <summary>
		/// Operations other than Receive and Send are ignored; UserToken must hold the NmLink that
		/// started the operation.
		/// </summary>
		internal void IoComplete(object sender, SocketAsyncEventArgs args) {
			switch (args.LastOperation) {
				case SocketAsyncOperation.Receive:
                    NmLink link4Rcv = (NmLink)args.UserToken;
					link4Rcv.ReceiveComplete(args);
					break;
				case SocketAsyncOperation.Send:
                    NmLink link4Snd = (NmLink)args.UserToken;
					link4Snd.SendComplete(args);
					break;
			}
		}

        /// <summary>
        /// Waits up to msec milliseconds for BeginConnect. Timeouts and other failures are caught
        /// here and the socket is closed, so the caller learns of them only through the returned
        /// socket not being connected.
        /// </summary>
        private Socket SocketConnect(IPAddress addr, int port, int msec) {
            Socket sock = null;
            IAsyncResult asyncResult = null;
            bool? connected = null;

            try {
                sock = new Socket(addr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                sock.NoDelay = true;

                asyncResult = sock.BeginConnect(addr, port, null, null);
                connected = asyncResult.AsyncWaitHandle.WaitOne(msec, true);

                if (!(bool)connected) {
                    throw new SocketException((int)SocketError.TimedOut);
                }
            }
            catch (Exception ex) {
            }
            finally {
                try {
                    if (asyncResult != null) {
                        // EndConnect is called only after the wait succeeded; otherwise Close
                        // abandons the pending attempt.
                        if (connected != null && (bool)connected) {
                            sock.EndConnect(asyncResult);
                        }
                        else {
                            sock.Close();
                        }
                    }
                }
                catch { } //last chance
            }

            return sock;
        }
	}
}
