/*
 * Wraps one caption string as a cloneable payload. It starts as an empty string, and the copy
 * shares the string reference, which is harmless because strings are immutable.
 */
namespace App.Models{
    #region type: Label2
    public class Label2: System.ICloneable, IBinaryPacket
    {
        public Label2()
        {}

        public Label2(Label2 other)
        {
            caption = other.caption;
        }

        private string caption = string.Empty;

        public string Caption
        {
            get
            {
                return caption;
            }

            set
            {
                caption = value;
            }
        }

        public virtual object Clone()
        {
            Label2 copy = new Label2(this);
            return copy;
        }
    }
    #endregion
}
