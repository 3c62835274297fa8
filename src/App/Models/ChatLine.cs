/*
 * Carries one chat line: a channel number, its text and a muted flag, as get/set properties. Clone
 * goes through the copy constructor, which copies all three fields; the shared text string is
 * harmless because .NET strings are immutable.
 */
namespace App.Models{
    #region type: ChatLine
    public class ChatLine: System.ICloneable, IBinaryPacket
    {
        public ChatLine()
        {}

        public ChatLine(ChatLine other)
        {
            channel = other.channel;
            text = other.text;
            isMuted = other.isMuted;
        }

        /// <summary>
        /// Starts as an empty string rather than null, so a new line has readable Text until a
        /// caller assigns something else.
        /// </summary>
        private string text = string.Empty;

        private int channel;

        private bool isMuted;

        public int Channel
        {
            get
            {
                return channel;
            }

            set
            {
                channel = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }

        public bool IsMuted
        {
            get
            {
                return isMuted;
            }

            set
            {
                isMuted = value;
            }
        }

        public virtual object Clone()
        {
            ChatLine copy = new ChatLine(this);
            return copy;
        }
    }
    #endregion
}
