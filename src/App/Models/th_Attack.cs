/*
 * Defines plain data records and numbered message wrappers for a packet-based protocol. Each
 * record class keeps private fields behind get/set properties and implements ICloneable and
 * IBinaryPacket. In every record, Clone calls the copy constructor, so the two always copy the
 * same fields. Value fields and strings are assigned across, nested Size3D, Customer, VersionTag
 * and ImageInfo objects are copied through their own Clone, and collections are rebuilt as new
 * lists. The NetMessage subclasses cast an enum code to uint and pass it, with an IBinaryPacket
 * body, to the base constructor.
 */
using System;

namespace App.Models
{
	/// <summary>
	/// Snapshot record holding a Size3D, a label and a 64-bit version. A fresh instance starts with
	/// an empty label, version 0 and its own new Size3D.
	/// </summary>
	public class StateSnapshot2 : ICloneable, IBinaryPacket
	{
		public StateSnapshot2()
		{
		}

		/// <summary>
		/// Copies the source field by field. Items goes through Size3D.Clone, so the copy does not
		/// hold the source's Size3D reference. other.items must be non-null, or this throws
		/// NullReferenceException. The label string is shared, which cannot leak changes because
		/// .NET strings are immutable.
		/// </summary>
		public StateSnapshot2(StateSnapshot2 other)
		{
			this.items = (Size3D)other.items.Clone();
			this.label = other.label;
			this.version = other.version;
		}

		/// <summary>
		/// Returns and stores the live Size3D reference with no copy. Changes made through the
		/// getter's result alter this snapshot, and a Size3D assigned here stays shared with the
		/// caller until Clone is called.
		/// </summary>
		public Size3D Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		public string Label
		{
			get
			{
				return this.label;
			}
			set
			{
				this.label = value;
			}
		}

		public long Version
		{
			get
			{
				return this.version;
			}
			set
			{
				this.version = value;
			}
		}

		/// <summary>
		/// Delegates to the copy constructor and returns object, so callers cast back to
		/// StateSnapshot2. Because new StateSnapshot2(this) always builds this exact type, a
		/// subclass must override this virtual method to get a copy of its own type.
		/// </summary>
		public virtual object Clone()
		{
			StateSnapshot2 result = new StateSnapshot2(this);
			return result;
		}

		private long version;

		/// <summary>
		/// Initialized so that a default-built snapshot can be cloned without a null check. In the
		/// copy constructor this initializer runs first, and its object is then replaced by the
		/// clone.
		/// </summary>
		private Size3D items = new Size3D();

		private string label = string.Empty;
	}
	/// <summary>
	/// Message wrapper whose code comes from SlotKind. The packet parameter has no default, so
	/// every caller passes one explicitly.
	/// </summary>
	public class SlotEntry2 : NetMessage
	{
		public SlotEntry2()
		{
		}

		/// <summary>
		/// The enum is cast to uint before it reaches NetMessage, so CHANNEL_ANS_JOIN arrives at
		/// the base as 1604.
		/// </summary>
		public SlotEntry2(SlotEntry2.SlotKind kind, IBinaryPacket packet) : base((uint)kind, packet)
		{
		}

		/// <summary>
		/// Slot0 to Slot15 take 0 to 15 through implicit numbering. The named codes restart at 1600
		/// and count up by one, so CHANNEL_ANS_USERLIST_UPDATE is 1611. Inserting or reordering a
		/// member shifts every later value and therefore the uint handed to the base.
		/// </summary>
		public enum SlotKind
		{
			Slot0,
			Slot1,
			Slot2,
			Slot3,
			Slot4,
			Slot5,
			Slot6,
			Slot7,
			Slot8,
			Slot9,
			Slot10,
			Slot11,
			Slot12,
			Slot13,
			Slot14,
			Slot15,
			CHANNEL_ANS_CHANGEMONEY = 1600,
			CHANNEL_ANS_JACKPOTMONEY,
			CHANNEL_ANS_JACKPOTPRIZE,
			CHANNEL_ANS_JACKPOTSTATE,
			CHANNEL_ANS_JOIN,
			CHANNEL_ANS_LEAVE,
			CHANNEL_ANS_ROOMLIST_ALL,
			CHANNEL_ANS_ROOMLIST_DELETE,
			CHANNEL_ANS_ROOMLIST_UPDATE,
			CHANNEL_ANS_USERLIST_ALL,
			CHANNEL_ANS_USERLIST_DELETE,
			CHANNEL_ANS_USERLIST_UPDATE,
		}
	}
	/// <summary>
	/// Record with no fields. Its copy constructor copies nothing, and Clone just returns a new,
	/// empty MarkerRecord2.
	/// </summary>
	public class MarkerRecord2 : ICloneable, IBinaryPacket
	{
		public MarkerRecord2()
		{
		}

		public MarkerRecord2(MarkerRecord2 other)
		{
		}

		public virtual object Clone()
		{
			MarkerRecord2 result = new MarkerRecord2(this);
			return result;
		}
	}
	/// <summary>
	/// Record of a numeric priority and three strings. ComplexEntity keeps a linked list of these.
	/// </summary>
	public class AttributeItem : ICloneable, IBinaryPacket
	{
		public AttributeItem()
		{
		}

		/// <summary>
		/// Every field is an int or a string, so plain assignment already leaves the copy
		/// independent of the source.
		/// </summary>
		public AttributeItem(AttributeItem other)
		{
			this.priority = other.priority;
			this.name = other.name;
			this.category = other.category;
			this.description = other.description;
		}

		/// <summary>
		/// Stored as given; no range or ordering rule is applied to the priority here.
		/// </summary>
		public int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public string Category
		{
			get
			{
				return this.category;
			}
			set
			{
				this.category = value;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		public virtual object Clone()
		{
			AttributeItem result = new AttributeItem(this);
			return result;
		}

		private int priority;

		private string name = string.Empty;

		private string category = string.Empty;

		private string description = string.Empty;
	}
	/// <summary>
	/// Aggregate record made of scalars and strings, three nested objects and a linked list of
	/// AttributeItem. On copy the nested objects are cloned, while the list is rebuilt but its
	/// items are shared.
	/// </summary>
	public class ComplexEntity : ICloneable, IBinaryPacket
	{
		public ComplexEntity()
		{
		}

		/// <summary>
		/// Each field is set from the source alone, so the order of these assignments does not
		/// matter. Style, Items and Layout must all be non-null in the source, because each goes
		/// through its own Clone and is cast back. A Clone that returns another type would throw
		/// InvalidCastException here.
		/// </summary>
		public ComplexEntity(ComplexEntity other)
		{
			this.id = other.id;
			this.title = other.title;
			this.subtitle = other.subtitle;
			this.level = other.level;
			this.style = (Customer)other.style.Clone();
			this.rank = other.rank;
			this.items = (Size3D)other.items.Clone();
			this.layout = (VersionTag)other.layout.Clone();
			// The new LinkedList holds the same AttributeItem references in the same order. Adding
			// or removing nodes in the copy leaves the source list alone, but editing an item's
			// properties shows in both, since AttributeItem is a class. A null source list throws
			// ArgumentNullException.
			this.attributes = new System.Collections.Generic.LinkedList<AttributeItem>(other.attributes);
		}

		public int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public string Subtitle
		{
			get
			{
				return this.subtitle;
			}
			set
			{
				this.subtitle = value;
			}
		}

		public int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
			}
		}

		/// <summary>
		/// Like the other nested-object properties, this hands out and accepts the live Customer
		/// reference, so sharing only ends when the entity is cloned.
		/// </summary>
		public Customer Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}

		public int Rank
		{
			get
			{
				return this.rank;
			}
			set
			{
				this.rank = value;
			}
		}

		public Size3D Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		public VersionTag Layout
		{
			get
			{
				return this.layout;
			}
			set
			{
				this.layout = value;
			}
		}

		/// <summary>
		/// Exposes the live list. The setter replaces the reference without copying, and a null
		/// stored here makes the next copy construction throw.
		/// </summary>
		public System.Collections.Generic.LinkedList<AttributeItem> Attributes
		{
			get
			{
				return this.attributes;
			}
			set
			{
				this.attributes = value;
			}
		}

		public virtual object Clone()
		{
			ComplexEntity result = new ComplexEntity(this);
			return result;
		}

		private int id;

		private string title = string.Empty;

		private string subtitle = string.Empty;

		private int level;

		private Customer style = new Customer();

		private int rank;

		private Size3D items = new Size3D();

		private VersionTag layout = new VersionTag();

		/// <summary>
		/// Starts empty rather than null, so a default-built entity can be enumerated or copied at
		/// once.
		/// </summary>
		private System.Collections.Generic.LinkedList<AttributeItem> attributes = new System.Collections.Generic.LinkedList<AttributeItem>();
	}
	/// <summary>
	/// A signed amount paired with an unsigned offset. Both fields are values, so a copy shares
	/// nothing with its source.
	/// </summary>
	public class CountedPair : ICloneable, IBinaryPacket
	{
		public CountedPair()
		{
		}

		public CountedPair(CountedPair other)
		{
			this.amount = other.amount;
			this.offset = other.offset;
		}

		public int Amount
		{
			get
			{
				return this.amount;
			}
			set
			{
				this.amount = value;
			}
		}

		/// <summary>
		/// A uint, so negative values cannot be stored; casting -1 gives 4294967295.
		/// </summary>
		public uint Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public virtual object Clone()
		{
			CountedPair result = new CountedPair(this);
			return result;
		}

		private int amount;

		private uint offset;
	}
	/// <summary>
	/// Record with an index, flags, a 64-bit timestamp, a checksum and two nested objects. Nothing
	/// here computes or verifies the checksum; it is stored exactly as set.
	/// </summary>
	public class SizedRecord : ICloneable, IBinaryPacket
	{
		public SizedRecord()
		{
		}

		/// <summary>
		/// The four scalars are assigned. Style and Extra are cloned through their own Clone and
		/// must be non-null in the source.
		/// </summary>
		public SizedRecord(SizedRecord other)
		{
			this.index = other.index;
			this.flags = other.flags;
			this.timestamp = other.timestamp;
			this.checksum = other.checksum;
			this.style = (Customer)other.style.Clone();
			this.extra = (ImageInfo)other.extra.Clone();
		}

		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		public uint Flags
		{
			get
			{
				return this.flags;
			}
			set
			{
				this.flags = value;
			}
		}

		public long Timestamp
		{
			get
			{
				return this.timestamp;
			}
			set
			{
				this.timestamp = value;
			}
		}

		public uint Checksum
		{
			get
			{
				return this.checksum;
			}
			set
			{
				this.checksum = value;
			}
		}

		public Customer Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}

		/// <summary>
		/// Returns the live ImageInfo. Changes made through it affect this record, and after Clone
		/// they affect only the object they were made on.
		/// </summary>
		public ImageInfo Extra
		{
			get
			{
				return this.extra;
			}
			set
			{
				this.extra = value;
			}
		}

		public virtual object Clone()
		{
			SizedRecord result = new SizedRecord(this);
			return result;
		}

		private int index;

		private uint flags;

		private long timestamp;

		private uint checksum;

		private Customer style = new Customer();

		private ImageInfo extra = new ImageInfo();
	}
	/// <summary>
	/// Holds only three nested objects. Each copy clones all three, so all of them must be non-null
	/// in the source.
	/// </summary>
	public class TripleGroup : ICloneable, IBinaryPacket
	{
		public TripleGroup()
		{
		}

		public TripleGroup(TripleGroup other)
		{
			this.items = (Size3D)other.items.Clone();
			this.style = (Customer)other.style.Clone();
			this.layout = (VersionTag)other.layout.Clone();
		}

		public Size3D Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		public Customer Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}

		public VersionTag Layout
		{
			get
			{
				return this.layout;
			}
			set
			{
				this.layout = value;
			}
		}

		public virtual object Clone()
		{
			TripleGroup result = new TripleGroup(this);
			return result;
		}

		private Size3D items = new Size3D();

		private Customer style = new Customer();

		private VersionTag layout = new VersionTag();
	}
	/// <summary>
	/// A title and an order value, plus a nested Customer that is cloned on copy.
	/// </summary>
	public class LabeledGroup : ICloneable, IBinaryPacket
	{
		public LabeledGroup()
		{
		}

		/// <summary>
		/// Title is shared as an immutable string, Order is a value, and Style is cloned, so the
		/// copy holds no mutable object in common with the source.
		/// </summary>
		public LabeledGroup(LabeledGroup other)
		{
			this.title = other.title;
			this.order = other.order;
			this.style = (Customer)other.style.Clone();
		}

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public int Order
		{
			get
			{
				return this.order;
			}
			set
			{
				this.order = value;
			}
		}

		public Customer Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}

		public virtual object Clone()
		{
			LabeledGroup result = new LabeledGroup(this);
			return result;
		}

		private string title = string.Empty;

		private int order;

		private Customer style = new Customer();
	}
	/// <summary>
	/// A sequence number and a code, plus a cloned Customer and ImageInfo. These are the same
	/// nested pair SizedRecord carries.
	/// </summary>
	public class IndexedRecord : ICloneable, IBinaryPacket
	{
		public IndexedRecord()
		{
		}

		public IndexedRecord(IndexedRecord other)
		{
			this.sequence = other.sequence;
			this.code = other.code;
			this.style = (Customer)other.style.Clone();
			this.extra = (ImageInfo)other.extra.Clone();
		}

		public int Sequence
		{
			get
			{
				return this.sequence;
			}
			set
			{
				this.sequence = value;
			}
		}

		public string Code
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}

		public Customer Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
			}
		}

		public ImageInfo Extra
		{
			get
			{
				return this.extra;
			}
			set
			{
				this.extra = value;
			}
		}

		public virtual object Clone()
		{
			IndexedRecord result = new IndexedRecord(this);
			return result;
		}

		private int sequence;

		private string code = string.Empty;

		private Customer style = new Customer();

		private ImageInfo extra = new ImageInfo();
	}
	/// <summary>
	/// An unsigned weight with a string tag. The copy shares the immutable tag string.
	/// </summary>
	public class NamedValue : ICloneable, IBinaryPacket
	{
		public NamedValue()
		{
		}

		public NamedValue(NamedValue other)
		{
			this.weight = other.weight;
			this.tag = other.tag;
		}

		public uint Weight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.weight = value;
			}
		}

		public string Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		public virtual object Clone()
		{
			NamedValue result = new NamedValue(this);
			return result;
		}

		private uint weight;

		private string tag = string.Empty;
	}
	/// <summary>
	/// Message wrapper on ModeKind. The packet defaults to null, so a message can be built from a
	/// code alone, for example new ModeEntry(ModeKind.CONNECTION_ALIVE_CHECK_REQ).
	/// </summary>
	public class ModeEntry : NetMessage
	{
		public ModeEntry()
		{
		}

		public ModeEntry(ModeEntry.ModeKind kind, IBinaryPacket packet = null) : base((uint)kind, packet)
		{
		}

		/// <summary>
		/// Mode0 to Mode9 are 0 to 9. The named codes run from 1000, so
		/// CONNECTION_FORCE_ROOM_ADDRESS_REQ is 1005 and MatchedTNMTRoom is 1006. KindCode has a
		/// member with the same name at 1104, so the two cannot be matched by name.
		/// </summary>
		public enum ModeKind
		{
			Mode0,
			Mode1,
			Mode2,
			Mode3,
			Mode4,
			Mode5,
			Mode6,
			Mode7,
			Mode8,
			Mode9,
			CONNECTION_ALIVE_CHECK_REQ = 1000,
			CONNECTION_CREATE_SESSION_REQ,
			CONNECTION_FORCE_ADDRESS_SET_REQ,
			CONNECTION_FORCE_LOBBY_ADDRESS_REQ,
			CONNECTION_FORCE_MATCHED_ROOM_REQ,
			CONNECTION_FORCE_ROOM_ADDRESS_REQ,
			MatchedTNMTRoom,
		}
	}
	/// <summary>
	/// Stateless record. Copying and cloning only produce a new empty instance.
	/// </summary>
	public class PlainRecord : ICloneable, IBinaryPacket
	{
		public PlainRecord()
		{
		}

		public PlainRecord(PlainRecord other)
		{
		}

		public virtual object Clone()
		{
			PlainRecord result = new PlainRecord(this);
			return result;
		}
	}
	/// <summary>
	/// A width, a height, a nested Size3D and a caption. Only the Size3D needs cloning, so it must
	/// be non-null in the source.
	/// </summary>
	public class FlaggedRecord : ICloneable, IBinaryPacket
	{
		public FlaggedRecord()
		{
		}

		public FlaggedRecord(FlaggedRecord other)
		{
			this.width = other.width;
			this.height = other.height;
			this.items = (Size3D)other.items.Clone();
			this.caption = other.caption;
		}

		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		public int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		public Size3D Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		public string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		public virtual object Clone()
		{
			FlaggedRecord result = new FlaggedRecord(this);
			return result;
		}

		private int width;

		private int height;

		private Size3D items = new Size3D();

		private string caption = string.Empty;
	}
	/// <summary>
	/// Holds a single int score, carried across unchanged by the copy constructor and Clone.
	/// </summary>
	public class ScoreRecord2 : ICloneable, IBinaryPacket
	{
		public ScoreRecord2()
		{
		}

		public ScoreRecord2(ScoreRecord2 other)
		{
			this.score = other.score;
		}

		public int Score
		{
			get
			{
				return this.score;
			}
			set
			{
				this.score = value;
			}
		}

		public virtual object Clone()
		{
			ScoreRecord2 result = new ScoreRecord2(this);
			return result;
		}

		private int score;
	}
	/// <summary>
	/// Single-int record; a copy is independent because the only field is a value.
	/// </summary>
	public class LevelRecord : ICloneable, IBinaryPacket
	{
		public LevelRecord()
		{
		}

		public LevelRecord(LevelRecord other)
		{
			this.level = other.level;
		}

		public int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
			}
		}

		public virtual object Clone()
		{
			LevelRecord result = new LevelRecord(this);
			return result;
		}

		private int level;
	}
	/// <summary>
	/// Single-int rank record. Clone returns a new RankRecord with the same value.
	/// </summary>
	public class RankRecord : ICloneable, IBinaryPacket
	{
		public RankRecord()
		{
		}

		public RankRecord(RankRecord other)
		{
			this.rank = other.rank;
		}

		public int Rank
		{
			get
			{
				return this.rank;
			}
			set
			{
				this.rank = value;
			}
		}

		public virtual object Clone()
		{
			RankRecord result = new RankRecord(this);
			return result;
		}

		private int rank;
	}
	/// <summary>
	/// Holds one signed int weight, unlike NamedValue, whose weight is a uint.
	/// </summary>
	public class WeightRecord2 : ICloneable, IBinaryPacket
	{
		public WeightRecord2()
		{
		}

		public WeightRecord2(WeightRecord2 other)
		{
			this.weight = other.weight;
		}

		public int Weight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.weight = value;
			}
		}

		public virtual object Clone()
		{
			WeightRecord2 result = new WeightRecord2(this);
			return result;
		}

		private int weight;
	}
	/// <summary>
	/// Single-int depth record, copied by value.
	/// </summary>
	public class DepthRecord : ICloneable, IBinaryPacket
	{
		public DepthRecord()
		{
		}

		public DepthRecord(DepthRecord other)
		{
			this.depth = other.depth;
		}

		public int Depth
		{
			get
			{
				return this.depth;
			}
			set
			{
				this.depth = value;
			}
		}

		public virtual object Clone()
		{
			DepthRecord result = new DepthRecord(this);
			return result;
		}

		private int depth;
	}
	/// <summary>
	/// An unsigned offset paired with a string label. The label is shared on copy and the offset is
	/// copied.
	/// </summary>
	public class OffsetLabel : ICloneable, IBinaryPacket
	{
		public OffsetLabel()
		{
		}

		public OffsetLabel(OffsetLabel other)
		{
			this.offset = other.offset;
			this.label = other.label;
		}

		public uint Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public string Label
		{
			get
			{
				return this.label;
			}
			set
			{
				this.label = value;
			}
		}

		public virtual object Clone()
		{
			OffsetLabel result = new OffsetLabel(this);
			return result;
		}

		private uint offset;

		private string label = string.Empty;
	}
	/// <summary>
	/// Message wrapper on KindCode. As in ModeEntry, the packet is optional and defaults to null.
	/// </summary>
	public class KindEntry : NetMessage
	{
		public KindEntry()
		{
		}

		public KindEntry(KindEntry.KindCode kind, IBinaryPacket packet = null) : base((uint)kind, packet)
		{
		}

		/// <summary>
		/// Code0 to Code9 are 0 to 9. The named codes run from 1100, which makes
		/// CONNECTION_DISCONNECT_NTF 1102 and ServerShutdown 1105. Each named block in this file
		/// sits in its own hundred, while the low placeholder values overlap across all the enums.
		/// </summary>
		public enum KindCode
		{
			Code0,
			Code1,
			Code2,
			Code3,
			Code4,
			Code5,
			Code6,
			Code7,
			Code8,
			Code9,
			CONNECTION_ALIVE_CHECK_ANS = 1100,
			CONNECTION_CREATE_SESSION_ANS,
			CONNECTION_DISCONNECT_NTF,
			CONNECTION_FORCE_ADDRESS_SET_ANS,
			MatchedTNMTRoom,
			ServerShutdown,
		}
	}
	/// <summary>
	/// Two ints, a uint flags value and a list of uint values.
	/// </summary>
	public class ListRecord : ICloneable, IBinaryPacket
	{
		public ListRecord()
		{
		}

		public ListRecord(ListRecord other)
		{
			this.first = other.first;
			this.second = other.second;
			this.flags = other.flags;
			// Builds a new List<uint> filled with the source values. Because uint is a value type,
			// later edits to either list never reach the other. A null source list throws
			// ArgumentNullException.
			this.values = new System.Collections.Generic.List<uint>(other.values);
		}

		public int First
		{
			get
			{
				return this.first;
			}
			set
			{
				this.first = value;
			}
		}

		public int Second
		{
			get
			{
				return this.second;
			}
			set
			{
				this.second = value;
			}
		}

		public uint Flags
		{
			get
			{
				return this.flags;
			}
			set
			{
				this.flags = value;
			}
		}

		/// <summary>
		/// Returns the live list. Adding to it changes this record directly, with no copy taken.
		/// </summary>
		public System.Collections.Generic.List<uint> Values
		{
			get
			{
				return this.values;
			}
			set
			{
				this.values = value;
			}
		}

		public virtual object Clone()
		{
			ListRecord result = new ListRecord(this);
			return result;
		}

		private int first;

		private int second;

		private uint flags;

		private System.Collections.Generic.List<uint> values = new System.Collections.Generic.List<uint>();
	}
	/// <summary>
	/// Empty record; Clone only returns a new BareRecord.
	/// </summary>
	public class BareRecord : ICloneable, IBinaryPacket
	{
		public BareRecord()
		{
		}

		public BareRecord(BareRecord other)
		{
		}

		public virtual object Clone()
		{
			BareRecord result = new BareRecord(this);
			return result;
		}
	}
	/// <summary>
	/// Wraps one Size3D, which is cloned on copy and must therefore be non-null in the source.
	/// </summary>
	public class GroupRecord : ICloneable, IBinaryPacket
	{
		public GroupRecord()
		{
		}

		public GroupRecord(GroupRecord other)
		{
			this.items = (Size3D)other.items.Clone();
		}

		public Size3D Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		public virtual object Clone()
		{
			GroupRecord result = new GroupRecord(this);
			return result;
		}

		private Size3D items = new Size3D();
	}
	/// <summary>
	/// Same shape as SizedRecord without the nested objects, and with Count in place of Flags. All
	/// its fields are values, so the copy stands alone.
	/// </summary>
	public class SizedStamp : ICloneable, IBinaryPacket
	{
		public SizedStamp()
		{
		}

		public SizedStamp(SizedStamp other)
		{
			this.index = other.index;
			this.count = other.count;
			this.timestamp = other.timestamp;
			this.checksum = other.checksum;
		}

		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		public uint Count
		{
			get
			{
				return this.count;
			}
			set
			{
				this.count = value;
			}
		}

		public long Timestamp
		{
			get
			{
				return this.timestamp;
			}
			set
			{
				this.timestamp = value;
			}
		}

		public uint Checksum
		{
			get
			{
				return this.checksum;
			}
			set
			{
				this.checksum = value;
			}
		}

		public virtual object Clone()
		{
			SizedStamp result = new SizedStamp(this);
			return result;
		}

		private int index;

		private uint count;

		private long timestamp;

		private uint checksum;
	}
	/// <summary>
	/// Same fields as CountedPair, but the two are distinct types, so neither can be cast to the
	/// other.
	/// </summary>
	public class PairRecord2 : ICloneable, IBinaryPacket
	{
		public PairRecord2()
		{
		}

		public PairRecord2(PairRecord2 other)
		{
			this.amount = other.amount;
			this.offset = other.offset;
		}

		public int Amount
		{
			get
			{
				return this.amount;
			}
			set
			{
				this.amount = value;
			}
		}

		public uint Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public virtual object Clone()
		{
			PairRecord2 result = new PairRecord2(this);
			return result;
		}

		private int amount;

		private uint offset;
	}
	/// <summary>
	/// Message wrapper on StateCode. The packet argument is required, as in SlotEntry2.
	/// </summary>
	public class StateEntry : NetMessage
	{
		public StateEntry()
		{
		}

		public StateEntry(StateEntry.StateCode kind, IBinaryPacket packet) : base((uint)kind, packet)
		{
		}

		/// <summary>
		/// State0 to State5 are 0 to 5, and InitChannel is 1300. PhaseCode also has an InitChannel,
		/// at 1200, so the name alone does not fix the value.
		/// </summary>
		public enum StateCode
		{
			State0,
			State1,
			State2,
			State3,
			State4,
			State5,
			InitChannel = 1300,
		}
	}
	/// <summary>
	/// Holds one int tag. TagRecord.Tag is numeric, while NamedValue.Tag is a string.
	/// </summary>
	public class TagRecord : ICloneable, IBinaryPacket
	{
		public TagRecord()
		{
		}

		public TagRecord(TagRecord other)
		{
			this.tag = other.tag;
		}

		public int Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		public virtual object Clone()
		{
			TagRecord result = new TagRecord(this);
			return result;
		}

		private int tag;
	}
	/// <summary>
	/// Single-int rating, copied by value.
	/// </summary>
	public class RatingRecord : ICloneable, IBinaryPacket
	{
		public RatingRecord()
		{
		}

		public RatingRecord(RatingRecord other)
		{
			this.rating = other.rating;
		}

		public int Rating
		{
			get
			{
				return this.rating;
			}
			set
			{
				this.rating = value;
			}
		}

		public virtual object Clone()
		{
			RatingRecord result = new RatingRecord(this);
			return result;
		}

		private int rating;
	}
	/// <summary>
	/// Two signed measures and three unsigned ones. None of the values is derived from the others;
	/// each is stored as set.
	/// </summary>
	public class MeasureRecord : ICloneable, IBinaryPacket
	{
		public MeasureRecord()
		{
		}

		public MeasureRecord(MeasureRecord other)
		{
			this.length = other.length;
			this.height = other.height;
			this.mass = other.mass;
			this.volume = other.volume;
			this.density = other.density;
		}

		public int Length
		{
			get
			{
				return this.length;
			}
			set
			{
				this.length = value;
			}
		}

		public int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		public uint Mass
		{
			get
			{
				return this.mass;
			}
			set
			{
				this.mass = value;
			}
		}

		public uint Volume
		{
			get
			{
				return this.volume;
			}
			set
			{
				this.volume = value;
			}
		}

		public uint Density
		{
			get
			{
				return this.density;
			}
			set
			{
				this.density = value;
			}
		}

		public virtual object Clone()
		{
			MeasureRecord result = new MeasureRecord(this);
			return result;
		}

		private int length;

		private int height;

		private uint mass;

		private uint volume;

		private uint density;
	}
	/// <summary>
	/// Holds one int identifier, copied by value.
	/// </summary>
	public class IdRecord : ICloneable, IBinaryPacket
	{
		public IdRecord()
		{
		}

		public IdRecord(IdRecord other)
		{
			this.identifier = other.identifier;
		}

		public int Identifier
		{
			get
			{
				return this.identifier;
			}
			set
			{
				this.identifier = value;
			}
		}

		public virtual object Clone()
		{
			IdRecord result = new IdRecord(this);
			return result;
		}

		private int identifier;
	}
	/// <summary>
	/// Message wrapper on PhaseCode with an optional packet that defaults to null.
	/// </summary>
	public class PhaseEntry : NetMessage
	{
		public PhaseEntry()
		{
		}

		public PhaseEntry(PhaseEntry.PhaseCode kind, IBinaryPacket packet = null) : base((uint)kind, packet)
		{
		}

		/// <summary>
		/// Phase0 to Phase5 are 0 to 5. InitChannel is 1200, and the LOGIN answers follow as 1201,
		/// 1202 and 1203.
		/// </summary>
		public enum PhaseCode
		{
			Phase0,
			Phase1,
			Phase2,
			Phase3,
			Phase4,
			Phase5,
			InitChannel = 1200,
			LOGIN_INIT_LOBBY_ANS,
			LOGIN_INIT_ROOM_ANS,
			LOGIN_MATCHED_ROOM_ANS,
		}
	}
	/// <summary>
	/// An int code with three strings. All strings start empty, so a default instance has no nulls.
	/// </summary>
	public class TextRecord2 : ICloneable, IBinaryPacket
	{
		public TextRecord2()
		{
		}

		public TextRecord2(TextRecord2 other)
		{
			this.code = other.code;
			this.title = other.title;
			this.summary = other.summary;
			this.notes = other.notes;
		}

		public int Code
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public string Summary
		{
			get
			{
				return this.summary;
			}
			set
			{
				this.summary = value;
			}
		}

		public string Notes
		{
			get
			{
				return this.notes;
			}
			set
			{
				this.notes = value;
			}
		}

		public virtual object Clone()
		{
			TextRecord2 result = new TextRecord2(this);
			return result;
		}

		private int code;

		private string title = string.Empty;

		private string summary = string.Empty;

		private string notes = string.Empty;
	}
	/// <summary>
	/// Two ints and a name; the copy assigns each of them directly.
	/// </summary>
	public class NamedCounter2 : ICloneable, IBinaryPacket
	{
		public NamedCounter2()
		{
		}

		public NamedCounter2(NamedCounter2 other)
		{
			this.major = other.major;
			this.minor = other.minor;
			this.name = other.name;
		}

		public int Major
		{
			get
			{
				return this.major;
			}
			set
			{
				this.major = value;
			}
		}

		public int Minor
		{
			get
			{
				return this.minor;
			}
			set
			{
				this.minor = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public virtual object Clone()
		{
			NamedCounter2 result = new NamedCounter2(this);
			return result;
		}

		private int major;

		private int minor;

		private string name = string.Empty;
	}
	/// <summary>
	/// Two ints and three strings. Year and Month are plain ints with no range check, so values
	/// such as 0 or 13 are stored as given.
	/// </summary>
	public class LabelledRecord : ICloneable, IBinaryPacket
	{
		public LabelledRecord()
		{
		}

		public LabelledRecord(LabelledRecord other)
		{
			this.year = other.year;
			this.month = other.month;
			this.street = other.street;
			this.city = other.city;
			this.country = other.country;
		}

		public int Year
		{
			get
			{
				return this.year;
			}
			set
			{
				this.year = value;
			}
		}

		public int Month
		{
			get
			{
				return this.month;
			}
			set
			{
				this.month = value;
			}
		}

		public string Street
		{
			get
			{
				return this.street;
			}
			set
			{
				this.street = value;
			}
		}

		public string City
		{
			get
			{
				return this.city;
			}
			set
			{
				this.city = value;
			}
		}

		public string Country
		{
			get
			{
				return this.country;
			}
			set
			{
				this.country = value;
			}
		}

		public virtual object Clone()
		{
			LabelledRecord result = new LabelledRecord(this);
			return result;
		}

		private int year;

		private int month;

		private string street = string.Empty;

		private string city = string.Empty;

		private string country = string.Empty;
	}
	/// <summary>
	/// Two ints with a text string, copied field by field.
	/// </summary>
	public class ValueLabel : ICloneable, IBinaryPacket
	{
		public ValueLabel()
		{
		}

		public ValueLabel(ValueLabel other)
		{
			this.left = other.left;
			this.right = other.right;
			this.text = other.text;
		}

		public int Left
		{
			get
			{
				return this.left;
			}
			set
			{
				this.left = value;
			}
		}

		public int Right
		{
			get
			{
				return this.right;
			}
			set
			{
				this.right = value;
			}
		}

		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public virtual object Clone()
		{
			ValueLabel result = new ValueLabel(this);
			return result;
		}

		private int left;

		private int right;

		private string text = string.Empty;
	}
	/// <summary>
	/// Message wrapper on ChannelCode with a required packet. WebCall is 1400 here while
	/// LayerCode.WebCall is 1500, so the uint passed to NetMessage tells the two apart.
	/// </summary>
	public class ChannelEntry : NetMessage
	{
		public ChannelEntry()
		{
		}

		public ChannelEntry(ChannelEntry.ChannelCode kind, IBinaryPacket packet) : base((uint)kind, packet)
		{
		}

		public enum ChannelCode
		{
			Channel0,
			Channel1,
			Channel2,
			Channel3,
			WebCall = 1400,
		}
	}
	/// <summary>
	/// Message wrapper on LayerCode, built the same way as ChannelEntry. Its only named code is
	/// WebCall at 1500.
	/// </summary>
	public class LayerEntry : NetMessage
	{
		public LayerEntry()
		{
		}

		public LayerEntry(LayerEntry.LayerCode kind, IBinaryPacket packet) : base((uint)kind, packet)
		{
		}

		public enum LayerCode
		{
			Layer0,
			Layer1,
			Layer2,
			Layer3,
			WebCall = 1500,
		}
	}
	/// <summary>
	/// Three strings, a 64-bit Mobile and three ints. Every string is shared with the source on
	/// copy and every number is copied.
	/// </summary>
	public class ContactRecord2 : ICloneable, IBinaryPacket
	{
		public ContactRecord2()
		{
		}

		public ContactRecord2(ContactRecord2 other)
		{
			this.firstName = other.firstName;
			this.lastName = other.lastName;
			this.email = other.email;
			this.mobile = other.mobile;
			this.priority = other.priority;
			this.sequence = other.sequence;
			this.tier = other.tier;
		}

		public string FirstName
		{
			get
			{
				return this.firstName;
			}
			set
			{
				this.firstName = value;
			}
		}

		public string LastName
		{
			get
			{
				return this.lastName;
			}
			set
			{
				this.lastName = value;
			}
		}

		public string Email
		{
			get
			{
				return this.email;
			}
			set
			{
				this.email = value;
			}
		}

		public long Mobile
		{
			get
			{
				return this.mobile;
			}
			set
			{
				this.mobile = value;
			}
		}

		public int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		public int Sequence
		{
			get
			{
				return this.sequence;
			}
			set
			{
				this.sequence = value;
			}
		}

		public int Tier
		{
			get
			{
				return this.tier;
			}
			set
			{
				this.tier = value;
			}
		}

		public virtual object Clone()
		{
			ContactRecord2 result = new ContactRecord2(this);
			return result;
		}

		private string firstName = string.Empty;

		private string lastName = string.Empty;

		private string email = string.Empty;

		private long mobile;

		private int priority;

		private int sequence;

		private int tier;
	}
	/// <summary>
	/// Two ints and six strings, all starting empty or zero. Floor and Number are not checked
	/// against any range.
	/// </summary>
	public class AddressRecord : ICloneable, IBinaryPacket
	{
		public AddressRecord()
		{
		}

		public AddressRecord(AddressRecord other)
		{
			this.number = other.number;
			this.street = other.street;
			this.floor = other.floor;
			this.city = other.city;
			this.region = other.region;
			this.postCode = other.postCode;
			this.country = other.country;
			this.notes = other.notes;
		}

		public int Number
		{
			get
			{
				return this.number;
			}
			set
			{
				this.number = value;
			}
		}

		public string Street
		{
			get
			{
				return this.street;
			}
			set
			{
				this.street = value;
			}
		}

		public int Floor
		{
			get
			{
				return this.floor;
			}
			set
			{
				this.floor = value;
			}
		}

		public string City
		{
			get
			{
				return this.city;
			}
			set
			{
				this.city = value;
			}
		}

		public string Region
		{
			get
			{
				return this.region;
			}
			set
			{
				this.region = value;
			}
		}

		public string PostCode
		{
			get
			{
				return this.postCode;
			}
			set
			{
				this.postCode = value;
			}
		}

		public string Country
		{
			get
			{
				return this.country;
			}
			set
			{
				this.country = value;
			}
		}

		public string Notes
		{
			get
			{
				return this.notes;
			}
			set
			{
				this.notes = value;
			}
		}

		public virtual object Clone()
		{
			AddressRecord result = new AddressRecord(this);
			return result;
		}

		private int number;

		private string street = string.Empty;

		private int floor;

		private string city = string.Empty;

		private string region = string.Empty;

		private string postCode = string.Empty;

		private string country = string.Empty;

		private string notes = string.Empty;
	}
	/// <summary>
	/// An int id, two int date parts and six strings. The copy constructor assigns all nine fields.
	/// </summary>
	public class PersonRecord : ICloneable, IBinaryPacket
	{
		public PersonRecord()
		{
		}

		public PersonRecord(PersonRecord other)
		{
			this.id = other.id;
			this.title = other.title;
			this.forename = other.forename;
			this.surname = other.surname;
			this.nickname = other.nickname;
			this.year = other.year;
			this.month = other.month;
			this.gender = other.gender;
			this.occupation = other.occupation;
		}

		public int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public string Forename
		{
			get
			{
				return this.forename;
			}
			set
			{
				this.forename = value;
			}
		}

		public string Surname
		{
			get
			{
				return this.surname;
			}
			set
			{
				this.surname = value;
			}
		}

		public string Nickname
		{
			get
			{
				return this.nickname;
			}
			set
			{
				this.nickname = value;
			}
		}

		public int Year
		{
			get
			{
				return this.year;
			}
			set
			{
				this.year = value;
			}
		}

		public int Month
		{
			get
			{
				return this.month;
			}
			set
			{
				this.month = value;
			}
		}

		public string Gender
		{
			get
			{
				return this.gender;
			}
			set
			{
				this.gender = value;
			}
		}

		public string Occupation
		{
			get
			{
				return this.occupation;
			}
			set
			{
				this.occupation = value;
			}
		}

		public virtual object Clone()
		{
			PersonRecord result = new PersonRecord(this);
			return result;
		}

		private int id;

		private string title = string.Empty;

		private string forename = string.Empty;

		private string surname = string.Empty;

		private string nickname = string.Empty;

		private int year;

		private int month;

		private string gender = string.Empty;

		private string occupation = string.Empty;
	}
	/// <summary>
	/// Hour, minute and second are separate ints next to a 64-bit tick count and a zone string.
	/// Nothing keeps them consistent with each other or within clock ranges.
	/// </summary>
	public class TimedRecord2 : ICloneable, IBinaryPacket
	{
		public TimedRecord2()
		{
		}

		public TimedRecord2(TimedRecord2 other)
		{
			this.hour = other.hour;
			this.minute = other.minute;
			this.second = other.second;
			this.ticks = other.ticks;
			this.zone = other.zone;
		}

		public int Hour
		{
			get
			{
				return this.hour;
			}
			set
			{
				this.hour = value;
			}
		}

		public int Minute
		{
			get
			{
				return this.minute;
			}
			set
			{
				this.minute = value;
			}
		}

		public int Second
		{
			get
			{
				return this.second;
			}
			set
			{
				this.second = value;
			}
		}

		public long Ticks
		{
			get
			{
				return this.ticks;
			}
			set
			{
				this.ticks = value;
			}
		}

		public string Zone
		{
			get
			{
				return this.zone;
			}
			set
			{
				this.zone = value;
			}
		}

		public virtual object Clone()
		{
			TimedRecord2 result = new TimedRecord2(this);
			return result;
		}

		private int hour;

		private int minute;

		private int second;

		private long ticks;

		private string zone = string.Empty;
	}
	/// <summary>
	/// Seven ints and string fields describing a product. Stock and Reorder are independent values,
	/// and nothing here compares them.
	/// </summary>
	public class ProductRecord : ICloneable, IBinaryPacket
	{
		public ProductRecord()
		{
		}

		public ProductRecord(ProductRecord other)
		{
			this.quantity = other.quantity;
			this.discount = other.discount;
			this.stock = other.stock;
			this.reorder = other.reorder;
			this.brand = other.brand;
			this.weight = other.weight;
			this.model = other.model;
			this.colour = other.colour;
			this.rating = other.rating;
		}

		public int Quantity
		{
			get
			{
				return this.quantity;
			}
			set
			{
				this.quantity = value;
			}
		}

		public int Discount
		{
			get
			{
				return this.discount;
			}
			set
			{
				this.discount = value;
			}
		}

		public int Stock
		{
			get
			{
				return this.stock;
			}
			set
			{
				this.stock = value;
			}
		}

		public int Reorder
		{
			get
			{
				return this.reorder;
			}
			set
			{
				this.reorder = value;
			}
		}

		public string Brand
		{
			get
			{
				return this.brand;
			}
			set
			{
				this.brand = value;
			}
		}

		public int Weight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.weight = value;
			}
		}

		public string Model
		{
			get
			{
				return this.model;
			}
			set
			{
				this.model = value;
			}
		}

		public string Colour
		{
			get
			{
				return this.colour;
			}
			set
			{
				this.colour = value;
			}
		}

		public int Rating
		{
			get
			{
				return this.rating;
			}
			set
			{
				this.rating = value;
			}
		}

		public virtual object Clone()
		{
			ProductRecord result = new ProductRecord(this);
			return result;
		}

		private int quantity;

		private int discount;

		private int stock;

		private int reorder;

		private string brand = string.Empty;

		private int weight;

		private string model = string.Empty;

		private string colour = string.Empty;

		private int rating;
	}
	/// <summary>
	/// A string reference, a quantity, two strings and a 64-bit creation tick count, all copied
	/// directly.
	/// </summary>
	public class OrderRecord : ICloneable, IBinaryPacket
	{
		public OrderRecord()
		{
		}

		public OrderRecord(OrderRecord other)
		{
			this.reference = other.reference;
			this.quantity = other.quantity;
			this.status = other.status;
			this.channel = other.channel;
			this.createdTicks = other.createdTicks;
		}

		public string Reference
		{
			get
			{
				return this.reference;
			}
			set
			{
				this.reference = value;
			}
		}

		public int Quantity
		{
			get
			{
				return this.quantity;
			}
			set
			{
				this.quantity = value;
			}
		}

		public string Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		public string Channel
		{
			get
			{
				return this.channel;
			}
			set
			{
				this.channel = value;
			}
		}

		public long CreatedTicks
		{
			get
			{
				return this.createdTicks;
			}
			set
			{
				this.createdTicks = value;
			}
		}

		public virtual object Clone()
		{
			OrderRecord result = new OrderRecord(this);
			return result;
		}

		private string reference = string.Empty;

		private int quantity;

		private string status = string.Empty;

		private string channel = string.Empty;

		private long createdTicks;
	}
	/// <summary>
	/// Three int counters and five strings. Copies and cloning assign every field across.
	/// </summary>
	public class InvoiceRecord : ICloneable, IBinaryPacket
	{
		public InvoiceRecord()
		{
		}

		public InvoiceRecord(InvoiceRecord other)
		{
			this.number = other.number;
			this.copies = other.copies;
			this.pages = other.pages;
			this.vendor = other.vendor;
			this.buyer = other.buyer;
			this.currency = other.currency;
			this.terms = other.terms;
			this.remarks = other.remarks;
		}

		public int Number
		{
			get
			{
				return this.number;
			}
			set
			{
				this.number = value;
			}
		}

		public int Copies
		{
			get
			{
				return this.copies;
			}
			set
			{
				this.copies = value;
			}
		}

		public int Pages
		{
			get
			{
				return this.pages;
			}
			set
			{
				this.pages = value;
			}
		}

		public string Vendor
		{
			get
			{
				return this.vendor;
			}
			set
			{
				this.vendor = value;
			}
		}

		public string Buyer
		{
			get
			{
				return this.buyer;
			}
			set
			{
				this.buyer = value;
			}
		}

		public string Currency
		{
			get
			{
				return this.currency;
			}
			set
			{
				this.currency = value;
			}
		}

		public string Terms
		{
			get
			{
				return this.terms;
			}
			set
			{
				this.terms = value;
			}
		}

		public string Remarks
		{
			get
			{
				return this.remarks;
			}
			set
			{
				this.remarks = value;
			}
		}

		public virtual object Clone()
		{
			InvoiceRecord result = new InvoiceRecord(this);
			return result;
		}

		private int number;

		private int copies;

		private int pages;

		private string vendor = string.Empty;

		private string buyer = string.Empty;

		private string currency = string.Empty;

		private string terms = string.Empty;

		private string remarks = string.Empty;
	}
	/// <summary>
	/// Record holding two linked lists, a 64-bit balance, int limit, tier and status, and a cloned
	/// Size3D.
	/// </summary>
	public class AccountRecord : ICloneable, IBinaryPacket
	{
		public AccountRecord()
		{
		}

		/// <summary>
		/// Each list is rebuilt from its source in the same order, so adding or removing nodes in
		/// one record leaves the other alone. Items is cloned and must be non-null. A null list in
		/// the source throws ArgumentNullException.
		/// </summary>
		public AccountRecord(AccountRecord other)
		{
			this.number = other.number;
			this.year = other.year;
			this.month = other.month;
			this.entries = new System.Collections.Generic.LinkedList<Slot3>(other.entries);
			this.links = new System.Collections.Generic.LinkedList<Entry2>(other.links);
			this.balance = other.balance;
			this.limit = other.limit;
			this.tier = other.tier;
			this.items = (Size3D)other.items.Clone();
			this.status = other.status;
		}

		public int Number
		{
			get
			{
				return this.number;
			}
			set
			{
				this.number = value;
			}
		}

		public int Year
		{
			get
			{
				return this.year;
			}
			set
			{
				this.year = value;
			}
		}

		public int Month
		{
			get
			{
				return this.month;
			}
			set
			{
				this.month = value;
			}
		}

		public System.Collections.Generic.LinkedList<Slot3> Entries
		{
			get
			{
				return this.entries;
			}
			set
			{
				this.entries = value;
			}
		}

		public System.Collections.Generic.LinkedList<Entry2> Links
		{
			get
			{
				return this.links;
			}
			set
			{
				this.links = value;
			}
		}

		/// <summary>
		/// A long, so the balance can exceed the int range used by Limit. No check ties Balance to
		/// Limit.
		/// </summary>
		public long Balance
		{
			get
			{
				return this.balance;
			}
			set
			{
				this.balance = value;
			}
		}

		public int Limit
		{
			get
			{
				return this.limit;
			}
			set
			{
				this.limit = value;
			}
		}

		public int Tier
		{
			get
			{
				return this.tier;
			}
			set
			{
				this.tier = value;
			}
		}

		public Size3D Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		public int Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		public virtual object Clone()
		{
			AccountRecord result = new AccountRecord(this);
			return result;
		}

		private int number;

		private int year;

		private int month;

		/// <summary>
		/// Both lists start empty rather than null, so a default-built record can be copied
		/// straight away.
		/// </summary>
		private System.Collections.Generic.LinkedList<Slot3> entries = new System.Collections.Generic.LinkedList<Slot3>();

		private System.Collections.Generic.LinkedList<Entry2> links = new System.Collections.Generic.LinkedList<Entry2>();

		private long balance;

		private int limit;

		private int tier;

		private Size3D items = new Size3D();

		private int status;
	}
}
