/*
 * Declares more packet records with the same shape: private fields, pass-through properties, a
 * copy constructor and a virtual Clone built on it. Entry is the shared building block.
 * EntryHolder, Container, ExtendedRecord, TimedRecord, PairedRecord and SampleGroup2 clone their
 * Entry when copied, and Entry in turn clones its Coordinate and FeatureFlags. BaseRecord's
 * subclasses chain to its copy constructor, so Info and Revision are copied before their own
 * fields. List fields are copied into new lists that keep the same element objects.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    /// <summary>
    /// Four settings stored as given, with no link between Enabled and the other values.
    /// </summary>
    public class ScalarSettings : ICloneable, IBinaryPacket
    {
        private int _mode;
        private int _level;
        private bool _enabled;
        private long _duration;

        public ScalarSettings()
        {
        }

        public ScalarSettings(ScalarSettings other)
        {
            _mode = other._mode;
            _level = other._level;
            _enabled = other._enabled;
            _duration = other._duration;
        }

        public int Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public long Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        public virtual object Clone()
        {
            ScalarSettings clone = new ScalarSettings(this);
            return clone;
        }
    }

    /// <summary>
    /// Wraps a list of Coordinate.
    /// </summary>
    public class DescriptorList : ICloneable, IBinaryPacket
    {
        private List<Coordinate> _descriptors = new List<Coordinate>();

        public DescriptorList()
        {
        }

        public DescriptorList(DescriptorList other)
        {
            // The Coordinate objects are shared, so changing one through the clone also changes it
            // in the source.
            _descriptors = new List<Coordinate>(other._descriptors);
        }

        public List<Coordinate> Descriptors
        {
            get { return _descriptors; }
            set { _descriptors = value; }
        }

        public virtual object Clone()
        {
            DescriptorList clone = new DescriptorList(this);
            return clone;
        }
    }

    /// <summary>
    /// Pairs an Active flag with a Coordinate label that is cloned on copy.
    /// </summary>
    public class LabelHolder : ICloneable, IBinaryPacket
    {
        private bool _active;
        private Coordinate _label = new Coordinate();

        public LabelHolder()
        {
        }

        public LabelHolder(LabelHolder other)
        {
            // A null Label on other throws NullReferenceException here.
            _label = (Coordinate)other._label.Clone();
            _active = other._active;
        }

        public Coordinate Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public virtual object Clone()
        {
            LabelHolder clone = new LabelHolder(this);
            return clone;
        }
    }

    /// <summary>
    /// Seven independent flags plus a list of int codes.
    /// </summary>
    public class FeatureFlags : ICloneable, IBinaryPacket
    {
        private bool _alpha;
        private bool _beta;
        private bool _gamma;
        private bool _delta;
        private bool _epsilon;
        private bool _zeta;
        private bool _eta;
        private List<int> _codes = new List<int>();

        public FeatureFlags()
        {
        }

        public FeatureFlags(FeatureFlags other)
        {
            // The codes are ints, so this copy fully separates the clone's Codes from the
            // source's.
            _codes = new List<int>(other._codes);
            _alpha = other._alpha;
            _beta = other._beta;
            _gamma = other._gamma;
            _delta = other._delta;
            _epsilon = other._epsilon;
            _zeta = other._zeta;
            _eta = other._eta;
        }

        public List<int> Codes
        {
            get { return _codes; }
            set { _codes = value; }
        }

        public bool Alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        public bool Beta
        {
            get { return _beta; }
            set { _beta = value; }
        }

        public bool Gamma
        {
            get { return _gamma; }
            set { _gamma = value; }
        }

        public bool Delta
        {
            get { return _delta; }
            set { _delta = value; }
        }

        public bool Epsilon
        {
            get { return _epsilon; }
            set { _epsilon = value; }
        }

        public bool Zeta
        {
            get { return _zeta; }
            set { _zeta = value; }
        }

        public bool Eta
        {
            get { return _eta; }
            set { _eta = value; }
        }

        public virtual object Clone()
        {
            FeatureFlags clone = new FeatureFlags(this);
            return clone;
        }
    }

    /// <summary>
    /// Combines an index, a kind, a Coordinate header and a FeatureFlags. Both nested objects are
    /// cloned, so a copied Entry shares nothing through the fields shown here.
    /// </summary>
    public class Entry : ICloneable, IBinaryPacket
    {
        private int _index;
        private int _kind;
        private Coordinate _header = new Coordinate();
        private FeatureFlags _features = new FeatureFlags();

        public Entry()
        {
        }

        public Entry(Entry other)
        {
            _header = (Coordinate)other._header.Clone();
            _index = other._index;
            _kind = other._kind;
            // FeatureFlags.Clone also copies its Codes list, so the copy's features are
            // independent.
            _features = (FeatureFlags)other._features.Clone();
        }

        public Coordinate Header
        {
            get { return _header; }
            set { _header = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public int Kind
        {
            get { return _kind; }
            set { _kind = value; }
        }

        public FeatureFlags Features
        {
            get { return _features; }
            set { _features = value; }
        }

        public virtual object Clone()
        {
            Entry clone = new Entry(this);
            return clone;
        }
    }

    /// <summary>
    /// Wraps a list of Entry.
    /// </summary>
    public class EntryList : ICloneable, IBinaryPacket
    {
        private List<Entry> _entries = new List<Entry>();

        public EntryList()
        {
        }

        public EntryList(EntryList other)
        {
            // Only the list is new, so each Entry object is shared with the source list.
            _entries = new List<Entry>(other._entries);
        }

        public List<Entry> Entries
        {
            get { return _entries; }
            set { _entries = value; }
        }

        public virtual object Clone()
        {
            EntryList clone = new EntryList(this);
            return clone;
        }
    }

    /// <summary>
    /// Pairs an enabled flag with an Entry that is cloned on copy.
    /// </summary>
    public class EntryHolder : ICloneable, IBinaryPacket
    {
        private bool _isEnabled;
        private Entry _entry = new Entry();

        public EntryHolder()
        {
        }

        public EntryHolder(EntryHolder other)
        {
            _entry = (Entry)other._entry.Clone();
            _isEnabled = other._isEnabled;
        }

        public Entry Entry
        {
            get { return _entry; }
            set { _entry = value; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        public virtual object Clone()
        {
            EntryHolder clone = new EntryHolder(this);
            return clone;
        }
    }

    /// <summary>
    /// Pairs a lock flag with an Entry payload that is cloned on copy.
    /// </summary>
    public class Container : ICloneable, IBinaryPacket
    {
        private bool _isLocked;
        private Entry _payload = new Entry();

        public Container()
        {
        }

        public Container(Container other)
        {
            _isLocked = other._isLocked;
            _payload = (Entry)other._payload.Clone();
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set { _isLocked = value; }
        }

        public Entry Payload
        {
            get { return _payload; }
            set { _payload = value; }
        }

        public virtual object Clone()
        {
            Container clone = new Container(this);
            return clone;
        }
    }

    /// <summary>
    /// This is the base of ExtendedRecord, TimedRecord and PairedRecord. Its copy constructor
    /// clones Info and copies Revision for all three.
    /// </summary>
    public class BaseRecord : ICloneable, IBinaryPacket
    {
        private int _revision;
        private Coordinate _info = new Coordinate();

        public BaseRecord()
        {
        }

        public BaseRecord(BaseRecord other)
        {
            _info = (Coordinate)other._info.Clone();
            _revision = other._revision;
        }

        public Coordinate Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public int Revision
        {
            get { return _revision; }
            set { _revision = value; }
        }

        /// <summary>
        /// Because the method is virtual, cloning through a BaseRecord reference returns the
        /// runtime subclass when that subclass overrides it.
        /// </summary>
        public virtual object Clone()
        {
            BaseRecord clone = new BaseRecord(this);
            return clone;
        }
    }

    public class ExtendedRecord : BaseRecord, ICloneable, IBinaryPacket
    {
        private Entry _extra = new Entry();

        public ExtendedRecord()
        {
        }

        /// <summary>
        /// base(other) runs first and copies Info and Revision. The body then clones Extra.
        /// </summary>
        public ExtendedRecord(ExtendedRecord other) : base(other)
        {
            _extra = (Entry)other._extra.Clone();
        }

        public Entry Extra
        {
            get { return _extra; }
            set { _extra = value; }
        }

        public override object Clone()
        {
            ExtendedRecord clone = new ExtendedRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Start and End are stored with no ordering check.
    /// </summary>
    public class TimedRecord : BaseRecord, ICloneable, IBinaryPacket
    {
        private long _start;
        private long _end;
        private Entry _meta = new Entry();

        public TimedRecord()
        {
        }

        /// <summary>
        /// This follows the same chaining: the base part is copied first, then the two longs, and
        /// Meta is cloned.
        /// </summary>
        public TimedRecord(TimedRecord other) : base(other)
        {
            _start = other._start;
            _end = other._end;
            _meta = (Entry)other._meta.Clone();
        }

        public long Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public long End
        {
            get { return _end; }
            set { _end = value; }
        }

        public Entry Meta
        {
            get { return _meta; }
            set { _meta = value; }
        }

        public override object Clone()
        {
            TimedRecord clone = new TimedRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds two entries and three longs on top of BaseRecord.
    /// </summary>
    public class PairedRecord : BaseRecord, ICloneable, IBinaryPacket
    {
        private long _offset;
        private long _size;
        private long _limit;
        private Entry _first = new Entry();
        private Entry _second = new Entry();

        public PairedRecord()
        {
        }

        public PairedRecord(PairedRecord other) : base(other)
        {
            // First and Second are cloned separately. If both setters were given the same Entry,
            // the clone ends up with two distinct Entry objects.
            _first = (Entry)other._first.Clone();
            _offset = other._offset;
            _second = (Entry)other._second.Clone();
            _size = other._size;
            _limit = other._limit;
        }

        public Entry First
        {
            get { return _first; }
            set { _first = value; }
        }

        public long Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public Entry Second
        {
            get { return _second; }
            set { _second = value; }
        }

        public long Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public long Limit
        {
            get { return _limit; }
            set { _limit = value; }
        }

        public override object Clone()
        {
            PairedRecord clone = new PairedRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Has the same shape as HeadTailRecord: a Coordinate and a FeatureFlags, both cloned on copy.
    /// </summary>
    public class PairRecord : ICloneable, IBinaryPacket
    {
        private Coordinate _primary = new Coordinate();
        private FeatureFlags _secondary = new FeatureFlags();

        public PairRecord()
        {
        }

        public PairRecord(PairRecord other)
        {
            _primary = (Coordinate)other._primary.Clone();
            _secondary = (FeatureFlags)other._secondary.Clone();
        }

        public Coordinate Primary
        {
            get { return _primary; }
            set { _primary = value; }
        }

        public FeatureFlags Secondary
        {
            get { return _secondary; }
            set { _secondary = value; }
        }

        public virtual object Clone()
        {
            PairRecord clone = new PairRecord(this);
            return clone;
        }
    }

    public class HeadTailRecord : ICloneable, IBinaryPacket
    {
        private Coordinate _head = new Coordinate();
        private FeatureFlags _tail = new FeatureFlags();

        public HeadTailRecord()
        {
        }

        public HeadTailRecord(HeadTailRecord other)
        {
            _head = (Coordinate)other._head.Clone();
            _tail = (FeatureFlags)other._tail.Clone();
        }

        public Coordinate Head
        {
            get { return _head; }
            set { _head = value; }
        }

        public FeatureFlags Tail
        {
            get { return _tail; }
            set { _tail = value; }
        }

        public virtual object Clone()
        {
            HeadTailRecord clone = new HeadTailRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Combines a code, three longs, a validity flag and a nested Coordinate.
    /// </summary>
    public class SampleRecord : ICloneable, IBinaryPacket
    {
        private int _code;
        private long _ticks;
        private long _stamp;
        private long _span;
        private bool _valid;
        private Coordinate _core = new Coordinate();

        public SampleRecord()
        {
        }

        public SampleRecord(SampleRecord other)
        {
            // The Coordinate is cloned, so a null Core on other throws here.
            _core = (Coordinate)other._core.Clone();
            _code = other._code;
            _ticks = other._ticks;
            _stamp = other._stamp;
            _span = other._span;
            _valid = other._valid;
        }

        public Coordinate Core
        {
            get { return _core; }
            set { _core = value; }
        }

        public int Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public long Ticks
        {
            get { return _ticks; }
            set { _ticks = value; }
        }

        public long Stamp
        {
            get { return _stamp; }
            set { _stamp = value; }
        }

        public long Span
        {
            get { return _span; }
            set { _span = value; }
        }

        public bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        public virtual object Clone()
        {
            SampleRecord clone = new SampleRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Its Detail is cloned, but its Samples list shares SampleRecord objects with the source.
    /// </summary>
    public class SampleGroup2 : ICloneable, IBinaryPacket
    {
        private bool _ready;
        private Entry _detail = new Entry();
        private List<SampleRecord> _samples = new List<SampleRecord>();

        public SampleGroup2()
        {
        }

        public SampleGroup2(SampleGroup2 other)
        {
            _ready = other._ready;
            _detail = (Entry)other._detail.Clone();
            _samples = new List<SampleRecord>(other._samples);
        }

        public bool Ready
        {
            get { return _ready; }
            set { _ready = value; }
        }

        public Entry Detail
        {
            get { return _detail; }
            set { _detail = value; }
        }

        public List<SampleRecord> Samples
        {
            get { return _samples; }
            set { _samples = value; }
        }

        public virtual object Clone()
        {
            SampleGroup2 clone = new SampleGroup2(this);
            return clone;
        }
    }

    /// <summary>
    /// Open and Closed are independent flags, and both can be true at once.
    /// </summary>
    public class ReadingBatch : ICloneable, IBinaryPacket
    {
        private bool _open;
        private bool _closed;
        private List<SampleRecord> _readings = new List<SampleRecord>();

        public ReadingBatch()
        {
        }

        public ReadingBatch(ReadingBatch other)
        {
            _open = other._open;
            _closed = other._closed;
            // The readings are shared: editing a SampleRecord through either batch changes it in
            // both.
            _readings = new List<SampleRecord>(other._readings);
        }

        public bool Open
        {
            get { return _open; }
            set { _open = value; }
        }

        public bool Closed
        {
            get { return _closed; }
            set { _closed = value; }
        }

        public List<SampleRecord> Readings
        {
            get { return _readings; }
            set { _readings = value; }
        }

        public virtual object Clone()
        {
            ReadingBatch clone = new ReadingBatch(this);
            return clone;
        }
    }
}
