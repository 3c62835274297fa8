/*
 * Declares the plain data classes that serve as packet bodies: each keeps private fields behind
 * get/set properties and implements IBinaryPacket and ICloneable, so any of them can be passed to
 * the request constructors that take an IBinaryPacket body. Copying goes through a copy
 * constructor that Clone calls. Scalar fields are copied by value, a nested single object is
 * cloned through its own Clone, and a list becomes a new list over the same element objects. Every
 * class that holds another object or a list creates it in a field initializer, so a
 * default-constructed instance has no null children. Some classes add NotOnWire properties that
 * own no storage and only forward to an existing property, giving game-facing names to the same
 * values.
 */
namespace App.Models
{
  public class Counter : System.ICloneable, IBinaryPacket
  {
    private int count;
    public Counter()
    {
    }
    /// <summary>
    /// Clone depends on this constructor to copy state, so a field added to Counter must also be
    /// assigned here, or every clone carries it at its default value; the same holds for each class
    /// in this file. Passing null throws NullReferenceException on the first field read.
    /// </summary>
    public Counter(Counter other)
    {
      count = other.count;
    }
    public int Count
    {
      get { return count; }
      set { count = value; }
    }
    /// <summary>
    /// Returns object because ICloneable requires it, so callers cast back to Counter. The body
    /// always builds a Counter, so a subclass that does not override Clone would get a plain
    /// Counter, not an instance of its own type.
    /// </summary>
    public virtual object Clone()
    {
      Counter copy = new Counter(this);
      return copy;
    }
  }
  /// <summary>
  /// No check keeps Minimum at or below Maximum: the setters take any pair, such as Minimum 10 with
  /// Maximum 3, and a clone copies that pair unchanged.
  /// </summary>
  public class Range2 : System.ICloneable, IBinaryPacket
  {
    private int minimum;
    private int maximum;
    public Range2()
    {
    }
    public Range2(Range2 other)
    {
      minimum = other.minimum;
      maximum = other.maximum;
    }
    public int Minimum
    {
      get { return minimum; }
      set { minimum = value; }
    }
    public int Maximum
    {
      get { return maximum; }
      set { maximum = value; }
    }
    public virtual object Clone()
    {
      Range2 copy = new Range2(this);
      return copy;
    }
  }
  /// <summary>
  /// Five independent int fields with no range checks; since all are value types, a clone shares
  /// nothing with its source and later edits on either side stay separate.
  /// </summary>
  public class Stats : System.ICloneable, IBinaryPacket
  {
    private int strength;
    private int agility;
    private int intellect;
    private int stamina;
    private int spirit;
    public Stats()
    {
    }
    public Stats(Stats other)
    {
      strength = other.strength;
      agility = other.agility;
      intellect = other.intellect;
      stamina = other.stamina;
      spirit = other.spirit;
    }
    public int Strength
    {
      get { return strength; }
      set { strength = value; }
    }
    public int Agility
    {
      get { return agility; }
      set { agility = value; }
    }
    public int Intellect
    {
      get { return intellect; }
      set { intellect = value; }
    }
    public int Stamina
    {
      get { return stamina; }
      set { stamina = value; }
    }
    public int Spirit
    {
      get { return spirit; }
      set { spirit = value; }
    }
    public virtual object Clone()
    {
      Stats copy = new Stats(this);
      return copy;
    }
  }
  public class Amount : System.ICloneable, IBinaryPacket
  {
    private int amount;
    public Amount()
    {
    }
    public Amount(Amount other)
    {
      amount = other.amount;
    }
    public int Amount2
    {
      get { return amount; }
      set { amount = value; }
    }
    public virtual object Clone()
    {
      Amount copy = new Amount(this);
      return copy;
    }
  }
  /// <summary>
  /// Five long fields in this order: Start, Duration, End, Delay, Interval. The NotOnWire groups at
  /// the end give each of them two more names, and Record, SlotEntry, Marker, TimingHolder and
  /// WorldState all hold Timing objects.
  /// </summary>
  public class Timing : System.ICloneable, IBinaryPacket
  {
    private long start;
    private long duration;
    private long end;
    private long delay;
    private long interval;
    public Timing()
    {
    }
    public Timing(Timing other)
    {
      start = other.start;
      duration = other.duration;
      end = other.end;
      delay = other.delay;
      interval = other.interval;
    }
    public long Start
    {
      get { return start; }
      set { start = value; }
    }
    public long Duration
    {
      get { return duration; }
      set { duration = value; }
    }
    public long End
    {
      get { return end; }
      set { end = value; }
    }
    public long Delay
    {
      get { return delay; }
      set { delay = value; }
    }
    public long Interval
    {
      get { return interval; }
      set { interval = value; }
    }
    public virtual object Clone()
    {
      // Only the five fields are copied, yet every alias comes across too, because the aliases
      // read those fields; a clone's Banker equals the source's Delay.
      Timing copy = new Timing(this);
      return copy;
    }
    // The baccarat bet zones that the game code reads (BETAMOUNT's field order).
    [NotOnWire] public long Player { get { return Start; } set { Start = value; } }
    /// <summary>
    /// PlayerPair reads Duration, Tie reads End, Banker reads Delay and BankerPair reads Interval,
    /// so a bet of 200 on Tie is stored as End = 200.
    /// </summary>
    [NotOnWire] public long PlayerPair { get { return Duration; } set { Duration = value; } }
    [NotOnWire] public long Tie { get { return End; } set { End = value; } }
    [NotOnWire] public long Banker { get { return Delay; } set { Delay = value; } }
    [NotOnWire] public long BankerPair { get { return Interval; } set { Interval = value; } }
    /// <summary>
    /// A second set of names over the same five fields: mzn and Player both forward to Start, so
    /// setting Player to 500 makes Start and mzn read 500 as well. The three names of each field
    /// can never hold different values.
    /// </summary>
    [NotOnWire] public long mzn { get { return Start; } set { Start = value; } }
    [NotOnWire] public long mzo { get { return Duration; } set { Duration = value; } }
    [NotOnWire] public long mzp { get { return End; } set { End = value; } }
    [NotOnWire] public long mzq { get { return Delay; } set { Delay = value; } }
    [NotOnWire] public long mzr { get { return Interval; } set { Interval = value; } }
  }
  public class Progress : System.ICloneable, IBinaryPacket
  {
    private int current;
    /// <summary>
    /// Total is long while Current is int, so Money and mzt carry 64-bit amounts but Zone and mzs
    /// are limited to the int range.
    /// </summary>
    private long total;
    public Progress()
    {
    }
    public Progress(Progress other)
    {
      current = other.current;
      total = other.total;
    }
    public int Current
    {
      get { return current; }
      set { current = value; }
    }
    public long Total
    {
      get { return total; }
      set { total = value; }
    }
    public virtual object Clone()
    {
      Progress copy = new Progress(this);
      return copy;
    }
    // The names that the game code reads; each is the field it stands for.
    [NotOnWire] public int Zone { get { return Current; } set { Current = value; } }
    /// <summary>
    /// mzs is a second name for Current beside Zone, and mzt for Total beside Money; writing any of
    /// them replaces the single stored value that all its names return.
    /// </summary>
    [NotOnWire] public int mzs { get { return Current; } set { Current = value; } }
    [NotOnWire] public long Money { get { return Total; } set { Total = value; } }
    [NotOnWire] public long mzt { get { return Total; } set { Total = value; } }
  }
  public class ProgressHolder : System.ICloneable, IBinaryPacket
  {
    /// <summary>
    /// Starts as a new Progress so the copy constructor can call Clone on it without a check; if
    /// Progress is set to null, a later Clone of the holder throws NullReferenceException.
    /// </summary>
    private Progress progress = new Progress();
    public ProgressHolder()
    {
    }
    public ProgressHolder(ProgressHolder other)
    {
      // Cloning here rather than sharing means that setting Money on a copied holder leaves the
      // source holder's Total as it was.
      progress = (Progress)other.progress.Clone();
    }
    public Progress Progress
    {
      get { return progress; }
      set { progress = value; }
    }
    public virtual object Clone()
    {
      ProgressHolder copy = new ProgressHolder(this);
      return copy;
    }
  }
  public class Tally : System.ICloneable, IBinaryPacket
  {
    private int total;
    public Tally()
    {
    }
    public Tally(Tally other)
    {
      total = other.total;
    }
    public int Total
    {
      get { return total; }
      set { total = value; }
    }
    public virtual object Clone()
    {
      Tally copy = new Tally(this);
      return copy;
    }
  }
  public class Window : System.ICloneable, IBinaryPacket
  {
    private int left;
    private int top;
    private long length;
    public Window()
    {
    }
    public Window(Window other)
    {
      left = other.left;
      top = other.top;
      length = other.length;
    }
    public int Left
    {
      get { return left; }
      set { left = value; }
    }
    public int Top
    {
      get { return top; }
      set { top = value; }
    }
    public long Length
    {
      get { return length; }
      set { length = value; }
    }
    public virtual object Clone()
    {
      Window copy = new Window(this);
      return copy;
    }
    // The names that the game code reads; each is the field it stands for.
    [NotOnWire] public int ErrorType { get { return Top; } set { Top = value; } }
    [NotOnWire] public int BankIndex { get { return Left; } set { Left = value; } }
    [NotOnWire] public long NeedMoney { get { return Length; } set { Length = value; } }
  }
  public class Toggle : System.ICloneable, IBinaryPacket
  {
    private global::System.Boolean enabled;
    /// <summary>
    /// Starts as an empty Window; Toggle's copy constructor clones it, so Enabled and the Window's
    /// Left, Top and Length are all independent in a copy.
    /// </summary>
    private Window config = new Window();
    public Toggle()
    {
    }
    public Toggle(Toggle other)
    {
      enabled = other.enabled;
      config = (Window)other.config.Clone();
    }
    public global::System.Boolean Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }
    public Window Config
    {
      get { return config; }
      set { config = value; }
    }
    public virtual object Clone()
    {
      Toggle copy = new Toggle(this);
      return copy;
    }
  }
  public class TimingHolder : System.ICloneable, IBinaryPacket
  {
    private Timing timing = new Timing();
    public TimingHolder()
    {
    }
    public TimingHolder(TimingHolder other)
    {
      // Timing holds only long fields, so this one-level clone leaves a copied holder with no
      // state shared with its source.
      timing = (Timing)other.timing.Clone();
    }
    public Timing Timing
    {
      get { return timing; }
      set { timing = value; }
    }
    public virtual object Clone()
    {
      TimingHolder copy = new TimingHolder(this);
      return copy;
    }
  }
  public class Record : System.ICloneable, IBinaryPacket
  {
    private global::System.Boolean active;
    private int index;
    private long elapsed;
    private int slot;
    /// <summary>
    /// The field named window holds a Timing, not the Window class; the Window property below
    /// returns this Timing object.
    /// </summary>
    private Timing window = new Timing();
    private Progress progress = new Progress();
    public Record()
    {
    }
    /// <summary>
    /// Copies four scalars and clones both nested objects, so a Record copy shares no object with
    /// its source. The order of the assignments does not matter, since each reads only from other.
    /// </summary>
    public Record(Record other)
    {
      active = other.active;
      index = other.index;
      window = (Timing)other.window.Clone();
      elapsed = other.elapsed;
      progress = (Progress)other.progress.Clone();
      slot = other.slot;
    }
    public global::System.Boolean Active
    {
      get { return active; }
      set { active = value; }
    }
    public int Index
    {
      get { return index; }
      set { index = value; }
    }
    public Timing Window
    {
      get { return window; }
      set { window = value; }
    }
    public long Elapsed
    {
      get { return elapsed; }
      set { elapsed = value; }
    }
    public Progress Progress
    {
      get { return progress; }
      set { progress = value; }
    }
    public int Slot
    {
      get { return slot; }
      set { slot = value; }
    }
    public virtual object Clone()
    {
      Record copy = new Record(this);
      return copy;
    }
  }
  public class SlotEntry : System.ICloneable, IBinaryPacket
  {
    private int index;
    private Timing timing = new Timing();
    public SlotEntry()
    {
    }
    public SlotEntry(SlotEntry other)
    {
      index = other.index;
      timing = (Timing)other.timing.Clone();
    }
    public int Index
    {
      get { return index; }
      set { index = value; }
    }
    public Timing Timing
    {
      get { return timing; }
      set { timing = value; }
    }
    public virtual object Clone()
    {
      SlotEntry copy = new SlotEntry(this);
      return copy;
    }
  }
  public class SlotList : System.ICloneable, IBinaryPacket
  {
    private int version;
    private global::System.Collections.Generic.List<SlotEntry> entries = new global::System.Collections.Generic.List<SlotEntry>();
    public SlotList()
    {
    }
    public SlotList(SlotList other)
    {
      version = other.version;
      // The List copy constructor copies the list, not the entries: adding or removing on the copy
      // leaves the source list alone, but changing an entry's Index or Timing shows in both. If
      // Entries was set to null, this throws ArgumentNullException.
      entries = new global::System.Collections.Generic.List<SlotEntry>(other.entries);
    }
    public int Version
    {
      get { return version; }
      set { version = value; }
    }
    public global::System.Collections.Generic.List<SlotEntry> Entries
    {
      get { return entries; }
      set { entries = value; }
    }
    public virtual object Clone()
    {
      SlotList copy = new SlotList(this);
      return copy;
    }
  }
  public class Flags : System.ICloneable, IBinaryPacket
  {
    private int width;
    private int height;
    private global::System.Boolean visible;
    private global::System.Boolean locked;
    public Flags()
    {
    }
    public Flags(Flags other)
    {
      width = other.width;
      height = other.height;
      visible = other.visible;
      locked = other.locked;
    }
    public int Width
    {
      get { return width; }
      set { width = value; }
    }
    public int Height
    {
      get { return height; }
      set { height = value; }
    }
    public global::System.Boolean Visible
    {
      get { return visible; }
      set { visible = value; }
    }
    public global::System.Boolean Locked
    {
      get { return locked; }
      set { locked = value; }
    }
    public virtual object Clone()
    {
      Flags copy = new Flags(this);
      return copy;
    }
    // The baccarat round result that the game code reads (OUTCOMEBACCARAT's field order).
    [NotOnWire] public int Winner { get { return Width; } set { Width = value; } }
    /// <summary>
    /// Winner and winSide are two names for Width, so a round result read as winSide returns
    /// whatever was set as Winner.
    /// </summary>
    [NotOnWire] public int winSide { get { return Width; } set { Width = value; } }
    [NotOnWire] public int Score { get { return Height; } set { Height = value; } }
    [NotOnWire] public global::System.Boolean PlayerPair { get { return Visible; } set { Visible = value; } }
    [NotOnWire] public global::System.Boolean BankerPair { get { return Locked; } set { Locked = value; } }
  }
  public class Sample : System.ICloneable, IBinaryPacket
  {
    private int index;
    private long start;
    private long end;
    public Sample()
    {
    }
    public Sample(Sample other)
    {
      index = other.index;
      start = other.start;
      end = other.end;
    }
    public int Index
    {
      get { return index; }
      set { index = value; }
    }
    public long Start
    {
      get { return start; }
      set { start = value; }
    }
    public long End
    {
      get { return end; }
      set { end = value; }
    }
    public virtual object Clone()
    {
      Sample copy = new Sample(this);
      return copy;
    }
    // A baccarat player's bet in the round result: zone, stake lost, money won.
    [NotOnWire] public int type { get { return Index; } set { Index = value; } }
    /// <summary>
    /// No alias covers Start, so the middle value of the bet is read through Start itself; winMoney
    /// writes End.
    /// </summary>
    [NotOnWire] public long winMoney { get { return End; } set { End = value; } }
  }
  public class SampleBatch : System.ICloneable, IBinaryPacket
  {
    private global::System.Boolean complete;
    private global::System.Collections.Generic.List<Sample> samples = new global::System.Collections.Generic.List<Sample>();
    public SampleBatch()
    {
    }
    public SampleBatch(SampleBatch other)
    {
      // The same shallow list copy as in SlotList: the Sample objects are shared, so changing a
      // copied bet's winMoney also changes the source's.
      samples = new global::System.Collections.Generic.List<Sample>(other.samples);
      complete = other.complete;
    }
    public global::System.Collections.Generic.List<Sample> Samples
    {
      get { return samples; }
      set { samples = value; }
    }
    public global::System.Boolean Complete
    {
      get { return complete; }
      set { complete = value; }
    }
    public virtual object Clone()
    {
      SampleBatch copy = new SampleBatch(this);
      return copy;
    }
    /// <summary>
    /// listBet and BetList return the very List instance held by Samples, so an Add through any of
    /// the three names is seen through the others, and assigning one replaces the list for all
    /// three.
    /// </summary>
    [NotOnWire] public global::System.Collections.Generic.List<Sample> listBet { get { return Samples; } set { Samples = value; } }
    [NotOnWire] public global::System.Collections.Generic.List<Sample> BetList { get { return Samples; } set { Samples = value; } }
  }
  public class Marker : System.ICloneable, IBinaryPacket
  {
    private int x;
    private int y;
    private Timing timing = new Timing();
    public Marker()
    {
    }
    public Marker(Marker other)
    {
      x = other.x;
      y = other.y;
      // Timing is cloned, so a copied Marker can change its bet amounts without touching the
      // source Marker's.
      timing = (Timing)other.timing.Clone();
    }
    public int X
    {
      get { return x; }
      set { x = value; }
    }
    public int Y
    {
      get { return y; }
      set { y = value; }
    }
    public Timing Timing
    {
      get { return timing; }
      set { timing = value; }
    }
    public virtual object Clone()
    {
      Marker copy = new Marker(this);
      return copy;
    }
    // A baccarat player's bets: X the USN, Timing the amount per zone.
    [NotOnWire] public int nav { get { return X; } set { X = value; } }
    /// <summary>
    /// nax hands out the Timing object itself, not a copy, so setting nax.Banker writes straight
    /// into this Marker's Timing and its Delay.
    /// </summary>
    [NotOnWire] public Timing nax { get { return Timing; } set { Timing = value; } }
  }
  public class FlagBatch : System.ICloneable, IBinaryPacket
  {
    private global::System.Collections.Generic.List<Flags> items = new global::System.Collections.Generic.List<Flags>();
    private Stats stats = new Stats();
    public FlagBatch()
    {
    }
    public FlagBatch(FlagBatch other)
    {
      // Items becomes a new list over the same Flags objects while Stats is cloned; a copy's Stats
      // is its own, but editing a Flags entry changes the source's entry too.
      items = new global::System.Collections.Generic.List<Flags>(other.items);
      stats = (Stats)other.stats.Clone();
    }
    public global::System.Collections.Generic.List<Flags> Items
    {
      get { return items; }
      set { items = value; }
    }
    public Stats Stats
    {
      get { return stats; }
      set { stats = value; }
    }
    public virtual object Clone()
    {
      FlagBatch copy = new FlagBatch(this);
      return copy;
    }
    /// <summary>
    /// Outcomes is the same list instance as Items under another name.
    /// </summary>
    [NotOnWire] public global::System.Collections.Generic.List<Flags> Outcomes { get { return Items; } set { Items = value; } }
  }
  public class Ticket : System.ICloneable, IBinaryPacket
  {
    private int number;
    public Ticket()
    {
    }
    public Ticket(Ticket other)
    {
      number = other.number;
    }
    public int Number
    {
      get { return number; }
      set { number = value; }
    }
    public virtual object Clone()
    {
      Ticket copy = new Ticket(this);
      return copy;
    }
  }
  public class Geometry : System.ICloneable, IBinaryPacket
  {
    private int width;
    private int height;
    private int depth;
    private global::System.Boolean enabled;
    private int offset;
    private int padding;
    public Geometry()
    {
    }
    public Geometry(Geometry other)
    {
      width = other.width;
      height = other.height;
      depth = other.depth;
      enabled = other.enabled;
      offset = other.offset;
      padding = other.padding;
    }
    public int Width
    {
      get { return width; }
      set { width = value; }
    }
    public int Height
    {
      get { return height; }
      set { height = value; }
    }
    public int Depth
    {
      get { return depth; }
      set { depth = value; }
    }
    public global::System.Boolean Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }
    public int Offset
    {
      get { return offset; }
      set { offset = value; }
    }
    public int Padding
    {
      get { return padding; }
      set { padding = value; }
    }
    public virtual object Clone()
    {
      Geometry copy = new Geometry(this);
      return copy;
    }
  }
  public class GeometryHolder : System.ICloneable, IBinaryPacket
  {
    /// <summary>
    /// Scale is a float copied by value and Shape is cloned in the copy constructor, so a copy
    /// shares neither with its source.
    /// </summary>
    private global::System.Single scale;
    private Geometry shape = new Geometry();
    public GeometryHolder()
    {
    }
    public GeometryHolder(GeometryHolder other)
    {
      shape = (Geometry)other.shape.Clone();
      scale = other.scale;
    }
    public Geometry Shape
    {
      get { return shape; }
      set { shape = value; }
    }
    public global::System.Single Scale
    {
      get { return scale; }
      set { scale = value; }
    }
    public virtual object Clone()
    {
      GeometryHolder copy = new GeometryHolder(this);
      return copy;
    }
  }
  public class Bundle : System.ICloneable, IBinaryPacket
  {
    private int version;
    private SampleBatch batch = new SampleBatch();
    /// <summary>
    /// ExtendedProfile's Clone must return an ExtendedProfile, or the cast in the copy constructor
    /// throws InvalidCastException.
    /// </summary>
    private ExtendedProfile payload = new ExtendedProfile();
    public Bundle()
    {
    }
    public Bundle(Bundle other)
    {
      version = other.version;
      // batch.Clone makes a new SampleBatch, but its Samples list still refers to the source's
      // Sample objects, so a Bundle copy is deep only down to that list.
      batch = (SampleBatch)other.batch.Clone();
      payload = (ExtendedProfile)other.payload.Clone();
    }
    public int Version
    {
      get { return version; }
      set { version = value; }
    }
    public SampleBatch Batch
    {
      get { return batch; }
      set { batch = value; }
    }
    public ExtendedProfile Payload
    {
      get { return payload; }
      set { payload = value; }
    }
    public virtual object Clone()
    {
      Bundle copy = new Bundle(this);
      return copy;
    }
  }
  public class SampleGroup : System.ICloneable, IBinaryPacket
  {
    private int revision;
    private global::System.Collections.Generic.List<Sample> samples = new global::System.Collections.Generic.List<Sample>();
    public SampleGroup()
    {
    }
    public SampleGroup(SampleGroup other)
    {
      revision = other.revision;
      // A new list over the same Sample objects, as in SampleBatch, so editing a Sample through
      // the copy changes the source's.
      samples = new global::System.Collections.Generic.List<Sample>(other.samples);
    }
    public int Revision
    {
      get { return revision; }
      set { revision = value; }
    }
    public global::System.Collections.Generic.List<Sample> Samples
    {
      get { return samples; }
      set { samples = value; }
    }
    public virtual object Clone()
    {
      SampleGroup copy = new SampleGroup(this);
      return copy;
    }
  }
  public class Section : System.ICloneable, IBinaryPacket
  {
    private global::System.Boolean closed;
    private Flags flags = new Flags();
    private global::System.Collections.Generic.List<Bundle> parts = new global::System.Collections.Generic.List<Bundle>();
    public Section()
    {
    }
    public Section(Section other)
    {
      flags = (Flags)other.flags.Clone();
      // parts becomes a new list over the same Bundle objects, so changing a Bundle's Version
      // through the copy changes the source's Bundle, while flags is cloned and stays separate.
      parts = new global::System.Collections.Generic.List<Bundle>(other.parts);
      closed = other.closed;
    }
    public Flags Flags
    {
      get { return flags; }
      set { flags = value; }
    }
    public global::System.Collections.Generic.List<Bundle> Parts
    {
      get { return parts; }
      set { parts = value; }
    }
    public global::System.Boolean Closed
    {
      get { return closed; }
      set { closed = value; }
    }
    public virtual object Clone()
    {
      Section copy = new Section(this);
      return copy;
    }
  }
  public class Option : System.ICloneable, IBinaryPacket
  {
    private global::System.Boolean active;
    private int mode;
    private int level;
    public Option()
    {
    }
    public Option(Option other)
    {
      active = other.active;
      mode = other.mode;
      level = other.level;
    }
    public global::System.Boolean Active
    {
      get { return active; }
      set { active = value; }
    }
    public int Mode
    {
      get { return mode; }
      set { mode = value; }
    }
    public int Level
    {
      get { return level; }
      set { level = value; }
    }
    public virtual object Clone()
    {
      Option copy = new Option(this);
      return copy;
    }
    // The names that the game code reads; each is the field it stands for.
    [NotOnWire] public int LeaderUsn { get { return Mode; } set { Mode = value; } }
    [NotOnWire] public int PlayerBanker { get { return Level; } set { Level = value; } }
  }
  /// <summary>
  /// Holds the most state in this file: three ints, two bools, two lists, a FlagBatch, four Timing
  /// blocks and an Option, with each nested object created when its field is initialized.
  /// </summary>
  public class WorldState : System.ICloneable, IBinaryPacket
  {
    private int tick;
    private int revision;
    private global::System.Boolean ready;
    private global::System.Boolean paused;
    private int phase;
    private global::System.Collections.Generic.List<Marker> markers = new global::System.Collections.Generic.List<Marker>();
    private global::System.Collections.Generic.List<Geometry> geometries = new global::System.Collections.Generic.List<Geometry>();
    private FlagBatch batch = new FlagBatch();
    private Timing origin = new Timing();
    private Timing target = new Timing();
    private Timing velocity = new Timing();
    private Timing acceleration = new Timing();
    private Option options = new Option();
    public WorldState()
    {
    }
    /// <summary>
    /// The copy mixes depths: batch, the four Timing blocks and options are cloned, while markers
    /// and geometries become new lists over the same Marker and Geometry objects. Cloning batch
    /// still shares its Flags entries, as FlagBatch's copy does.
    /// </summary>
    public WorldState(WorldState other)
    {
      tick = other.tick;
      markers = new global::System.Collections.Generic.List<Marker>(other.markers);
      geometries = new global::System.Collections.Generic.List<Geometry>(other.geometries);
      batch = (FlagBatch)other.batch.Clone();
      revision = other.revision;
      ready = other.ready;
      paused = other.paused;
      phase = other.phase;
      origin = (Timing)other.origin.Clone();
      target = (Timing)other.target.Clone();
      velocity = (Timing)other.velocity.Clone();
      acceleration = (Timing)other.acceleration.Clone();
      options = (Option)other.options.Clone();
    }
    public int Tick
    {
      get { return tick; }
      set { tick = value; }
    }
    public global::System.Collections.Generic.List<Marker> Markers
    {
      get { return markers; }
      set { markers = value; }
    }
    public global::System.Collections.Generic.List<Geometry> Geometries
    {
      get { return geometries; }
      set { geometries = value; }
    }
    public FlagBatch Batch
    {
      get { return batch; }
      set { batch = value; }
    }
    public int Revision
    {
      get { return revision; }
      set { revision = value; }
    }
    public global::System.Boolean Ready
    {
      get { return ready; }
      set { ready = value; }
    }
    public global::System.Boolean Paused
    {
      get { return paused; }
      set { paused = value; }
    }
    public int Phase
    {
      get { return phase; }
      set { phase = value; }
    }
    public Timing Origin
    {
      get { return origin; }
      set { origin = value; }
    }
    public Timing Target
    {
      get { return target; }
      set { target = value; }
    }
    public Timing Velocity
    {
      get { return velocity; }
      set { velocity = value; }
    }
    public Timing Acceleration
    {
      get { return acceleration; }
      set { acceleration = value; }
    }
    public Option Options
    {
      get { return options; }
      set { options = value; }
    }
    public virtual object Clone()
    {
      WorldState copy = new WorldState(this);
      return copy;
    }
  }
  /// <summary>
  /// Six bools and five ints, all copied by value, so a Switches clone is fully independent of its
  /// source.
  /// </summary>
  public class Switches : System.ICloneable, IBinaryPacket
  {
    private global::System.Boolean isEnabled;
    private global::System.Boolean isVisible;
    private global::System.Boolean isLocked;
    private global::System.Boolean isHidden;
    private global::System.Boolean isFrozen;
    private global::System.Boolean isMuted;
    private int rank;
    private int priority;
    private int weight;
    private int score;
    private int bonus;
    public Switches()
    {
    }
    public Switches(Switches other)
    {
      isEnabled = other.isEnabled;
      isVisible = other.isVisible;
      isLocked = other.isLocked;
      isHidden = other.isHidden;
      isFrozen = other.isFrozen;
      isMuted = other.isMuted;
      rank = other.rank;
      priority = other.priority;
      weight = other.weight;
      score = other.score;
      bonus = other.bonus;
    }
    public global::System.Boolean IsEnabled
    {
      get { return isEnabled; }
      set { isEnabled = value; }
    }
    public global::System.Boolean IsVisible
    {
      get { return isVisible; }
      set { isVisible = value; }
    }
    public global::System.Boolean IsLocked
    {
      get { return isLocked; }
      set { isLocked = value; }
    }
    public global::System.Boolean IsHidden
    {
      get { return isHidden; }
      set { isHidden = value; }
    }
    public global::System.Boolean IsFrozen
    {
      get { return isFrozen; }
      set { isFrozen = value; }
    }
    public global::System.Boolean IsMuted
    {
      get { return isMuted; }
      set { isMuted = value; }
    }
    public int Rank
    {
      get { return rank; }
      set { rank = value; }
    }
    public int Priority
    {
      get { return priority; }
      set { priority = value; }
    }
    public int Weight
    {
      get { return weight; }
      set { weight = value; }
    }
    public int Score
    {
      get { return score; }
      set { score = value; }
    }
    public int Bonus
    {
      get { return bonus; }
      set { bonus = value; }
    }
    public virtual object Clone()
    {
      Switches copy = new Switches(this);
      return copy;
    }
  }
  public class Margins : System.ICloneable, IBinaryPacket
  {
    private int left;
    private int top;
    private int right;
    private int bottom;
    public Margins()
    {
    }
    public Margins(Margins other)
    {
      left = other.left;
      top = other.top;
      right = other.right;
      bottom = other.bottom;
    }
    public int Left
    {
      get { return left; }
      set { left = value; }
    }
    public int Top
    {
      get { return top; }
      set { top = value; }
    }
    public int Right
    {
      get { return right; }
      set { right = value; }
    }
    public int Bottom
    {
      get { return bottom; }
      set { bottom = value; }
    }
    public virtual object Clone()
    {
      Margins copy = new Margins(this);
      return copy;
    }
  }
  public class Measure : System.ICloneable, IBinaryPacket
  {
    private int index;
    private long duration;
    public Measure()
    {
    }
    public Measure(Measure other)
    {
      index = other.index;
      duration = other.duration;
    }
    public int Index
    {
      get { return index; }
      set { index = value; }
    }
    public long Duration
    {
      get { return duration; }
      set { duration = value; }
    }
    public virtual object Clone()
    {
      Measure copy = new Measure(this);
      return copy;
    }
  }
  public class MeasureList : System.ICloneable, IBinaryPacket
  {
    private global::System.Collections.Generic.List<Measure> measures = new global::System.Collections.Generic.List<Measure>();
    public MeasureList()
    {
    }
    public MeasureList(MeasureList other)
    {
      // Only the list is new; the Measure objects are shared with the source.
      measures = new global::System.Collections.Generic.List<Measure>(other.measures);
    }
    public global::System.Collections.Generic.List<Measure> Measures
    {
      get { return measures; }
      set { measures = value; }
    }
    public virtual object Clone()
    {
      MeasureList copy = new MeasureList(this);
      return copy;
    }
  }
  public class Token : System.ICloneable, IBinaryPacket
  {
    /// <summary>
    /// The field is named value, so the class writes this.value wherever the field is meant,
    /// keeping it apart from the setter's implicit value parameter.
    /// </summary>
    private int value;
    public Token()
    {
    }
    public Token(Token other)
    {
      this.value = other.value;
    }
    public int Value
    {
      get { return this.value; }
      set { this.value = value; }
    }
    public virtual object Clone()
    {
      Token copy = new Token(this);
      return copy;
    }
  }
  public class Pair2 : System.ICloneable, IBinaryPacket
  {
    private int first;
    private int second;
    public Pair2()
    {
    }
    public Pair2(Pair2 other)
    {
      first = other.first;
      second = other.second;
    }
    public int First
    {
      get { return first; }
      set { first = value; }
    }
    public int Second
    {
      get { return second; }
      set { second = value; }
    }
    public virtual object Clone()
    {
      Pair2 copy = new Pair2(this);
      return copy;
    }
  }
  public class PayloadList : System.ICloneable, IBinaryPacket
  {
    private global::System.Collections.Generic.List<ExtendedProfile> payloads = new global::System.Collections.Generic.List<ExtendedProfile>();
    public PayloadList()
    {
    }
    public PayloadList(PayloadList other)
    {
      // A new list over the same ExtendedProfile objects; unlike Bundle, this copy does not clone
      // the profiles.
      payloads = new global::System.Collections.Generic.List<ExtendedProfile>(other.payloads);
    }
    public global::System.Collections.Generic.List<ExtendedProfile> Payloads
    {
      get { return payloads; }
      set { payloads = value; }
    }
    public virtual object Clone()
    {
      PayloadList copy = new PayloadList(this);
      return copy;
    }
  }
  public class Handle : System.ICloneable, IBinaryPacket
  {
    private int id;
    public Handle()
    {
    }
    public Handle(Handle other)
    {
      id = other.id;
    }
    public int Id
    {
      get { return id; }
      set { id = value; }
    }
    public virtual object Clone()
    {
      Handle copy = new Handle(this);
      return copy;
    }
  }
  public class Slot : System.ICloneable, IBinaryPacket
  {
    private int index;
    public Slot()
    {
    }
    public Slot(Slot other)
    {
      index = other.index;
    }
    public int Index
    {
      get { return index; }
      set { index = value; }
    }
    public virtual object Clone()
    {
      Slot copy = new Slot(this);
      return copy;
    }
  }
  public class Badge : System.ICloneable, IBinaryPacket
  {
    private int level;
    public Badge()
    {
    }
    public Badge(Badge other)
    {
      level = other.level;
    }
    public int Level
    {
      get { return level; }
      set { level = value; }
    }
    public virtual object Clone()
    {
      Badge copy = new Badge(this);
      return copy;
    }
  }
}
