/*
 * KeyValue holds an int Ordinal with Key and Value strings that start empty, and Layout3 keeps a
 * list of them.
 */
using System;

namespace App.Models
{
    public class KeyValue: ICloneable, IBinaryPacket
    {
        private int _Ordinal;
        public int Ordinal
        {
            get { return _Ordinal; }
            set { _Ordinal = value; }
        }
        private string _Key = string.Empty;
        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        private string _Value = string.Empty;
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        public KeyValue() { }
        /// <summary>
        /// All three fields are copied, and the copy is independent because the strings are
        /// immutable; a null src throws NullReferenceException.
        /// </summary>
        public KeyValue(KeyValue src)
        {
            _Ordinal = src._Ordinal;
            _Key = src._Key;
            _Value = src._Value;
        }
        public virtual object Clone()
        {
            KeyValue clone = new KeyValue(this);
            return clone;
        }

    }
}
