/*
 * Holds scalar header values and six lists, with Clone built on a copy constructor. Scalars copy
 * by value and each list is rebuilt, so adding or removing items in the copy leaves the source's
 * lists untouched. Items are not duplicated: Tick, NestedIndexList, ValueList and Metrics2 entries
 * are reference types shared by both archives.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Archive : ICloneable, IBinaryPacket
    {
        public Archive()
        {}

        /// <summary>
        /// Both other and each of its six lists must be non-null. Otherwise a
        /// NullReferenceException or an ArgumentNullException is thrown.
        /// </summary>
        public Archive(Archive other)
        {
            version = other.version;
            stamp = other.stamp;
            flags = other.flags;
            kind = other.kind;
            priority = other.priority;
            // new List<int> copies the integers themselves, so the two Ids lists end up fully
            // independent.
            ids = new List<int>(other.ids);
            // Only the list is new. Editing records[0].Timestamp in the copy also changes the
            // source, because both lists hold the same Tick.
            records = new List<Tick>(other.records);
            // Each NestedIndexList is itself a list of IndexList, so the inner lists and their
            // integers stay shared with the source.
            groups = new List<NestedIndexList>(other.groups);
            extras = new List<ValueList>(other.extras);
            checksum = other.checksum;
            codes = new List<int>(other.codes);
            revision = other.revision;
            size = other.size;
            entries = new List<Metrics2>(other.entries);
            major = other.major;
            minor = other.minor;
            offset = other.offset;
            count = other.count;
            length = other.length;
        }

        private int version;
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        private long stamp;
        public long Stamp
        {
            get { return stamp; }
            set { stamp = value; }
        }

        private int flags;
        public int Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        private int kind;
        public int Kind
        {
            get { return kind; }
            set { kind = value; }
        }

        private int priority;
        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// The getter hands out the live list and the setter keeps the caller's list. Outside edits
        /// therefore change this archive directly.
        /// </summary>
        private List<int> ids = new List<int>();
        public List<int> Ids
        {
            get { return ids; }
            set { ids = value; }
        }

        private List<Tick> records = new List<Tick>();
        public List<Tick> Records
        {
            get { return records; }
            set { records = value; }
        }

        private List<NestedIndexList> groups = new List<NestedIndexList>();
        public List<NestedIndexList> Groups
        {
            get { return groups; }
            set { groups = value; }
        }

        private List<ValueList> extras = new List<ValueList>();
        public List<ValueList> Extras
        {
            get { return extras; }
            set { extras = value; }
        }

        private int checksum;
        public int Checksum
        {
            get { return checksum; }
            set { checksum = value; }
        }

        private List<int> codes = new List<int>();
        public List<int> Codes
        {
            get { return codes; }
            set { codes = value; }
        }

        private int revision;
        public int Revision
        {
            get { return revision; }
            set { revision = value; }
        }

        private long size;
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        private List<Metrics2> entries = new List<Metrics2>();
        public List<Metrics2> Entries
        {
            get { return entries; }
            set { entries = value; }
        }

        private int major;
        public int Major
        {
            get { return major; }
            set { major = value; }
        }

        private int minor;
        public int Minor
        {
            get { return minor; }
            set { minor = value; }
        }

        private long offset;
        public long Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        private int count;
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        private long length;
        public long Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// Returns object, so callers cast to Archive. Because it calls the Archive constructor, a
        /// subclass that does not override it gets back a plain Archive.
        /// </summary>
        public virtual object Clone()
        {
            Archive copy = new Archive(this);

            return copy;
        }
    }
}
