/*
 * Endpoint2 holds a long Size and three strings, Host, Path and Query, that start empty, and Clone
 * copies all four through the copy constructor.
 */
using System;

namespace App.Models
{
    public class Endpoint2: ICloneable, IBinaryPacket
    {
        private long _Size;
        public long Size
        {
            get { return _Size; }
            set { _Size = value; }
        }
        private string _Host = string.Empty;
        public string Host
        {
            get { return _Host; }
            set { _Host = value; }
        }
        private string _Path = string.Empty;
        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }
        private string _Query = string.Empty;
        public string Query
        {
            get { return _Query; }
            set { _Query = value; }
        }
        public Endpoint2() { }
        /// <summary>
        /// A plain field copy is complete here because every field is a value type or an immutable
        /// string, so the source and the clone cannot affect each other afterwards.
        /// </summary>
        public Endpoint2(Endpoint2 src)
        {
            _Size = src._Size;
            _Host = src._Host;
            _Path = src._Path;
            _Query = src._Query;
        }
        public virtual object Clone()
        {
            Endpoint2 clone = new Endpoint2(this);
            return clone;
        }

    }
}
