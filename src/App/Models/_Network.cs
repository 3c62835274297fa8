/*
 * Defines plain data records meant to travel as binary packets. Each record keeps private fields
 * behind get/set properties that store whatever they are given, and offers a parameterless
 * constructor plus a copy constructor. Clone is virtual and only calls the copy constructor, so
 * derived records override it to return their own type. Copying is mixed: value fields are copied
 * directly, and a single nested object is replaced by the result of its own Clone. A list field is
 * copied into a new list that still holds the same element objects. SelectorRecord differs: it
 * pairs a Selection value with a packet and hands both to its NetMessage base.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    /// <summary>
    /// Holds three value fields. The IsMissionGame alias reads and writes the same _active field as
    /// Active, so setting either one changes what both return, and a clone carries that single
    /// value.
    /// </summary>
    public class ToggleRecord : ICloneable, IBinaryPacket
    {
        private bool _active;
        private int _rank;
        private long _total;

        public ToggleRecord()
        {
        }

        /// <summary>
        /// Copies field by field, so other must not be null: reading other._active would throw
        /// NullReferenceException. All three fields are value types, so the copy shares no state
        /// with the source afterwards.
        /// </summary>
        public ToggleRecord(ToggleRecord other)
        {
            _active = other._active;
            _rank = other._rank;
            _total = other._total;
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public int Rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        public long Total
        {
            get { return _total; }
            set { _total = value; }
        }

        // Blackjack snapshot: a mission round is running (Rank the reward type, Total the reward).
        [NotOnWire] public bool IsMissionGame { get { return Active; } set { Active = value; } }

        /// <summary>
        /// Returns object, so callers cast, for example (ToggleRecord)record.Clone(). It is virtual
        /// so that a subclass can return its own type through the same call.
        /// </summary>
        public virtual object Clone()
        {
            ToggleRecord clone = new ToggleRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds an int and a bool with no validation, so a negative Age or any Flagged value is stored
    /// exactly as given.
    /// </summary>
    public class AgeRecord : ICloneable, IBinaryPacket
    {
        private int _age;
        private bool _flagged;

        public AgeRecord()
        {
        }

        /// <summary>
        /// Copies values only, so the new record and the source can be changed independently.
        /// </summary>
        public AgeRecord(AgeRecord other)
        {
            _age = other._age;
            _flagged = other._flagged;
        }

        public int Age
        {
            get { return _age; }
            set { _age = value; }
        }

        public bool Flagged
        {
            get { return _flagged; }
            set { _flagged = value; }
        }

        public virtual object Clone()
        {
            AgeRecord clone = new AgeRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Min and Max are stored as given, and nothing orders them. Setting Min = 10 and Max = 5
    /// leaves an inverted pair that any reader must be ready for.
    /// </summary>
    public class RangeBounds : ICloneable, IBinaryPacket
    {
        private int _min;
        private int _max;

        public RangeBounds()
        {
        }

        /// <summary>
        /// Both fields are ints, so this copy is fully independent of the source.
        /// </summary>
        public RangeBounds(RangeBounds other)
        {
            _min = other._min;
            _max = other._max;
        }

        public int Min
        {
            get { return _min; }
            set { _min = value; }
        }

        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public virtual object Clone()
        {
            RangeBounds clone = new RangeBounds(this);
            return clone;
        }
    }

    /// <summary>
    /// Pairs an int priority with a nested Coordinate that is copied through its own Clone rather
    /// than shared.
    /// </summary>
    public class SourcedRecord : ICloneable, IBinaryPacket
    {
        private int _priority;
        /// <summary>
        /// The initializer gives a fresh record a non-null Source, which the copy constructor needs
        /// when it clones a default instance.
        /// </summary>
        private Coordinate _source = new Coordinate();

        public SourcedRecord()
        {
        }

        public SourcedRecord(SourcedRecord other)
        {
            // Field initializers run before this body, so a throwaway Coordinate is allocated and
            // then replaced by a copy from other's own Clone. The cast requires that Clone to
            // return a Coordinate. If Source was set to null on other, this line throws
            // NullReferenceException.
            _source = (Coordinate)other._source.Clone();
            _priority = other._priority;
        }

        /// <summary>
        /// The setter stores the reference it is given, so two records assigned the same Coordinate
        /// share it until one of them is cloned.
        /// </summary>
        public Coordinate Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public virtual object Clone()
        {
            SourcedRecord clone = new SourcedRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds a single int Weight with no range check.
    /// </summary>
    public class WeightRecord : ICloneable, IBinaryPacket
    {
        private int _weight;

        public WeightRecord()
        {
        }

        public WeightRecord(WeightRecord other)
        {
            _weight = other._weight;
        }

        public int Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// The clone copies the one int value, so changing Weight on it leaves the source
        /// unchanged.
        /// </summary>
        public virtual object Clone()
        {
            WeightRecord clone = new WeightRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Carries no fields at all, so instances differ only by identity.
    /// </summary>
    public class EmptyRecord : ICloneable, IBinaryPacket
    {
        public EmptyRecord()
        {
        }

        /// <summary>
        /// The argument is never read, so even a null other produces an instance. Clone passes
        /// this, so it yields a fresh object each time.
        /// </summary>
        public EmptyRecord(EmptyRecord other)
        {
        }

        public virtual object Clone()
        {
            EmptyRecord clone = new EmptyRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Batch is an int, while Bytes is a long, so byte counts above int.MaxValue (2,147,483,647)
    /// fit here without overflow.
    /// </summary>
    public class BatchRecord : ICloneable, IBinaryPacket
    {
        private int _batch;
        private long _bytes;

        public BatchRecord()
        {
        }

        public BatchRecord(BatchRecord other)
        {
            _batch = other._batch;
            _bytes = other._bytes;
        }

        public int Batch
        {
            get { return _batch; }
            set { _batch = value; }
        }

        public long Bytes
        {
            get { return _bytes; }
            set { _bytes = value; }
        }

        public virtual object Clone()
        {
            BatchRecord clone = new BatchRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds three longs and a Coordinate. Low, High and Mid are independent values: nothing
    /// computes Mid or keeps it between Low and High.
    /// </summary>
    public class OriginRecord : ICloneable, IBinaryPacket
    {
        private long _low;
        private long _high;
        private long _mid;
        private Coordinate _origin = new Coordinate();

        public OriginRecord()
        {
        }

        public OriginRecord(OriginRecord other)
        {
            // Origin is copied through Coordinate's own Clone, with the same rule as elsewhere: a
            // null Origin on other throws here.
            _origin = (Coordinate)other._origin.Clone();
            _low = other._low;
            _high = other._high;
            _mid = other._mid;
        }

        public Coordinate Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        public long Low
        {
            get { return _low; }
            set { _low = value; }
        }

        public long High
        {
            get { return _high; }
            set { _high = value; }
        }

        public long Mid
        {
            get { return _mid; }
            set { _mid = value; }
        }

        public virtual object Clone()
        {
            OriginRecord clone = new OriginRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Began and Ended are stored as longs with no ordering check. StatusRecord and SegmentBundle
    /// keep instances of this record in lists, where copied lists share them.
    /// </summary>
    public class SlotRecord : ICloneable, IBinaryPacket
    {
        private int _slot;
        private long _began;
        private long _ended;

        public SlotRecord()
        {
        }

        /// <summary>
        /// All three fields are values, so a cloned SlotRecord is independent. Copying a list that
        /// holds slots does not create such clones.
        /// </summary>
        public SlotRecord(SlotRecord other)
        {
            _slot = other._slot;
            _began = other._began;
            _ended = other._ended;
        }

        public int Slot
        {
            get { return _slot; }
            set { _slot = value; }
        }

        public long Began
        {
            get { return _began; }
            set { _began = value; }
        }

        public long Ended
        {
            get { return _ended; }
            set { _ended = value; }
        }

        public virtual object Clone()
        {
            SlotRecord clone = new SlotRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Level2 is the only accessor for _level, and Paused and Looping are independent flags that
    /// can both be true.
    /// </summary>
    public class PlaybackState : ICloneable, IBinaryPacket
    {
        private int _level;
        private bool _paused;
        private bool _looping;

        public PlaybackState()
        {
        }

        public PlaybackState(PlaybackState other)
        {
            _level = other._level;
            _paused = other._paused;
            _looping = other._looping;
        }

        public int Level2
        {
            get { return _level; }
            set { _level = value; }
        }

        public bool Paused
        {
            get { return _paused; }
            set { _paused = value; }
        }

        public bool Looping
        {
            get { return _looping; }
            set { _looping = value; }
        }

        /// <summary>
        /// The copy constructors of MutableState, StatusRecord, SegmentBundle and ArchiveRecord
        /// call this method. Because it copies values only, their nested playback state becomes
        /// independent of the source.
        /// </summary>
        public virtual object Clone()
        {
            PlaybackState clone = new PlaybackState(this);
            return clone;
        }
    }

    /// <summary>
    /// Combines a Muted flag with a nested PlaybackState that is cloned on copy.
    /// </summary>
    public class MutableState : ICloneable, IBinaryPacket
    {
        private bool _muted;
        private PlaybackState _state = new PlaybackState();

        public MutableState()
        {
        }

        public MutableState(MutableState other)
        {
            _muted = other._muted;
            // The state is cloned rather than shared, so setting Paused on a copy leaves the
            // original's State alone. A null State on other throws here.
            _state = (PlaybackState)other._state.Clone();
        }

        public bool Muted
        {
            get { return _muted; }
            set { _muted = value; }
        }

        /// <summary>
        /// The setter stores the given reference, so assigning one PlaybackState to two records
        /// makes them share it.
        /// </summary>
        public PlaybackState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public virtual object Clone()
        {
            MutableState clone = new MutableState(this);
            return clone;
        }
    }

    /// <summary>
    /// This is the base of ActiveState and FullState. It holds counters and timing longs, a nested
    /// PlaybackState and a list of SlotRecord. No check relates Retries, Threshold and Ceiling, or
    /// Deadline and Elapsed.
    /// </summary>
    public class StatusRecord : ICloneable, IBinaryPacket
    {
        private bool _running;
        private int _retries;
        private int _threshold;
        private int _ceiling;
        private long _deadline;
        private long _elapsed;
        private PlaybackState _status = new PlaybackState();
        private List<SlotRecord> _slots = new List<SlotRecord>();

        public StatusRecord()
        {
        }

        public StatusRecord(StatusRecord other)
        {
            _running = other._running;
            _retries = other._retries;
            _threshold = other._threshold;
            _ceiling = other._ceiling;
            _deadline = other._deadline;
            _elapsed = other._elapsed;
            // Status is deep-copied through PlaybackState.Clone, so a clone's Status flags can
            // change without affecting the source.
            _status = (PlaybackState)other._status.Clone();
            // This copies references only. Adding or removing slots on a clone leaves the source
            // list unchanged, but editing a SlotRecord found in either list changes it in both. A
            // null Slots on other makes the List constructor throw ArgumentNullException.
            _slots = new List<SlotRecord>(other._slots);
        }

        public bool Running
        {
            get { return _running; }
            set { _running = value; }
        }

        public int Retries
        {
            get { return _retries; }
            set { _retries = value; }
        }

        public int Threshold
        {
            get { return _threshold; }
            set { _threshold = value; }
        }

        public int Ceiling
        {
            get { return _ceiling; }
            set { _ceiling = value; }
        }

        public long Deadline
        {
            get { return _deadline; }
            set { _deadline = value; }
        }

        public long Elapsed
        {
            get { return _elapsed; }
            set { _elapsed = value; }
        }

        public PlaybackState Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// The setter replaces the whole list. If it is set to null, any later copy of this record
        /// throws at the list copy above.
        /// </summary>
        public List<SlotRecord> Slots
        {
            get { return _slots; }
            set { _slots = value; }
        }

        public virtual object Clone()
        {
            StatusRecord clone = new StatusRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Pairs an int tier with a long cost, both stored unchecked.
    /// </summary>
    public class TierRecord : ICloneable, IBinaryPacket
    {
        private int _tier;
        private long _cost;

        public TierRecord()
        {
        }

        public TierRecord(TierRecord other)
        {
            _tier = other._tier;
            _cost = other._cost;
        }

        public int Tier
        {
            get { return _tier; }
            set { _tier = value; }
        }

        public long Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        public virtual object Clone()
        {
            TierRecord clone = new TierRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Adds no fields. Its copy constructor defers to StatusRecord's, so it copies exactly what
    /// StatusRecord copies, including the SlotRecord elements that stay shared.
    /// </summary>
    public class ActiveState : StatusRecord, ICloneable, IBinaryPacket
    {
        public ActiveState()
        {
        }

        public ActiveState(ActiveState other) : base(other)
        {
        }

        /// <summary>
        /// The override makes Clone, called through a StatusRecord reference that holds an
        /// ActiveState, return an ActiveState rather than a plain StatusRecord.
        /// </summary>
        public override object Clone()
        {
            ActiveState clone = new ActiveState(this);
            return clone;
        }
    }

    /// <summary>
    /// Row and Column are plain ints, and negative values are accepted.
    /// </summary>
    public class GridPosition : ICloneable, IBinaryPacket
    {
        private int _row;
        private int _column;

        public GridPosition()
        {
        }

        public GridPosition(GridPosition other)
        {
            _row = other._row;
            _column = other._column;
        }

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        public int Column
        {
            get { return _column; }
            set { _column = value; }
        }

        public virtual object Clone()
        {
            GridPosition clone = new GridPosition(this);
            return clone;
        }
    }

    /// <summary>
    /// Has the same shape as ActiveState; the two differ only by type, and that type survives
    /// cloning because of the override below.
    /// </summary>
    public class FullState : StatusRecord, ICloneable, IBinaryPacket
    {
        public FullState()
        {
        }

        public FullState(FullState other) : base(other)
        {
        }

        public override object Clone()
        {
            FullState clone = new FullState(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds a version, a timeout, a list of SlotRecord and a PlaybackState.
    /// </summary>
    public class SegmentBundle : ICloneable, IBinaryPacket
    {
        private int _version;
        private long _timeout;
        private List<SlotRecord> _segments = new List<SlotRecord>();
        private PlaybackState _config = new PlaybackState();

        public SegmentBundle()
        {
        }

        public SegmentBundle(SegmentBundle other)
        {
            _version = other._version;
            // The new list holds the same SlotRecord objects as the source, so slot edits show up
            // in both bundles.
            _segments = new List<SlotRecord>(other._segments);
            _timeout = other._timeout;
            // Config is cloned, unlike the segments, so a copy's playback flags are its own.
            _config = (PlaybackState)other._config.Clone();
        }

        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public List<SlotRecord> Segments
        {
            get { return _segments; }
            set { _segments = value; }
        }

        public long Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public PlaybackState Config
        {
            get { return _config; }
            set { _config = value; }
        }

        public virtual object Clone()
        {
            SegmentBundle clone = new SegmentBundle(this);
            return clone;
        }
    }

    /// <summary>
    /// Wraps a list of SegmentBundle.
    /// </summary>
    public class BundleList : ICloneable, IBinaryPacket
    {
        private List<SegmentBundle> _bundles = new List<SegmentBundle>();

        public BundleList()
        {
        }

        public BundleList(BundleList other)
        {
            // Only the list is new, and the clone shares every SegmentBundle with the source.
            // Independent bundles need each element's own Clone.
            _bundles = new List<SegmentBundle>(other._bundles);
        }

        public List<SegmentBundle> Bundles
        {
            get { return _bundles; }
            set { _bundles = value; }
        }

        public virtual object Clone()
        {
            BundleList clone = new BundleList(this);
            return clone;
        }
    }

    /// <summary>
    /// Mixes scalar settings, a list of int indices and a nested FeatureFlags.
    /// </summary>
    public class ScheduleRecord : ICloneable, IBinaryPacket
    {
        private int _rows;
        private long _period;
        private bool _repeat;
        private long _delay;
        private bool _mirror;
        private List<int> _indices = new List<int>();
        private FeatureFlags _options = new FeatureFlags();

        public ScheduleRecord()
        {
        }

        public ScheduleRecord(ScheduleRecord other)
        {
            _rows = other._rows;
            // The elements are ints, so this list copy is fully independent of the source.
            _indices = new List<int>(other._indices);
            // Cloning FeatureFlags also builds a new Codes list, so the options of the copy are
            // separate from the source.
            _options = (FeatureFlags)other._options.Clone();
            _period = other._period;
            _repeat = other._repeat;
            _delay = other._delay;
            _mirror = other._mirror;
        }

        public int Rows
        {
            get { return _rows; }
            set { _rows = value; }
        }

        public List<int> Indices
        {
            get { return _indices; }
            set { _indices = value; }
        }

        public FeatureFlags Options
        {
            get { return _options; }
            set { _options = value; }
        }

        public long Period
        {
            get { return _period; }
            set { _period = value; }
        }

        public bool Repeat
        {
            get { return _repeat; }
            set { _repeat = value; }
        }

        public long Delay
        {
            get { return _delay; }
            set { _delay = value; }
        }

        public bool Mirror
        {
            get { return _mirror; }
            set { _mirror = value; }
        }

        public virtual object Clone()
        {
            ScheduleRecord clone = new ScheduleRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds two ints and a list of ScheduleRecord.
    /// </summary>
    public class ScheduleGroup : ICloneable, IBinaryPacket
    {
        private int _columns;
        private int _depth;
        private List<ScheduleRecord> _schedules = new List<ScheduleRecord>();

        public ScheduleGroup()
        {
        }

        public ScheduleGroup(ScheduleGroup other)
        {
            _columns = other._columns;
            _depth = other._depth;
            // The schedules are shared: editing a ScheduleRecord through a clone's list also
            // changes the source group's entry.
            _schedules = new List<ScheduleRecord>(other._schedules);
        }

        public int Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        public int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        public List<ScheduleRecord> Schedules
        {
            get { return _schedules; }
            set { _schedules = value; }
        }

        public virtual object Clone()
        {
            ScheduleGroup clone = new ScheduleGroup(this);
            return clone;
        }
    }

    /// <summary>
    /// This is the widest record here. Its single nested objects are cloned, its Groups list is
    /// shared element by element, and its Mapping and Timestamps hold values that copy completely.
    /// </summary>
    public class ArchiveRecord : ICloneable, IBinaryPacket
    {
        private int _major;
        private int _minor;
        private ToggleRecord _toggles = new ToggleRecord();
        private List<ScheduleGroup> _groups = new List<ScheduleGroup>();
        private PlaybackState _playback = new PlaybackState();
        private Coordinate _info2 = new Coordinate();
        private Dictionary<int, int> _mapping = new Dictionary<int, int>();
        private List<long> _timestamps = new List<long>();

        public ArchiveRecord()
        {
        }

        public ArchiveRecord(ArchiveRecord other)
        {
            _major = other._major;
            _toggles = (ToggleRecord)other._toggles.Clone();
            // The copy is shallow, so the ScheduleGroup objects, and the schedules inside them,
            // remain shared with the source.
            _groups = new List<ScheduleGroup>(other._groups);
            _playback = (PlaybackState)other._playback.Clone();
            _minor = other._minor;
            _info2 = (Coordinate)other._info2.Clone();
            // The new dictionary gets every entry of the source. Keys and values are ints, so the
            // two maps are then independent.
            _mapping = new Dictionary<int, int>(other._mapping);
            // The timestamps are longs, so the copied list is independent.
            _timestamps = new List<long>(other._timestamps);
        }

        public int Major
        {
            get { return _major; }
            set { _major = value; }
        }

        public ToggleRecord Toggles
        {
            get { return _toggles; }
            set { _toggles = value; }
        }

        public List<ScheduleGroup> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        public PlaybackState Playback
        {
            get { return _playback; }
            set { _playback = value; }
        }

        public int Minor
        {
            get { return _minor; }
            set { _minor = value; }
        }

        public Coordinate Info2
        {
            get { return _info2; }
            set { _info2 = value; }
        }

        public Dictionary<int, int> Mapping
        {
            get { return _mapping; }
            set { _mapping = value; }
        }

        public List<long> Timestamps
        {
            get { return _timestamps; }
            set { _timestamps = value; }
        }

        public virtual object Clone()
        {
            ArchiveRecord clone = new ArchiveRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Pairs a long marker with an ExtendedProfile that is copied through its own Clone.
    /// </summary>
    public class MarkedItem : ICloneable, IBinaryPacket
    {
        private long _marker;
        private ExtendedProfile _meta = new ExtendedProfile();

        public MarkedItem()
        {
        }

        public MarkedItem(MarkedItem other)
        {
            // The cast requires ExtendedProfile.Clone to return an ExtendedProfile. A null Meta on
            // other throws NullReferenceException.
            _meta = (ExtendedProfile)other._meta.Clone();
            _marker = other._marker;
        }

        public ExtendedProfile Meta
        {
            get { return _meta; }
            set { _meta = value; }
        }

        public long Marker
        {
            get { return _marker; }
            set { _marker = value; }
        }

        public virtual object Clone()
        {
            MarkedItem clone = new MarkedItem(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds two lists, of MarkedItem and of SampleRecord.
    /// </summary>
    public class ItemCollection : ICloneable, IBinaryPacket
    {
        private List<MarkedItem> _items = new List<MarkedItem>();
        private List<SampleRecord> _traces = new List<SampleRecord>();

        public ItemCollection()
        {
        }

        public ItemCollection(ItemCollection other)
        {
            // Both lists are copied by reference to their elements, so the items and traces are
            // shared with the source collection.
            _items = new List<MarkedItem>(other._items);
            _traces = new List<SampleRecord>(other._traces);
        }

        public List<MarkedItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public List<SampleRecord> Traces
        {
            get { return _traces; }
            set { _traces = value; }
        }

        public virtual object Clone()
        {
            ItemCollection clone = new ItemCollection(this);
            return clone;
        }
    }

    /// <summary>
    /// The channels are stored as ints with no clamp, so values such as 300 or -1 pass through
    /// unchanged.
    /// </summary>
    public class ColorRecord : ICloneable, IBinaryPacket
    {
        private int _red;
        private int _green;
        private int _blue;

        public ColorRecord()
        {
        }

        public ColorRecord(ColorRecord other)
        {
            _red = other._red;
            _green = other._green;
            _blue = other._blue;
        }

        public int Red
        {
            get { return _red; }
            set { _red = value; }
        }

        public int Green
        {
            get { return _green; }
            set { _green = value; }
        }

        public int Blue
        {
            get { return _blue; }
            set { _blue = value; }
        }

        public virtual object Clone()
        {
            ColorRecord clone = new ColorRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Left and Right have no ordering check, so Left may exceed Right.
    /// </summary>
    public class BoundsRecord : ICloneable, IBinaryPacket
    {
        private int _left;
        private int _right;

        public BoundsRecord()
        {
        }

        public BoundsRecord(BoundsRecord other)
        {
            _left = other._left;
            _right = other._right;
        }

        public int Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public int Right
        {
            get { return _right; }
            set { _right = value; }
        }

        public virtual object Clone()
        {
            BoundsRecord clone = new BoundsRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Carries a selection and a packet through its NetMessage base, rather than through its own
    /// fields.
    /// </summary>
    public class SelectorRecord : NetMessage
    {
        public SelectorRecord()
        {
        }

        /// <summary>
        /// Selection's underlying type is int, so values 0 to 15 keep their number as uint. An
        /// undefined negative value such as (Selection)(-1) becomes 4294967295.
        /// </summary>
        public SelectorRecord(SelectorRecord.Selection selection, IBinaryPacket packet) : base((uint)selection, packet)
        {
        }

        /// <summary>
        /// The sixteen names map to the consecutive values 0 to 15.
        /// </summary>
        public enum Selection : int
        {
            Alpha = 0,
            Beta = 1,
            Gamma = 2,
            Delta = 3,
            Epsilon = 4,
            Zeta = 5,
            Eta = 6,
            Theta = 7,
            Iota = 8,
            Kappa = 9,
            Lambda = 10,
            Mu = 11,
            Nu = 12,
            Xi = 13,
            Omicron = 14,
            Pi = 15,
        }
    }

    /// <summary>
    /// Four independent ints with no range checks.
    /// </summary>
    public class MarginRecord : ICloneable, IBinaryPacket
    {
        private int _top;
        private int _bottom;
        private int _inner;
        private int _outer;

        public MarginRecord()
        {
        }

        public MarginRecord(MarginRecord other)
        {
            _top = other._top;
            _bottom = other._bottom;
            _inner = other._inner;
            _outer = other._outer;
        }

        public int Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public int Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }

        public int Inner
        {
            get { return _inner; }
            set { _inner = value; }
        }

        public int Outer
        {
            get { return _outer; }
            set { _outer = value; }
        }

        public virtual object Clone()
        {
            MarginRecord clone = new MarginRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds a number and two strings.
    /// </summary>
    public class TextRecord : ICloneable, IBinaryPacket
    {
        private int _number;
        /// <summary>
        /// The string.Empty initializers give a default record non-null Title and Description.
        /// </summary>
        private string _title = string.Empty;
        private string _description = string.Empty;

        public TextRecord()
        {
        }

        public TextRecord(TextRecord other)
        {
            _number = other._number;
            // Copying the string references is enough, because strings are immutable: assigning a
            // new Title on one record does not touch the other.
            _title = other._title;
            _description = other._description;
        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public virtual object Clone()
        {
            TextRecord clone = new TextRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Holds a kind, six long times and two int counters, all stored unchecked, with no ordering
    /// among the times.
    /// </summary>
    public class FileRecord : ICloneable, IBinaryPacket
    {
        private int _kind;
        private long _created;
        private long _modified;
        private long _accessed;
        private long _expires;
        private long _finished;
        private long _checked;
        private int _attempts;
        private int _errors;

        public FileRecord()
        {
        }

        /// <summary>
        /// Every field is a value type, so the copy is independent of the source.
        /// </summary>
        public FileRecord(FileRecord other)
        {
            _kind = other._kind;
            _created = other._created;
            _modified = other._modified;
            _accessed = other._accessed;
            _expires = other._expires;
            _finished = other._finished;
            _checked = other._checked;
            _attempts = other._attempts;
            _errors = other._errors;
        }

        public int Kind
        {
            get { return _kind; }
            set { _kind = value; }
        }

        public long Created
        {
            get { return _created; }
            set { _created = value; }
        }

        public long Modified
        {
            get { return _modified; }
            set { _modified = value; }
        }

        public long Accessed
        {
            get { return _accessed; }
            set { _accessed = value; }
        }

        public long Expires
        {
            get { return _expires; }
            set { _expires = value; }
        }

        public long Finished
        {
            get { return _finished; }
            set { _finished = value; }
        }

        public long Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        public int Attempts
        {
            get { return _attempts; }
            set { _attempts = value; }
        }

        public int Errors
        {
            get { return _errors; }
            set { _errors = value; }
        }

        public virtual object Clone()
        {
            FileRecord clone = new FileRecord(this);
            return clone;
        }
    }

    /// <summary>
    /// Stores a sequence number and a begin/finish pair. The njo alias reads and writes the Begin
    /// field, so the two always match.
    /// </summary>
    public class RangeRecord : ICloneable, IBinaryPacket
    {
        private int _sequence;
        private long _begin;
        private long _finish;

        public RangeRecord()
        {
        }

        public RangeRecord(RangeRecord other)
        {
            _sequence = other._sequence;
            _begin = other._begin;
            _finish = other._finish;
        }

        public int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        public long Begin
        {
            get { return _begin; }
            set { _begin = value; }
        }

        public long Finish
        {
            get { return _finish; }
            set { _finish = value; }
        }

        // Follow bet: the followed player's money when the follow started.
        [NotOnWire] public long njo { get { return Begin; } set { Begin = value; } }

        /// <summary>
        /// Each call returns a new RangeRecord, and Begin, and so njo, is copied with it.
        /// </summary>
        public virtual object Clone()
        {
            RangeRecord clone = new RangeRecord(this);
            return clone;
        }
    }
}
