/*
 * Profile4 pairs a ContactInfo Account with an int Score and a Label string.
 */
using System;

namespace App.Models
{
    public class Profile4: ICloneable, IBinaryPacket
    {
        private ContactInfo _Account = new ContactInfo();
        public ContactInfo Account
        {
            get { return _Account; }
            set { _Account = value; }
        }
        private int _Score;
        public int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }
        private string _Label = string.Empty;
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }
        public Profile4() { }
        public Profile4(Profile4 src)
        {
            // Clone is virtual, so if Account holds a Customer, the copy gets a Customer rather
            // than a plain ContactInfo; a null Account throws NullReferenceException.
            _Account = (ContactInfo)src._Account.Clone();
            _Score = src._Score;
            _Label = src._Label;
        }
        public virtual object Clone()
        {
            Profile4 clone = new Profile4(this);
            return clone;
        }

    }
}
