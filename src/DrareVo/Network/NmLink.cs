/*
 * Wraps one socket connection with asynchronous receive and batched asynchronous send, both on
 * reusable SocketAsyncEventArgs whose completion goes to ioService.IoComplete with this link as
 * UserToken. Open stores the socket and starts the first receive. Each received chunk is appended
 * to packetBuffer, where a consumer takes it with ReadBuffer and then ReadComplete. Outgoing
 * messages are queued, and sendStatus lets only one send be in flight at a time. A failed send, a
 * failed receive or a zero-byte receive ends in Close, which clears all buffered data and raises
 * HandlerDisconnect.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

using DrareVo.Common;

namespace DrareVo.Network {
  public class NmLink {
    const int constBufferSize = 4096;
    System.Net.Sockets.Socket socket = null;

    /// <summary>
    /// Every receive fills this same fixed array, so its bytes are copied into packetBuffer before
    /// the next receive reuses it.
    /// </summary>
    readonly byte[] receiveBuffer;
    readonly NmPacketBuffer packetBuffer;

    readonly NmIOService ioService;
    readonly NmAtomicStatus sendStatus = new NmAtomicStatus();

    /// <summary>
    /// Messages wait in the queue; FlushMessage moves them, under the queue lock, into the list
    /// that becomes the send's BufferList.
    /// </summary>
    readonly Queue<ArraySegment<byte>> segmentMessageQueue = new Queue<ArraySegment<byte>>();
    readonly List<ArraySegment<byte>> segmentMessageBufferList = new List<ArraySegment<byte>>();

    readonly SocketAsyncEventArgs asyncReceiveArgs = new SocketAsyncEventArgs();
    readonly SocketAsyncEventArgs asyncSendArgs = new SocketAsyncEventArgs();

    public NmLink(NmIOService ioService) {
      this.ioService = ioService;

      this.receiveBuffer = new byte[constBufferSize];
      this.packetBuffer = new NmPacketBuffer(constBufferSize);
      this.asyncReceiveArgs.Completed += ioService.IoComplete;
      this.asyncReceiveArgs.UserToken = this;
      this.asyncSendArgs.Completed += ioService.IoComplete;
      this.asyncSendArgs.UserToken = this;
    }

    /// <summary>
    /// If a send is already in flight, FlushMessage returns at once and this message goes out in
    /// the next batch, after SendComplete.
    /// </summary>
    public void SendAsync(byte[] message) {
      lock (segmentMessageQueue) {
        segmentMessageQueue.Enqueue(new ArraySegment<byte>(message, 0, message.Length));
      }

      FlushMessage();
    }

    /// <summary>
    /// Copies all unread bytes without consuming them; the caller must pass the number it used to
    /// ReadComplete, or the same bytes come back next time.
    /// </summary>
    public bool ReadBuffer(out byte[] buffer) {
      return (packetBuffer.Read(out buffer));
    }

    public void ReadComplete(int count) {
      packetBuffer.ReadComplete(count);
    }

    public void Open(System.Net.Sockets.Socket socket) {
      this.socket = socket;

      asyncReceiveArgs.SetBuffer(receiveBuffer, 0, constBufferSize);
      ReceiveAsync(asyncReceiveArgs);
    }

    public bool IsConnected() {
      bool connected = false;
      try {
        connected = (socket != null && socket.Connected);
      }
      finally { }

      return (connected);
    }

    public void Disconnect() {
      Close();
    }

    public void ReceiveComplete(SocketAsyncEventArgs args) {
      // Zero bytes transferred means the peer closed the connection, so it is handled like an
      // error.
      if (args.BytesTransferred > 0 && args.SocketError == SocketError.Success) {
        packetBuffer.Write(receiveBuffer, args.BytesTransferred);
        // The data is copied before the next receive starts; a synchronous completion re-enters
        // ReceiveComplete before the handler below runs.
        ReceiveAsync(args);

        if (ioService.HandlerReceive != null) {
          ioService.HandlerReceive(this, args.BytesTransferred);
        }
      }
      else {
        Close();
      }
    }

    public void SendComplete(SocketAsyncEventArgs args) {
      if (args.SocketError == SocketError.Success) {
        // The flag is cleared before flushing so that the flush can claim it again and send
        // whatever was queued during this send.
        sendStatus.Off();

        FlushMessage();
      }
      else {
        Close();
      }
    }

    /// <summary>
    /// Receive data. 데이터를 수신한다.
    /// </summary>
    /// <param name="readEventArgs">수신 인자. Receive argument.</param>
    void ReceiveAsync(SocketAsyncEventArgs readEventArgs) {
      // Starts as true so that with no socket nothing runs and no completion is faked.
      bool willRaiseEvent = true;
      if (socket != null) {
        willRaiseEvent = socket.ReceiveAsync(readEventArgs);    // Receive data.
      }

      // Completed is not raised for a synchronous completion, so it is handled here directly.
      if (willRaiseEvent == false) {
        ReceiveComplete(readEventArgs);        // Handler receive data.
      }
    }

    void Close() {
      if (socket != null && socket.Connected) {
        try {
          socket.Shutdown(SocketShutdown.Both);
          socket.Disconnect(false);
          socket.Close();
        }
        catch (Exception) { }

        socket = null;
      }

      receiveBuffer.Initialize();

      packetBuffer.ClearBuffer();

      segmentMessageBufferList.Clear();
      segmentMessageQueue.Clear();

      // This is raised even when the socket was already null.
      if (ioService.HandlerDisconnect != null) {
        ioService.HandlerDisconnect(this);
      }
    }

    void FlushMessage() {
      // When CasOn returns false, another call holds the send, and this one returns.
      if (sendStatus.CasOn() == false) {
        return;
      }

      lock (segmentMessageQueue) {
        if (segmentMessageQueue.Count <= 0) {
          sendStatus.Off();
          return;
        }

        // All queued messages are drained into one list and sent as a single BufferList.
        segmentMessageBufferList.Clear();
        while (segmentMessageQueue.Count > 0) {
          segmentMessageBufferList.Add(segmentMessageQueue.Dequeue());
        }
      }

      if (socket == null) {
        sendStatus.Off();
        return;
      }

      asyncSendArgs.BufferList = segmentMessageBufferList;
      bool willRaiseEvent = socket.SendAsync(asyncSendArgs);
      if (willRaiseEvent == false) {
        SendComplete(asyncSendArgs);
      }
    }
  }
}
