/*
 * Holds header values, six lists and two nested index objects, copied through a constructor that
 * Clone calls. Scalars copy by value and each list is rebuilt. List elements such as Stamp2,
 * Vector32, BucketList and IntSequence stay shared with the source. Index and Tables are copied
 * through their own Clone, so their integer lists end up independent.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Catalog : ICloneable, IBinaryPacket
    {
        public Catalog()
        {}

        /// <summary>
        /// Both other and its Index and Tables must be non-null. A null Index or Tables throws
        /// NullReferenceException at the Clone call, and a null list throws ArgumentNullException.
        /// </summary>
        public Catalog(Catalog other)
        {
            version = other.version;
            revision = other.revision;
            stamp = other.stamp;
            flags = other.flags;
            kind = other.kind;
            priority = other.priority;
            ids = new List<int>(other.ids);
            pairs = new List<Stamp2>(other.pairs);
            // Each BucketList is a List<IntBucket>, so the copy shares every bucket and its
            // integers with the source.
            buckets = new List<BucketList>(other.buckets);
            sequences = new List<IntSequence>(other.sequences);
            envelopes = new List<Vector32>(other.envelopes);
            replies = new List<Vector32>(other.replies);
            // Clone returns object, so the cast is required. IndexGroups.Clone rebuilds its three
            // integer lists, which leaves the two catalogs with separate index data.
            index = (IndexGroups)other.index.Clone();
            tables = (IndexTables)other.tables.Clone();
        }

        private int version;
        public int Version
        {
            get { return version; }
            set { version = value; }
        }

        private int revision;
        public int Revision
        {
            get { return revision; }
            set { revision = value; }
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

        private List<int> ids = new List<int>();
        public List<int> Ids
        {
            get { return ids; }
            set { ids = value; }
        }

        private List<Stamp2> pairs = new List<Stamp2>();
        public List<Stamp2> Pairs
        {
            get { return pairs; }
            set { pairs = value; }
        }

        private List<BucketList> buckets = new List<BucketList>();
        public List<BucketList> Buckets
        {
            get { return buckets; }
            set { buckets = value; }
        }

        private List<IntSequence> sequences = new List<IntSequence>();
        public List<IntSequence> Sequences
        {
            get { return sequences; }
            set { sequences = value; }
        }

        private List<Vector32> envelopes = new List<Vector32>();
        public List<Vector32> Envelopes
        {
            get { return envelopes; }
            set { envelopes = value; }
        }

        private List<Vector32> replies = new List<Vector32>();
        public List<Vector32> Replies
        {
            get { return replies; }
            set { replies = value; }
        }

        private IndexGroups index = new IndexGroups();
        public IndexGroups Index
        {
            get { return index; }
            set { index = value; }
        }

        private IndexTables tables = new IndexTables();
        public IndexTables Tables
        {
            get { return tables; }
            set { tables = value; }
        }

        /// <summary>
        /// Returns a new Catalog, typed as object, built by the copy constructor.
        /// </summary>
        public virtual object Clone()
        {
            Catalog copy = new Catalog(this);

            return copy;
        }
    }
}
