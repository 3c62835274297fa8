/*
 * Holds received bytes as a growable array with separate read and write offsets, and guards Write,
 * Read and ReadComplete with one lock. Write appends data, first compacting or enlarging the array
 * if needed. Read copies out every unread byte, and ReadComplete then moves the read offset past
 * the bytes that were used.
 */
using System;
using System.Net.Sockets;

using DrareVo.Common;

namespace DrareVo.Network {
  public class NmPacketBuffer {
    byte[] buffer;
    int capacity;

    int writeOffset;
    int readOffset;

    int Count { get { return writeOffset - readOffset; } }
    /// <summary>
    /// Space counts the consumed bytes before readOffset as free, even though they are reclaimed
    /// only by Adjust.
    /// </summary>
    int Space { get { return capacity - Count; } }
    readonly object sync = new object();

    public NmPacketBuffer(int capacity) {
      this.capacity = capacity;
      this.buffer = new byte[capacity];
    }

    public void ClearBuffer() {
      buffer.Initialize();

      writeOffset = 0;
      readOffset = 0;
    }

    public void Write(byte[] src, int count) {
      lock (sync) {
        // Capacity 4096 with 4000 unread bytes and count 200: Space is 96, so the new capacity is
        // 8392, and writeOffset still fits because the old end plus count is below it.
        if (Space < count) {
          Resize(capacity * 2 + count);
        }
        else if (capacity - writeOffset < count){
          Adjust();
        }

        Buffer.BlockCopy(src, 0, buffer, writeOffset, count);
        writeOffset += count;
      }
    }

    public bool Read(out byte[] buffer) {
      lock (sync) {
        if (0 < Count) {
          buffer = new byte[Count];
          Buffer.BlockCopy(this.buffer, readOffset, buffer, 0, Count);
          return (true);
        }
        else {
          buffer = null;
          return (false);
        }
      }
    }

    public void ReadComplete(int count) {
      lock (sync) {
        readOffset += count;
      }
    }

    void Adjust() {
      Buffer.BlockCopy(buffer, readOffset, buffer, 0, Count);   // buffer의 시작 위치로 이동한다.

      // Count is taken before readOffset is reset, so it is still the unread length.
      writeOffset = Count;
      readOffset = 0;
    }

    void Resize(int count) {
      capacity = count;
      Array.Resize(ref buffer, capacity);
    }
  }
}
