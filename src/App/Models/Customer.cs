/*
 * Customer extends ContactInfo with a company string, an int Tier, three role strings and a map
 * from int keys to StringTable, plus aliased properties that read and write the same backing
 * fields under other names. Copying first runs ContactInfo's copy constructor for the inherited
 * fields, then copies its own.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Customer: ContactInfo, ICloneable, IBinaryPacket
    {
        private string _Company = string.Empty;
        public string Company
        {
            get { return _Company; }
            set { _Company = value; }
        }
        private int _Tier;
        public int Tier
        {
            get { return _Tier; }
            set { _Tier = value; }
        }
        private string _Department = string.Empty;
        public string Department
        {
            get { return _Department; }
            set { _Department = value; }
        }
        private string _JobTitle = string.Empty;
        public string JobTitle
        {
            get { return _JobTitle; }
            set { _JobTitle = value; }
        }
        private string _Manager = string.Empty;
        public string Manager
        {
            get { return _Manager; }
            set { _Manager = value; }
        }
        /// <summary>
        /// Each value is a StringTable, which is itself a Dictionary of int to string.
        /// </summary>
        private Dictionary<int, StringTable> _NameTables = new Dictionary<int, StringTable>();
        public Dictionary<int, StringTable> NameTables
        {
            get { return _NameTables; }
            set { _NameTables = value; }
        }
        public Customer() { }
        public Customer(Customer src) : base(src)
        {
            _Company = src._Company;
            _Tier = src._Tier;
            _Department = src._Department;
            _JobTitle = src._JobTitle;
            _Manager = src._Manager;
            // The new Dictionary copies the key and value pairs, but the StringTable values are
            // the same objects, so editing a table in a clone also edits it in the source.
            _NameTables = new Dictionary<int, StringTable>(src._NameTables);
        }
        public override object Clone()
        {
            Customer clone = new Customer(this);
            return clone;
        }

        // The names that the handlers write; each is one of the fields above, in the same order.
        [NotOnWire] public string Platform { get { return Company; } set { Company = value; } }
        /// <summary>
        /// ServiceType and ServiceCategory both map to Tier, so setting one to 3 makes the other
        /// read 3 as well.
        /// </summary>
        [NotOnWire] public int ServiceType { get { return Tier; } set { Tier = value; } }
        [NotOnWire] public int ServiceCategory { get { return Tier; } set { Tier = value; } }
        [NotOnWire] public string DeviceInfo { get { return Department; } set { Department = value; } }
        [NotOnWire] public string PublicIp { get { return JobTitle; } set { JobTitle = value; } }
        [NotOnWire] public string DeviceUniqueId { get { return Manager; } set { Manager = value; } }
        /// <summary>
        /// SlotChannelGroup and SlotChanGroup return the same NameTables reference, and replacing
        /// the dictionary through either one replaces it for both and for NameTables.
        /// </summary>
        [NotOnWire] public Dictionary<int, StringTable> SlotChannelGroup { get { return NameTables; } set { NameTables = value; } }
        [NotOnWire] public Dictionary<int, StringTable> SlotChanGroup { get { return NameTables; } set { NameTables = value; } }

    }
}
