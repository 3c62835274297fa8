/*
 * Pairs an integer with a text title, and Clone copies both into a new object.
 */
using System;

namespace App.Models
{
    public class LabeledCode : ICloneable, IBinaryPacket
    {
        public LabeledCode()
        {}

        public LabeledCode(LabeledCode other)
        {
            number = other.number;
            // Strings are immutable, so sharing the reference lets neither copy change the other's
            // title.
            title = other.title;
        }

        private int number;
        public int Number
        {
            get { return number; }
            set { number = value; }
        }

        /// <summary>
        /// Starts as empty rather than null, but the setter still accepts null.
        /// </summary>
        private string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public virtual object Clone()
        {
            LabeledCode copy = new LabeledCode(this);

            return copy;
        }
    }
}
