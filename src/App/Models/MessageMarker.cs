/*
 * Implements the binary wire format for network messages and their packets. MessageStub supplies
 * small converters that callers pass as method groups to MessageMarker's Write, Read and Transfer
 * helpers, along with a strict reader that fails on short input. A message goes out as its id
 * followed by its peer's bytes. Packets that do not code their own layout go through a reflection
 * walker, which caches each type's property list and recurses into strings, nested packets, lists
 * and dictionaries. Reading must mirror writing exactly, so changing a property's order, type or
 * presence changes the format on both sides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace App.Models
{
    /// <summary>
    /// Marks a property that only renames another one: the packet walker skips it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotOnWireAttribute : System.Attribute { }

    /// <summary>
    /// Byte conversions that MessageMarker's callers pass as method groups. Little-endian.
    /// </summary>
    public static class MessageStub
    {
        public static byte[] GetBytes(int v) { return BitConverter.GetBytes(v); }
        public static byte[] GetBytes(uint v) { return BitConverter.GetBytes(v); }
        public static byte[] Convert(int v) { return BitConverter.GetBytes(v); }
        public static byte[] Convert(long v) { return BitConverter.GetBytes(v); }
        public static byte[] idb(int v) { return BitConverter.GetBytes(v); }

        /// <summary>The packet's bytes, as its Deserialize writes them.</summary>
        public static byte[] Convert(IBinaryPacket p)
        {
            // Writes through p.Deserialize, which is the writing direction in this format, and
            // returns the stream's whole content.
            using (MemoryStream s = new MemoryStream()) { p.Deserialize(s); return s.ToArray(); }
        }

        public static T Convert<T>(MemoryStream s) where T : IBinaryPacket, new()
        {
            // A fresh packet is created and then filled by Serialize, the reading direction, which
            // moves the stream position past what it read.
            T p = new T();
            p.Serialize(s);
            return p;
        }

        public static int ReadInt32(MemoryStream s) { return BitConverter.ToInt32(Take(s, 4), 0); }
        public static uint ReadUInt32(MemoryStream s) { return BitConverter.ToUInt32(Take(s, 4), 0); }
        public static long ReadInt64(MemoryStream s) { return BitConverter.ToInt64(Take(s, 8), 0); }
        public static int pqt(MemoryStream s) { return ReadInt32(s); }

        internal static byte[] Take(MemoryStream s, int n)
        {
            byte[] b = new byte[n];
            // MemoryStream.Read returns fewer bytes only at the end of the data, so a short count
            // means a truncated message; throwing here keeps callers from using a partly zeroed
            // buffer.
            if (s.Read(b, 0, n) != n) throw new EndOfStreamException();
            return b;
        }
    }

    /// <summary>
    /// Writes and reads the wire form. A packet's Deserialize writes it and Serialize reads it.
    /// Packets without their own methods go through the walker: public get/set properties in
    /// declaration order, base class first; a list is an int count then the items, a string an
    /// int byte count then UTF-8, bool one byte; null strings and lists go out empty.
    /// </summary>
    public static class MessageMarker
    {
        public static void Write<T>(MemoryStream s, T v, Func<T, byte[]> conv) { byte[] b = conv(v); s.Write(b, 0, b.Length); }
        public static void Read<T>(MemoryStream s, ref T v, Func<MemoryStream, T> read) { v = read(s); }
        /// <summary>
        /// The Transfer overloads pick the direction by their signature: a value with a byte
        /// converter writes, and a ref target with a stream reader reads.
        /// </summary>
        public static void Transfer<T>(MemoryStream s, T v, Func<T, byte[]> conv) { Write(s, v, conv); }
        public static void Transfer<T>(MemoryStream s, ref T v, Func<MemoryStream, T> read) { v = read(s); }
        public static void Transfer<T>(MemoryStream s, List<T> v, Func<T, byte[]> conv) { idd(s, v, conv); }
        public static void Transfer<T>(MemoryStream s, ref List<T> v, Func<MemoryStream, T> read) { idd(s, ref v, read); }

        public static void idd<T>(MemoryStream s, List<T> v, Func<T, byte[]> conv)
        {
            // A null list is written as count 0 and reads back as an empty, non-null list.
            Write(s, v == null ? 0 : v.Count, MessageStub.GetBytes);
            if (v != null) foreach (T x in v) Write(s, x, conv);
        }

        public static void idd<T>(MemoryStream s, ref List<T> v, Func<MemoryStream, T> read)
        {
            int n = MessageStub.ReadInt32(s);
            // The target is always replaced, never appended to, so any items it held before are
            // dropped.
            v = new List<T>();
            for (int i = 0; i < n; i++) v.Add(read(s));
        }

        /// <summary>Writes the message: its u32 id, then its peer.</summary>
        public static void Transfer(MemoryStream s, NetMessage msg)
        {
            Write(s, msg.Id, MessageStub.GetBytes);
            // With no peer, only the four id bytes are written.
            if (msg.Peer != null) msg.Peer.Deserialize(s);
        }

        /// <summary>Reads the u32 id, then the peer that belongs to the message.</summary>
        public static bool Deserialize(NetMessage msg, MemoryStream s)
        {
            // The id is read only to move past it, so msg.Deserialize starts at the peer's bytes.
            MessageStub.ReadUInt32(s);
            return msg.Deserialize(s);
        }

        #region walker
        private static readonly Dictionary<Type, PropertyInfo[]> props = new Dictionary<Type, PropertyInfo[]>();

        private static PropertyInfo[] Props(Type t)
        {
            // The lock guards the shared cache for callers on different threads.
            lock (props)
            {
                PropertyInfo[] r;
                if (props.TryGetValue(t, out r)) return r;
                List<Type> chain = new List<Type>();
                // Walks from the packet type up through the base classes defined in this assembly,
                // inserting each one at the front so base-class properties come first; a framework
                // base such as List<T> ends the walk.
                for (Type b = t; b != null && b.Assembly == typeof(MessageMarker).Assembly; b = b.BaseType) chain.Insert(0, b);
                // Keeps public instance properties that have a getter, a public setter and no
                // index parameters, leaving out those marked NotOnWire; MetadataToken gives
                // declaration order within each class.
                r = chain.SelectMany(b => b.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null
                                    && !p.IsDefined(typeof(NotOnWireAttribute), true))
                        .OrderBy(p => p.MetadataToken)).ToArray();
                props[t] = r;
                return r;
            }
        }

        /// <summary>Writes a packet that has no own Deserialize.</summary>
        public static void WritePacket(IBinaryPacket p, MemoryStream s)
        {
            // A packet that is itself a collection writes its items first and then its properties,
            // and ReadPacket reads them in that same order.
            if (p is IEnumerable) WriteItems((IEnumerable)p, p.GetType(), s);
            foreach (PropertyInfo pi in Props(p.GetType())) WriteValue(pi.PropertyType, pi.GetValue(p), s);
        }

        /// <summary>Reads a packet that has no own Serialize, into the packet itself.</summary>
        public static void ReadPacket(IBinaryPacket p, MemoryStream s)
        {
            if (p is IEnumerable) ReadItems(p, p.GetType(), s);
            foreach (PropertyInfo pi in Props(p.GetType())) pi.SetValue(p, ReadValue(pi.PropertyType, s));
        }

        /// <summary>
        /// Dispatches on the declared property type, not on the runtime value. A null nested packet
        /// is replaced by a new instance before writing, so the reader, which always reads one,
        /// stays in step. Any type not matched here ends in NotSupportedException.
        /// </summary>
        private static void WriteValue(Type t, object v, MemoryStream s)
        {
            // Enums are written as their underlying integer type, so an int-based enum takes 4
            // bytes.
            if (t.IsEnum) t = Enum.GetUnderlyingType(t);
            if (t == typeof(int)) Write(s, System.Convert.ToInt32(v), BitConverter.GetBytes);
            else if (t == typeof(uint)) Write(s, System.Convert.ToUInt32(v), BitConverter.GetBytes);
            else if (t == typeof(long)) Write(s, System.Convert.ToInt64(v), BitConverter.GetBytes);
            else if (t == typeof(ulong)) Write(s, System.Convert.ToUInt64(v), BitConverter.GetBytes);
            else if (t == typeof(short)) Write(s, System.Convert.ToInt16(v), BitConverter.GetBytes);
            else if (t == typeof(ushort)) Write(s, System.Convert.ToUInt16(v), BitConverter.GetBytes);
            else if (t == typeof(float)) Write(s, (float)v, BitConverter.GetBytes);
            else if (t == typeof(double)) Write(s, (double)v, BitConverter.GetBytes);
            else if (t == typeof(bool) || t == typeof(byte) || t == typeof(sbyte)) s.WriteByte(System.Convert.ToByte(v));
            else if (t == typeof(string) || t == typeof(byte[]))
            {
                // A null value becomes zero length. A string is encoded as UTF-8, and its byte
                // count, not its character count, is written first, so "é" goes out as length 2
                // followed by two bytes.
                byte[] b = v == null ? new byte[0] : v as byte[] ?? Encoding.UTF8.GetBytes((string)v);
                Write(s, b.Length, BitConverter.GetBytes);
                s.Write(b, 0, b.Length);
            }
            else if (typeof(IBinaryPacket).IsAssignableFrom(t)) ((IBinaryPacket)(v ?? Activator.CreateInstance(t))).Deserialize(s);
            else if (typeof(IEnumerable).IsAssignableFrom(t)) WriteItems((IEnumerable)v, t, s);
            else throw new NotSupportedException(t.FullName);
        }

        private static void WriteItems(IEnumerable items, Type t, MemoryStream s)
        {
            Type[] et = ItemTypes(t);
            IDictionary d = items as IDictionary;
            // A null collection writes count 0 and no items. A dictionary writes each entry as its
            // key and then its value, using the dictionary's declared key and value types.
            List<object> list = items == null ? new List<object>() : items.Cast<object>().ToList();
            Write(s, list.Count, BitConverter.GetBytes);
            if (d != null) foreach (DictionaryEntry e in d) { WriteValue(et[0], e.Key, s); WriteValue(et[1], e.Value, s); }
            else foreach (object x in list) WriteValue(et[0], x, s);
        }

        private static object ReadValue(Type t, MemoryStream s)
        {
            // Primitives are read by their underlying type and turned back into the enum at the
            // end.
            Type u = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
            object v;
            if (u == typeof(int)) v = MessageStub.ReadInt32(s);
            else if (u == typeof(uint)) v = MessageStub.ReadUInt32(s);
            else if (u == typeof(long)) v = MessageStub.ReadInt64(s);
            else if (u == typeof(ulong)) v = BitConverter.ToUInt64(MessageStub.Take(s, 8), 0);
            else if (u == typeof(short)) v = BitConverter.ToInt16(MessageStub.Take(s, 2), 0);
            else if (u == typeof(ushort)) v = BitConverter.ToUInt16(MessageStub.Take(s, 2), 0);
            else if (u == typeof(float)) v = BitConverter.ToSingle(MessageStub.Take(s, 4), 0);
            else if (u == typeof(double)) v = BitConverter.ToDouble(MessageStub.Take(s, 8), 0);
            else if (u == typeof(bool)) v = MessageStub.Take(s, 1)[0] != 0;
            else if (u == typeof(byte)) v = MessageStub.Take(s, 1)[0];
            else if (u == typeof(sbyte)) v = (sbyte)MessageStub.Take(s, 1)[0];
            else if (u == typeof(string)) return Encoding.UTF8.GetString(MessageStub.Take(s, MessageStub.ReadInt32(s)));
            else if (u == typeof(byte[])) return MessageStub.Take(s, MessageStub.ReadInt32(s));
            else if (typeof(IBinaryPacket).IsAssignableFrom(t)) { IBinaryPacket p = (IBinaryPacket)Activator.CreateInstance(t); p.Serialize(s); return p; }
            else if (typeof(IEnumerable).IsAssignableFrom(t)) { object c = Activator.CreateInstance(t); ReadItems(c, t, s); return c; }
            else throw new NotSupportedException(t.FullName);
            return t.IsEnum ? Enum.ToObject(t, v) : v;
        }

        private static void ReadItems(object c, Type t, MemoryStream s)
        {
            Type[] et = ItemTypes(t);
            int n = MessageStub.ReadInt32(s);
            // A dictionary is cleared and then filled through its indexer, so a key repeated in
            // the stream keeps the last value read.
            if (c is IDictionary) { IDictionary d = (IDictionary)c; d.Clear(); for (int i = 0; i < n; i++) { object k = ReadValue(et[0], s); d[k] = ReadValue(et[1], s); } return; }
            // Other collections are driven through ICollection<T> by reflection, with T taken from
            // ItemTypes; Clear first drops any items the constructor added.
            Type ct = typeof(ICollection<>).MakeGenericType(et[0]);
            ct.GetMethod("Clear").Invoke(c, null);
            MethodInfo add = ct.GetMethod("Add");
            for (int i = 0; i < n; i++) add.Invoke(c, new object[] { ReadValue(et[0], s) });
        }

        /// <summary>The item type of a collection, or the key and value types of a dictionary.</summary>
        private static Type[] ItemTypes(Type t)
        {
            if (t.IsArray) return new[] { t.GetElementType() };
            // Walks the base classes so that a class derived from Dictionary<K,V> still yields its
            // key and value types.
            for (Type b = t; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return b.GetGenericArguments();
            // First throws InvalidOperationException when the type implements no ICollection<T>.
            return new[] { t.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>)).GetGenericArguments()[0] };
        }
        #endregion walker
    }

    /// <summary>
    /// Lets class-typed call sites reach IBinaryPacket's default bodies. Classes with their own
    /// methods keep them (a class method wins over an extension).
    /// </summary>
    public static class BinaryPacketExtensions
    {
        /// <summary>
        /// Inside, p is typed as the interface, so the call binds to the interface member and not
        /// back to this extension.
        /// </summary>
        public static void Serialize(this IBinaryPacket p, MemoryStream ms) { p.Serialize(ms); }
        public static void Deserialize(this IBinaryPacket p, MemoryStream ms) { p.Deserialize(ms); }
    }
}
