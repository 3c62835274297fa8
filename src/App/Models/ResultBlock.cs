/*
 * Holds a Size3D, a message and a numeric code. Clone clones the Size3D, so the copy does not
 * share it.
 */
using System;

namespace App.Models
{
    public class ResultBlock : ICloneable, IBinaryPacket
    {
        public ResultBlock()
        {}

        /// <summary>
        /// Throws NullReferenceException if other.Tags is null, because Clone is called on it.
        /// </summary>
        public ResultBlock(ResultBlock other)
        {
            tags = (Size3D)other.tags.Clone();
            message = other.message;
            code = other.code;
        }

        private Size3D tags = new Size3D();
        public Size3D Tags
        {
            get { return tags; }
            set { tags = value; }
        }

        /// <summary>
        /// Starts empty instead of null.
        /// </summary>
        private string message = string.Empty;
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        private long code;
        public long Code
        {
            get { return code; }
            set { code = value; }
        }

        public virtual object Clone()
        {
            ResultBlock copy = new ResultBlock(this);

            return copy;
        }
    }
}
