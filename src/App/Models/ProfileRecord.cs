/*
 * Holds a long, flat record of ints, 64-bit values, strings and flags, together with one nested
 * Grid, and copies it through a copy constructor and a virtual Clone. Only the Grid is cloned.
 * Every other field is a value type or an immutable string, so a copy made here is fully
 * independent of its source. ExtendedProfile derives from this class and calls this copy
 * constructor for all inherited fields. The nng alias reads and writes IsDraft.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>宠物数据</summary>
	public class ProfileRecord : ICloneable, IBinaryPacket
	{
		/// <summary>宠物唯一Id</summary>
		int code;
		
		/// <summary>宠物模板 ID</summary>
		string title = string.Empty;
		
		/// <summary>素体外观</summary>
		string subtitle = string.Empty;
		
		/// <summary>颜色值：本地化，生成与配置表相关的颜色ID</summary>
		string author = string.Empty;
		
		/// <summary>变色技包含的染色配方 ID</summary>
		string publisher = string.Empty;
		
		/// <summary>花纹， 本地化，生成取值范围在 ^ －6，－5，－4，－3，－2，－1，0，1，2，3，4，5，6,7，8]之间</summary>
		string genre = string.Empty;
		
		int year;
		
		/// <summary>状态系数模板 ID</summary>
		string language = string.Empty;
		
		/// <summary>携带的物品列表</summary>
		string region = string.Empty;
		
		/// <summary>第一个技能是初始技能</summary>
		string country = string.Empty;
		
		/// <summary>
		/// amount, total and balance are independent 64-bit fields. Nothing in this class keeps
		/// them consistent with each other, so updating one leaves the others as they were.
		/// </summary>
		long amount;
		
		long total;
		
		long balance;
		
		/// <summary>是否狂化状态</summary>
		bool isPublished;
		
		/// <summary>生命药剂包生命</summary>
		long weight;
		
		long length;
		
		/// <summary>生命药剂初始量</summary>
		long depth;
		
		/// <summary>怒气药剂初始量</summary>
		long altitude;
		
		long mass;
		
		/// <summary>宠物颜色值</summary>
		int slots;
		
		/// <summary>
		/// capacity is 64-bit and slots is an int. No check relates the two, so slots may exceed
		/// capacity or the reverse.
		/// </summary>
		long capacity;
		
		/// <summary>
		/// retries and attempts are separate ints; nothing here keeps retries at or below attempts.
		/// </summary>
		int retries;
		
		int attempts;
		
		/// <summary>宠物战斗力</summary>
		string summary = string.Empty;
		
		/// <summary>
		/// rank and score are plain ints, and the class applies no ordering or bounds to them.
		/// </summary>
		int rank;
		
		int score;
		
		/// <summary>
		/// min, max, mean, median and sum are stored as given. This class computes none of them
		/// from the others, so setting Min above Max, for instance, is accepted.
		/// </summary>
		long min;
		
		long max;
		
		long mean;
		
		long median;
		
		/// <summary>
		/// mode is an int, while the statistics around it are 64-bit.
		/// </summary>
		int mode;
		
		long sum;
		
		/// <summary>宠物颜色值</summary>
		int hits;
		
		/// <summary>
		/// The counters from misses to sections are ints or longs with no limit applied here. An
		/// int incremented past int.MaxValue wraps to int.MinValue in an unchecked context.
		/// </summary>
		int misses;
		
		int errors;
		
		int warnings;
		
		int skips;
		
		int timeouts;
		
		int reads;
		
		int writes;
		
		int opens;
		
		/// <summary>
		/// bytes, packets, pixels and distance are 64-bit, while the counters next to them are
		/// 32-bit, so values above int.MaxValue fit only in these four.
		/// </summary>
		long bytes;
		
		long packets;
		
		int frames;
		
		int lines;
		
		long pixels;
		
		int shifts;
		
		int turns;
		
		long distance;
		
		int pages;
		
		int chapters;
		
		int sections;
		
		/// <summary>宠物战斗力</summary>
		string notes = string.Empty;
		
		/// <summary>
		/// Starts as a new Grid, so Dimensions is non-null until a caller replaces it; the copy
		/// constructor calls Clone on it.
		/// </summary>
		Grid dimensions = new Grid();
		
		/// <summary>
		/// caption and footer start empty, like every string field here, so a new record has no
		/// null strings.
		/// </summary>
		string caption = string.Empty;
		
		string footer = string.Empty;
		
		long elapsed;
		
		/// <summary>
		/// tier through shard have no relation to each other in this class; each starts at 0 and
		/// takes any int.
		/// </summary>
		int tier;
		
		int stage;
		
		int phase;
		
		int cycle;
		
		int batch;
		
		int lot;
		
		int shard;
		
		/// <summary>
		/// 64-bit, unlike the ints around it, and stored as given with no conversion.
		/// </summary>
		long epoch;
		
		/// <summary>
		/// The flags from isArchived to isSealed start false. Nothing here stops several of them
		/// being true at once, such as IsHidden and IsFeatured together.
		/// </summary>
		bool isArchived;
		
		bool isHidden;
		
		bool isFeatured;
		
		bool isVerified;
		
		bool isSealed;
		
		/// <summary>
		/// revisions and edits are independent ints; no code here increments either one when other
		/// fields change.
		/// </summary>
		int revisions;
		
		int edits;
		
		/// <summary>
		/// Backs both IsDraft and the nng alias, so writing either one changes the other.
		/// </summary>
		bool isDraft;
		
		/// <summary>
		/// Leaves every field at its initializer: zeros, false, empty strings and a new Grid.
		/// </summary>
		public ProfileRecord()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public ProfileRecord(ProfileRecord a)
		{
			// Fields are copied one by one in declaration order. A field added to the class must
			// also be added here, or every copy will leave it at its default.
			this.code = a.code;
			this.title = a.title;
			this.subtitle = a.subtitle;
			this.author = a.author;
			this.publisher = a.publisher;
			this.genre = a.genre;
			this.year = a.year;
			this.language = a.language;
			this.region = a.region;
			this.country = a.country;
			this.amount = a.amount;
			this.total = a.total;
			this.balance = a.balance;
			this.isPublished = a.isPublished;
			this.weight = a.weight;
			this.length = a.length;
			this.depth = a.depth;
			this.altitude = a.altitude;
			this.mass = a.mass;
			this.slots = a.slots;
			this.capacity = a.capacity;
			this.retries = a.retries;
			this.attempts = a.attempts;
			this.summary = a.summary;
			this.rank = a.rank;
			this.score = a.score;
			this.min = a.min;
			this.max = a.max;
			this.mean = a.mean;
			this.median = a.median;
			this.mode = a.mode;
			this.sum = a.sum;
			this.hits = a.hits;
			this.misses = a.misses;
			this.errors = a.errors;
			this.warnings = a.warnings;
			this.skips = a.skips;
			this.timeouts = a.timeouts;
			this.reads = a.reads;
			this.writes = a.writes;
			this.opens = a.opens;
			this.bytes = a.bytes;
			this.packets = a.packets;
			this.frames = a.frames;
			this.lines = a.lines;
			this.pixels = a.pixels;
			this.shifts = a.shifts;
			this.turns = a.turns;
			this.distance = a.distance;
			this.pages = a.pages;
			this.chapters = a.chapters;
			this.sections = a.sections;
			this.notes = a.notes;
			// The only nested object; cloning it keeps the copy's Grid apart from a's. Grid's own
			// copy does not carry its Changed flag, so the copy's Dimensions.Changed is false. A
			// null Dimensions on the source throws NullReferenceException here.
			this.dimensions = (Grid)a.dimensions.Clone();
			this.caption = a.caption;
			this.footer = a.footer;
			this.elapsed = a.elapsed;
			this.tier = a.tier;
			this.stage = a.stage;
			this.phase = a.phase;
			this.cycle = a.cycle;
			this.batch = a.batch;
			this.lot = a.lot;
			this.shard = a.shard;
			this.epoch = a.epoch;
			this.isArchived = a.isArchived;
			this.isHidden = a.isHidden;
			this.isFeatured = a.isFeatured;
			this.isVerified = a.isVerified;
			this.isSealed = a.isSealed;
			this.revisions = a.revisions;
			this.edits = a.edits;
			// isDraft is copied last. The nng alias comes over with it, because the alias has no
			// field of its own.
			this.isDraft = a.isDraft;
		}
		
		/// <summary>宠物唯一Id</summary>
		public int Code
		{
			get { return this.code; }
			set { this.code = value; }
		}
		
		/// <summary>宠物模板 ID</summary>
		public string Title
		{
			get { return this.title; }
			// Accepts null, and the copy constructor then copies that null as it is.
			set { this.title = value; }
		}
		
		/// <summary>素体外观</summary>
		public string Subtitle
		{
			get { return this.subtitle; }
			set { this.subtitle = value; }
		}
		
		/// <summary>颜色值：本地化，生成与配置表相关的颜色ID</summary>
		public string Author
		{
			get { return this.author; }
			set { this.author = value; }
		}
		
		/// <summary>变色技包含的染色配方 ID</summary>
		public string Publisher
		{
			get { return this.publisher; }
			set { this.publisher = value; }
		}
		
		/// <summary>花纹， 本地化，生成取值范围在 ^ －6，－5，－4，－3，－2，－1，0，1，2，3，4，5，6,7，8]之间</summary>
		public string Genre
		{
			get { return this.genre; }
			set { this.genre = value; }
		}
		
		public int Year
		{
			get { return this.year; }
			set { this.year = value; }
		}
		
		/// <summary>状态系数模板 ID</summary>
		public string Language
		{
			get { return this.language; }
			set { this.language = value; }
		}
		
		/// <summary>携带的物品列表</summary>
		public string Region
		{
			get { return this.region; }
			set { this.region = value; }
		}
		
		/// <summary>第一个技能是初始技能</summary>
		public string Country
		{
			get { return this.country; }
			set { this.country = value; }
		}
		
		public long Amount
		{
			get { return this.amount; }
			set { this.amount = value; }
		}
		
		public long Total
		{
			get { return this.total; }
			set { this.total = value; }
		}
		
		public long Balance
		{
			get { return this.balance; }
			set { this.balance = value; }
		}
		
		/// <summary>是否狂化状态</summary>
		public bool IsPublished
		{
			get { return this.isPublished; }
			set { this.isPublished = value; }
		}
		
		/// <summary>生命药剂包生命</summary>
		public long Weight
		{
			get { return this.weight; }
			set { this.weight = value; }
		}
		
		public long Length
		{
			get { return this.length; }
			set { this.length = value; }
		}
		
		/// <summary>生命药剂初始量</summary>
		public long Depth
		{
			get { return this.depth; }
			set { this.depth = value; }
		}
		
		/// <summary>怒气药剂初始量</summary>
		public long Altitude
		{
			get { return this.altitude; }
			set { this.altitude = value; }
		}
		
		public long Mass
		{
			get { return this.mass; }
			set { this.mass = value; }
		}
		
		/// <summary>宠物颜色值</summary>
		public int Slots
		{
			get { return this.slots; }
			set { this.slots = value; }
		}
		
		public long Capacity
		{
			get { return this.capacity; }
			set { this.capacity = value; }
		}
		
		public int Retries
		{
			get { return this.retries; }
			set { this.retries = value; }
		}
		
		public int Attempts
		{
			get { return this.attempts; }
			set { this.attempts = value; }
		}
		
		/// <summary>宠物战斗力</summary>
		public string Summary
		{
			get { return this.summary; }
			set { this.summary = value; }
		}
		
		public int Rank
		{
			get { return this.rank; }
			set { this.rank = value; }
		}
		
		public int Score
		{
			get { return this.score; }
			set { this.score = value; }
		}
		
		public long Min
		{
			get { return this.min; }
			set { this.min = value; }
		}
		
		public long Max
		{
			get { return this.max; }
			set { this.max = value; }
		}
		
		public long Mean
		{
			get { return this.mean; }
			set { this.mean = value; }
		}
		
		public long Median
		{
			get { return this.median; }
			set { this.median = value; }
		}
		
		public int Mode
		{
			get { return this.mode; }
			set { this.mode = value; }
		}
		
		public long Sum
		{
			get { return this.sum; }
			set { this.sum = value; }
		}
		
		/// <summary>宠物颜色值</summary>
		public int Hits
		{
			get { return this.hits; }
			set { this.hits = value; }
		}
		
		public int Misses
		{
			get { return this.misses; }
			set { this.misses = value; }
		}
		
		public int Errors
		{
			get { return this.errors; }
			set { this.errors = value; }
		}
		
		public int Warnings
		{
			get { return this.warnings; }
			set { this.warnings = value; }
		}
		
		public int Skips
		{
			get { return this.skips; }
			set { this.skips = value; }
		}
		
		public int Timeouts
		{
			get { return this.timeouts; }
			set { this.timeouts = value; }
		}
		
		public int Reads
		{
			get { return this.reads; }
			set { this.reads = value; }
		}
		
		public int Writes
		{
			get { return this.writes; }
			set { this.writes = value; }
		}
		
		public int Opens
		{
			get { return this.opens; }
			set { this.opens = value; }
		}
		
		public long Bytes
		{
			get { return this.bytes; }
			set { this.bytes = value; }
		}
		
		public long Packets
		{
			get { return this.packets; }
			set { this.packets = value; }
		}
		
		public int Frames
		{
			get { return this.frames; }
			set { this.frames = value; }
		}
		
		public int Lines
		{
			get { return this.lines; }
			set { this.lines = value; }
		}
		
		public long Pixels
		{
			get { return this.pixels; }
			set { this.pixels = value; }
		}
		
		public int Shifts
		{
			get { return this.shifts; }
			set { this.shifts = value; }
		}
		
		public int Turns
		{
			get { return this.turns; }
			set { this.turns = value; }
		}
		
		public long Distance
		{
			get { return this.distance; }
			set { this.distance = value; }
		}
		
		public int Pages
		{
			get { return this.pages; }
			set { this.pages = value; }
		}
		
		public int Chapters
		{
			get { return this.chapters; }
			set { this.chapters = value; }
		}
		
		public int Sections
		{
			get { return this.sections; }
			set { this.sections = value; }
		}
		
		/// <summary>宠物战斗力</summary>
		public string Notes
		{
			get { return this.notes; }
			set { this.notes = value; }
		}
		
		public Grid Dimensions
		{
			get { return this.dimensions; }
			// Replacing the Grid swaps the reference only. A Grid set here stays shared with
			// whoever passed it until a copy is made.
			set { this.dimensions = value; }
		}
		
		public string Caption
		{
			get { return this.caption; }
			set { this.caption = value; }
		}
		
		public string Footer
		{
			get { return this.footer; }
			set { this.footer = value; }
		}
		
		public long Elapsed
		{
			get { return this.elapsed; }
			set { this.elapsed = value; }
		}
		
		public int Tier
		{
			get { return this.tier; }
			set { this.tier = value; }
		}
		
		public int Stage
		{
			get { return this.stage; }
			set { this.stage = value; }
		}
		
		public int Phase
		{
			get { return this.phase; }
			set { this.phase = value; }
		}
		
		public int Cycle
		{
			get { return this.cycle; }
			set { this.cycle = value; }
		}
		
		public int Batch
		{
			get { return this.batch; }
			set { this.batch = value; }
		}
		
		public int Lot
		{
			get { return this.lot; }
			set { this.lot = value; }
		}
		
		public int Shard
		{
			get { return this.shard; }
			set { this.shard = value; }
		}
		
		public long Epoch
		{
			get { return this.epoch; }
			set { this.epoch = value; }
		}
		
		public bool IsArchived
		{
			get { return this.isArchived; }
			set { this.isArchived = value; }
		}
		
		public bool IsHidden
		{
			get { return this.isHidden; }
			set { this.isHidden = value; }
		}
		
		public bool IsFeatured
		{
			get { return this.isFeatured; }
			set { this.isFeatured = value; }
		}
		
		public bool IsVerified
		{
			get { return this.isVerified; }
			set { this.isVerified = value; }
		}
		
		public bool IsSealed
		{
			get { return this.isSealed; }
			set { this.isSealed = value; }
		}
		
		public int Revisions
		{
			get { return this.revisions; }
			set { this.revisions = value; }
		}
		
		public int Edits
		{
			get { return this.edits; }
			set { this.edits = value; }
		}
		
		public bool IsDraft
		{
			get { return this.isDraft; }
			set { this.isDraft = value; }
		}

		// Read by TNMTGameMain.Startup (set: no tournament start popup or timer); the draft flag.
		[NotOnWire] public bool nng { get { return IsDraft; } set { IsDraft = value; } }
		
		/// <summary>
		/// Virtual and overridden by ExtendedProfile, so Clone on a ProfileRecord reference returns
		/// a copy of the object's actual type.
		/// </summary>
		public virtual object Clone()
		{
			var clone = new ProfileRecord(this);
			return clone;
		}
	}
}
