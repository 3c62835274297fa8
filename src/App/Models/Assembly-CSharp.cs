/*
 * Holds plain data classes that each implement ICloneable and IBinaryPacket, plus SlotPacket,
 * which builds a NetMessage from a numeric kind and an optional body. Each data class keeps
 * private fields behind get/set properties. Each Clone calls that class's own copy constructor,
 * which copies every field one by one. Strings end up shared between original and copy. Each
 * LinkedList field is rebuilt as a new list over the same elements, so adding or removing in the
 * copy leaves the original alone, but changing a class-typed element shows in both. No method here
 * validates values, and properties store whatever they are given, null included.
 */
namespace App.Models {
    /// <summary>
    /// An int id and two strings that start as string.Empty rather than null, so a new instance
    /// reads back empty strings until a setter runs.
    /// </summary>
    public class ChannelInfo: System.ICloneable, IBinaryPacket {
        private int channelId;
        
        private string channelName = string.Empty;
        
        private string channelUrl = string.Empty;
        
        public ChannelInfo() {
        }
        
        /// <summary>
        /// Copies all three fields from other. A null other throws NullReferenceException on the
        /// first field read, before anything is assigned. Clone relies on this constructor, so a
        /// field added to the class must also be copied here, or clones will hold that field's
        /// default.
        /// </summary>
        public ChannelInfo(ChannelInfo other) {
            this.channelId = other.channelId;
            this.channelName = other.channelName;
            this.channelUrl = other.channelUrl;
        }
        
        public int ChannelId {
            get {
                return this.channelId;
            }
            set {
                this.channelId = value;
            }
        }
        
        /// <summary>
        /// The setter stores the value unchanged, so assigning null replaces the string.Empty
        /// default with null and readers must then handle null.
        /// </summary>
        public string ChannelName {
            get {
                return this.channelName;
            }
            set {
                this.channelName = value;
            }
        }
        
        public string ChannelUrl {
            get {
                return this.channelUrl;
            }
            set {
                this.channelUrl = value;
            }
        }
        
        /// <summary>
        /// Builds the result with this class's copy constructor, so its runtime type is ChannelInfo
        /// even when called on a subclass that does not override Clone. Callers must cast the
        /// object result back.
        /// </summary>
        public virtual object Clone() {
            ChannelInfo copy;
            copy = new ChannelInfo(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Pairs an id and two strings with two long values. Nothing ties StartTicks to EndTicks, so an
    /// EndTicks smaller than StartTicks is stored as given.
    /// </summary>
    public class SessionInfo: System.ICloneable, IBinaryPacket {
        private int sessionId;
        
        private string userName = string.Empty;
        
        private string deviceName = string.Empty;
        
        private long startTicks;
        
        private long endTicks;
        
        public SessionInfo() {
        }
        
        /// <summary>
        /// Copies all five fields. The int and longs copy by value and the two strings share the
        /// same immutable instances, so later changes to the original do not reach the copy.
        /// </summary>
        public SessionInfo(SessionInfo other) {
            this.sessionId = other.sessionId;
            this.userName = other.userName;
            this.deviceName = other.deviceName;
            this.startTicks = other.startTicks;
            this.endTicks = other.endTicks;
        }
        
        public int SessionId {
            get {
                return this.sessionId;
            }
            set {
                this.sessionId = value;
            }
        }
        
        public string UserName {
            get {
                return this.userName;
            }
            set {
                this.userName = value;
            }
        }
        
        public string DeviceName {
            get {
                return this.deviceName;
            }
            set {
                this.deviceName = value;
            }
        }
        
        /// <summary>
        /// A raw long. No conversion, clock or range check is applied on get or set.
        /// </summary>
        public long StartTicks {
            get {
                return this.startTicks;
            }
            set {
                this.startTicks = value;
            }
        }
        
        public long EndTicks {
            get {
                return this.endTicks;
            }
            set {
                this.endTicks = value;
            }
        }
        
        /// <summary>
        /// Virtual so a subclass can return its own type. As written, it builds a plain SessionInfo
        /// through the copy constructor.
        /// </summary>
        public virtual object Clone() {
            SessionInfo copy;
            copy = new SessionInfo(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Three strings plus an ordered LinkedList of int ids. ItemIds keeps insertion order and
    /// allows duplicate ids, since LinkedList does no such checking.
    /// </summary>
    public class QueueConfig: System.ICloneable, IBinaryPacket {
        private string queueName = string.Empty;
        
        private string queueGroup = string.Empty;
        
        private string queueOwner = string.Empty;
        
        /// <summary>
        /// Starts as an empty list, so ItemIds is not null on a fresh instance; only the setter can
        /// make it null.
        /// </summary>
        private System.Collections.Generic.LinkedList<int> itemIds = new System.Collections.Generic.LinkedList<int>();
        
        public QueueConfig() {
        }
        
        public QueueConfig(QueueConfig other) {
            this.queueName = other.queueName;
            this.queueGroup = other.queueGroup;
            this.queueOwner = other.queueOwner;
            // Builds a new list from other's ids, so adding or removing ids on the copy leaves the
            // original unchanged. For example, copying [4, 7] and appending 9 to the copy leaves
            // the source at [4, 7]. A null other.itemIds makes the LinkedList constructor throw
            // ArgumentNullException.
            this.itemIds = new System.Collections.Generic.LinkedList<int>(other.itemIds);
        }
        
        public string QueueName {
            get {
                return this.queueName;
            }
            set {
                this.queueName = value;
            }
        }
        
        public string QueueGroup {
            get {
                return this.queueGroup;
            }
            set {
                this.queueGroup = value;
            }
        }
        
        public string QueueOwner {
            get {
                return this.queueOwner;
            }
            set {
                this.queueOwner = value;
            }
        }
        
        /// <summary>
        /// The getter hands out the live list, so changes made through it alter this object
        /// directly. The setter stores the caller's list without copying, so caller and object then
        /// share it.
        /// </summary>
        public System.Collections.Generic.LinkedList<int> ItemIds {
            get {
                return this.itemIds;
            }
            set {
                this.itemIds = value;
            }
        }
        
        /// <summary>
        /// The result owns a separate ids list, unlike assigning one instance's ItemIds to another,
        /// which shares the list.
        /// </summary>
        public virtual object Clone() {
            QueueConfig copy;
            copy = new QueueConfig(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Wraps one int with no bounds check, so zero and negative values are stored as given.
    /// </summary>
    public class LimitSetting: System.ICloneable, IBinaryPacket {
        private int maxItems;
        
        public LimitSetting() {
        }
        
        public LimitSetting(LimitSetting other) {
            this.maxItems = other.maxItems;
        }
        
        public int MaxItems {
            get {
                return this.maxItems;
            }
            set {
                this.maxItems = value;
            }
        }
        
        /// <summary>
        /// Copies the single int, so the clone changes independently of the original.
        /// </summary>
        public virtual object Clone() {
            LimitSetting copy;
            copy = new LimitSetting(this);
            return copy;
        }
    }
    
    /// <summary>
    /// One unchecked int; Capacity may be set to zero or to a negative number.
    /// </summary>
    public class BufferSize: System.ICloneable, IBinaryPacket {
        private int capacity;
        
        public BufferSize() {
        }
        
        /// <summary>
        /// A null other throws NullReferenceException when other.capacity is read.
        /// </summary>
        public BufferSize(BufferSize other) {
            this.capacity = other.capacity;
        }
        
        public int Capacity {
            get {
                return this.capacity;
            }
            set {
                this.capacity = value;
            }
        }
        
        public virtual object Clone() {
            BufferSize copy;
            copy = new BufferSize(this);
            return copy;
        }
    }
    
    /// <summary>
    /// One int with no range rule. Nothing here stops Fps from being zero, so code that divides by
    /// it must guard on its own.
    /// </summary>
    public class FrameRate: System.ICloneable, IBinaryPacket {
        private int fps;
        
        public FrameRate() {
        }
        
        public FrameRate(FrameRate other) {
            this.fps = other.fps;
        }
        
        public int Fps {
            get {
                return this.fps;
            }
            set {
                this.fps = value;
            }
        }
        
        /// <summary>
        /// Returns a FrameRate whose Fps equals this one's, e.g. 30 stays 30, with no link back to
        /// the source.
        /// </summary>
        public virtual object Clone() {
            FrameRate copy;
            copy = new FrameRate(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Nine fields: five strings defaulting to string.Empty, an int id, two int counts and one
    /// long. PageCount and RowCount are separate fields, and nothing derives one from the other.
    /// </summary>
    public class ReportHeader2: System.ICloneable, IBinaryPacket {
        private int reportId;
        
        private string title = string.Empty;
        
        private string author = string.Empty;
        
        private string department = string.Empty;
        
        private string footer = string.Empty;
        
        private int pageCount;
        
        private int rowCount;
        
        private long generatedTicks;
        
        private string notes = string.Empty;
        
        public ReportHeader2() {
        }
        
        /// <summary>
        /// Copies the nine fields in declaration order. A field added to the class has to be added
        /// here too, since Clone has no other way to copy it.
        /// </summary>
        public ReportHeader2(ReportHeader2 other) {
            this.reportId = other.reportId;
            this.title = other.title;
            this.author = other.author;
            this.department = other.department;
            this.footer = other.footer;
            this.pageCount = other.pageCount;
            this.rowCount = other.rowCount;
            this.generatedTicks = other.generatedTicks;
            this.notes = other.notes;
        }
        
        public int ReportId {
            get {
                return this.reportId;
            }
            set {
                this.reportId = value;
            }
        }
        
        public string Title {
            get {
                return this.title;
            }
            set {
                this.title = value;
            }
        }
        
        public string Author {
            get {
                return this.author;
            }
            set {
                this.author = value;
            }
        }
        
        public string Department {
            get {
                return this.department;
            }
            set {
                this.department = value;
            }
        }
        
        public string Footer {
            get {
                return this.footer;
            }
            set {
                this.footer = value;
            }
        }
        
        public int PageCount {
            get {
                return this.pageCount;
            }
            set {
                this.pageCount = value;
            }
        }
        
        public int RowCount {
            get {
                return this.rowCount;
            }
            set {
                this.rowCount = value;
            }
        }
        
        public long GeneratedTicks {
            get {
                return this.generatedTicks;
            }
            set {
                this.generatedTicks = value;
            }
        }
        
        public string Notes {
            get {
                return this.notes;
            }
            set {
                this.notes = value;
            }
        }
        
        /// <summary>
        /// The copy shares no mutable state with this instance, because all nine fields are value
        /// types or strings.
        /// </summary>
        public virtual object Clone() {
            ReportHeader2 copy;
            copy = new ReportHeader2(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Login, Email and Level. The string setters store any value unchanged, including null or text
    /// in any format.
    /// </summary>
    public class UserAccount: System.ICloneable, IBinaryPacket {
        private string login = string.Empty;
        
        private string email = string.Empty;
        
        private int level;
        
        public UserAccount() {
        }
        
        /// <summary>
        /// Field-by-field copy that only Clone calls. OrderBook and OrderSnapshot do not use it
        /// when they copy their UserAccount lists.
        /// </summary>
        public UserAccount(UserAccount other) {
            this.login = other.login;
            this.email = other.email;
            this.level = other.level;
        }
        
        public string Login {
            get {
                return this.login;
            }
            set {
                this.login = value;
            }
        }
        
        public string Email {
            get {
                return this.email;
            }
            set {
                this.email = value;
            }
        }
        
        public int Level {
            get {
                return this.level;
            }
            set {
                this.level = value;
            }
        }
        
        /// <summary>
        /// The copy is independent, since all three fields are value types or strings.
        /// </summary>
        public virtual object Clone() {
            UserAccount copy;
            copy = new UserAccount(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Six scalar fields for one order, plus Entries, a LinkedList of UserAccount objects. Side is
    /// a free string, so no set of allowed values is enforced.
    /// </summary>
    public class OrderBook: System.ICloneable, IBinaryPacket {
        private int orderId;
        
        private string symbol = string.Empty;
        
        private string side = string.Empty;
        
        private int quantity;
        
        private long priceTicks;
        
        private string comment = string.Empty;
        
        /// <summary>
        /// Initialised to an empty list, so Entries can be enumerated on a new instance without a
        /// null check.
        /// </summary>
        private System.Collections.Generic.LinkedList<UserAccount> entries = new System.Collections.Generic.LinkedList<UserAccount>();
        
        public OrderBook() {
        }
        
        public OrderBook(OrderBook other) {
            this.orderId = other.orderId;
            this.symbol = other.symbol;
            this.side = other.side;
            this.quantity = other.quantity;
            this.priceTicks = other.priceTicks;
            this.comment = other.comment;
            // Copies the list, not the accounts: the new LinkedList holds the same UserAccount
            // objects. Setting Login on an entry of the copy changes the matching entry of the
            // original, while adding or removing entries affects only one list.
            this.entries = new System.Collections.Generic.LinkedList<UserAccount>(other.entries);
        }
        
        public int OrderId {
            get {
                return this.orderId;
            }
            set {
                this.orderId = value;
            }
        }
        
        public string Symbol {
            get {
                return this.symbol;
            }
            set {
                this.symbol = value;
            }
        }
        
        public string Side {
            get {
                return this.side;
            }
            set {
                this.side = value;
            }
        }
        
        public int Quantity {
            get {
                return this.quantity;
            }
            set {
                this.quantity = value;
            }
        }
        
        public long PriceTicks {
            get {
                return this.priceTicks;
            }
            set {
                this.priceTicks = value;
            }
        }
        
        public string Comment {
            get {
                return this.comment;
            }
            set {
                this.comment = value;
            }
        }
        
        /// <summary>
        /// Exposes the live list, and assigning through the setter shares the caller's list rather
        /// than copying it.
        /// </summary>
        public System.Collections.Generic.LinkedList<UserAccount> Entries {
            get {
                return this.entries;
            }
            set {
                this.entries = value;
            }
        }
        
        /// <summary>
        /// List nodes in the copy are new, but callers needing fully separate accounts must clone
        /// each entry after this call.
        /// </summary>
        public virtual object Clone() {
            OrderBook copy;
            copy = new OrderBook(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Same field types in the same order as OrderBook: an int id, two strings, an int, a long, a
    /// string and a LinkedList of UserAccount. Depth is stored apart from Levels, so Depth need not
    /// equal Levels.Count.
    /// </summary>
    public class OrderSnapshot: System.ICloneable, IBinaryPacket {
        private int snapshotId;
        
        private string ticker = string.Empty;
        
        private string venue = string.Empty;
        
        private int depth;
        
        private long timestamp;
        
        private string status = string.Empty;
        
        private System.Collections.Generic.LinkedList<UserAccount> levels = new System.Collections.Generic.LinkedList<UserAccount>();
        
        public OrderSnapshot() {
        }
        
        public OrderSnapshot(OrderSnapshot other) {
            this.snapshotId = other.snapshotId;
            this.ticker = other.ticker;
            this.venue = other.venue;
            this.depth = other.depth;
            this.timestamp = other.timestamp;
            this.status = other.status;
            // A new list over the same UserAccount objects, so element edits show through both
            // snapshots. A null other.levels throws ArgumentNullException from the LinkedList
            // constructor.
            this.levels = new System.Collections.Generic.LinkedList<UserAccount>(other.levels);
        }
        
        public int SnapshotId {
            get {
                return this.snapshotId;
            }
            set {
                this.snapshotId = value;
            }
        }
        
        public string Ticker {
            get {
                return this.ticker;
            }
            set {
                this.ticker = value;
            }
        }
        
        public string Venue {
            get {
                return this.venue;
            }
            set {
                this.venue = value;
            }
        }
        
        public int Depth {
            get {
                return this.depth;
            }
            set {
                this.depth = value;
            }
        }
        
        public long Timestamp {
            get {
                return this.timestamp;
            }
            set {
                this.timestamp = value;
            }
        }
        
        public string Status {
            get {
                return this.status;
            }
            set {
                this.status = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<UserAccount> Levels {
            get {
                return this.levels;
            }
            set {
                this.levels = value;
            }
        }
        
        /// <summary>
        /// Returns an OrderSnapshot, never a subclass, since it calls this class's copy
        /// constructor.
        /// </summary>
        public virtual object Clone() {
            OrderSnapshot copy;
            copy = new OrderSnapshot(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Three strings and three ints. Width, Height and Dpi are stored independently, and nothing
    /// relates them.
    /// </summary>
    public class DeviceProfile: System.ICloneable, IBinaryPacket {
        private string manufacturer = string.Empty;
        
        private string model = string.Empty;
        
        private int width;
        
        private int height;
        
        private int dpi;
        
        private string serial = string.Empty;
        
        public DeviceProfile() {
        }
        
        /// <summary>
        /// All six fields are value types or strings, so the copy is independent of the original.
        /// </summary>
        public DeviceProfile(DeviceProfile other) {
            this.manufacturer = other.manufacturer;
            this.model = other.model;
            this.width = other.width;
            this.height = other.height;
            this.dpi = other.dpi;
            this.serial = other.serial;
        }
        
        public string Manufacturer {
            get {
                return this.manufacturer;
            }
            set {
                this.manufacturer = value;
            }
        }
        
        public string Model {
            get {
                return this.model;
            }
            set {
                this.model = value;
            }
        }
        
        public int Width {
            get {
                return this.width;
            }
            set {
                this.width = value;
            }
        }
        
        public int Height {
            get {
                return this.height;
            }
            set {
                this.height = value;
            }
        }
        
        public int Dpi {
            get {
                return this.dpi;
            }
            set {
                this.dpi = value;
            }
        }
        
        public string Serial {
            get {
                return this.serial;
            }
            set {
                this.serial = value;
            }
        }
        
        /// <summary>
        /// Clones through the copy constructor; the object result has to be cast back to
        /// DeviceProfile.
        /// </summary>
        public virtual object Clone() {
            DeviceProfile copy;
            copy = new DeviceProfile(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Three ints with no bounds. SceneGroup keeps instances of this class in its Sizes list, and
    /// copying a SceneGroup shares them, so one Dimensions can belong to several groups.
    /// </summary>
    public class Dimensions: System.ICloneable, IBinaryPacket {
        private int width;
        
        private int height;
        
        private int depth;
        
        public Dimensions() {
        }
        
        /// <summary>
        /// Copies width, height and depth. Cloning a Dimensions gives one that no copied SceneGroup
        /// shares.
        /// </summary>
        public Dimensions(Dimensions other) {
            this.width = other.width;
            this.height = other.height;
            this.depth = other.depth;
        }
        
        public int Width {
            get {
                return this.width;
            }
            set {
                this.width = value;
            }
        }
        
        public int Height {
            get {
                return this.height;
            }
            set {
                this.height = value;
            }
        }
        
        public int Depth {
            get {
                return this.depth;
            }
            set {
                this.depth = value;
            }
        }
        
        /// <summary>
        /// The clone's three ints are independent, so changing Width on it leaves the source
        /// unchanged.
        /// </summary>
        public virtual object Clone() {
            Dimensions copy;
            copy = new Dimensions(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A name, a prefix and a suffix around a LinkedList of Dimensions. The copy constructor
    /// follows this field order.
    /// </summary>
    public class SceneGroup: System.ICloneable, IBinaryPacket {
        private string groupName = string.Empty;
        
        private string prefix = string.Empty;
        
        private System.Collections.Generic.LinkedList<Dimensions> sizes = new System.Collections.Generic.LinkedList<Dimensions>();
        
        private string suffix = string.Empty;
        
        public SceneGroup() {
        }
        
        public SceneGroup(SceneGroup other) {
            this.groupName = other.groupName;
            this.prefix = other.prefix;
            // Rebuilds the list over the same Dimensions objects. If the source holds one entry
            // with Width 10 and the copy's entry is set to Width 20, the source reads 20 as well.
            // Removing that entry from the copy still leaves the source with one entry.
            this.sizes = new System.Collections.Generic.LinkedList<Dimensions>(other.sizes);
            this.suffix = other.suffix;
        }
        
        public string GroupName {
            get {
                return this.groupName;
            }
            set {
                this.groupName = value;
            }
        }
        
        public string Prefix {
            get {
                return this.prefix;
            }
            set {
                this.prefix = value;
            }
        }
        
        /// <summary>
        /// The getter returns the live list and the setter keeps the caller's reference, so edits
        /// through either side reach this instance.
        /// </summary>
        public System.Collections.Generic.LinkedList<Dimensions> Sizes {
            get {
                return this.sizes;
            }
            set {
                this.sizes = value;
            }
        }
        
        public string Suffix {
            get {
                return this.suffix;
            }
            set {
                this.suffix = value;
            }
        }
        
        /// <summary>
        /// The element sharing set up by the copy constructor carries over to every clone.
        /// </summary>
        public virtual object Clone() {
            SceneGroup copy;
            copy = new SceneGroup(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single int rank. No ordering or comparison is defined here, so sorting by Rank is up to
    /// the caller.
    /// </summary>
    public class Priority: System.ICloneable, IBinaryPacket {
        private int rank;
        
        public Priority() {
        }
        
        public Priority(Priority other) {
            this.rank = other.rank;
        }
        
        public int Rank {
            get {
                return this.rank;
            }
            set {
                this.rank = value;
            }
        }
        
        public virtual object Clone() {
            Priority copy;
            copy = new Priority(this);
            return copy;
        }
    }
    
    /// <summary>
    /// An int id and a text string. No code here checks the id for uniqueness.
    /// </summary>
    public class Label3: System.ICloneable, IBinaryPacket {
        private int labelId;
        
        private string text = string.Empty;
        
        public Label3() {
        }
        
        /// <summary>
        /// Copies the id and shares the string instance, which cannot be changed in place.
        /// </summary>
        public Label3(Label3 other) {
            this.labelId = other.labelId;
            this.text = other.text;
        }
        
        public int LabelId {
            get {
                return this.labelId;
            }
            set {
                this.labelId = value;
            }
        }
        
        public string Text {
            get {
                return this.text;
            }
            set {
                this.text = value;
            }
        }
        
        public virtual object Clone() {
            Label3 copy;
            copy = new Label3(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single int Grade, stored without a range check.
    /// </summary>
    public class Level2: System.ICloneable, IBinaryPacket {
        private int grade;
        
        public Level2() {
        }
        
        public Level2(Level2 other) {
            this.grade = other.grade;
        }
        
        public int Grade {
            get {
                return this.grade;
            }
            set {
                this.grade = value;
            }
        }
        
        public virtual object Clone() {
            Level2 copy;
            copy = new Level2(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Holds Minimum and Maximum with no check that Minimum is not above Maximum, so a range set to
    /// 10 and 5 is stored as is.
    /// </summary>
    public class Range4: System.ICloneable, IBinaryPacket {
        private int minimum;
        
        private int maximum;
        
        public Range4() {
        }
        
        /// <summary>
        /// Copies both bounds exactly as they are, including an inverted pair.
        /// </summary>
        public Range4(Range4 other) {
            this.minimum = other.minimum;
            this.maximum = other.maximum;
        }
        
        public int Minimum {
            get {
                return this.minimum;
            }
            set {
                this.minimum = value;
            }
        }
        
        public int Maximum {
            get {
                return this.maximum;
            }
            set {
                this.maximum = value;
            }
        }
        
        public virtual object Clone() {
            Range4 copy;
            copy = new Range4(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Three independent int counts and a tracking string. Nothing totals or relates Parcels,
    /// Pallets and Boxes.
    /// </summary>
    public class Shipment: System.ICloneable, IBinaryPacket {
        private int parcels;
        
        private int pallets;
        
        private int boxes;
        
        private string trackingCode = string.Empty;
        
        public Shipment() {
        }
        
        /// <summary>
        /// A four-field copy; the clone's counts change independently of the source.
        /// </summary>
        public Shipment(Shipment other) {
            this.parcels = other.parcels;
            this.pallets = other.pallets;
            this.boxes = other.boxes;
            this.trackingCode = other.trackingCode;
        }
        
        public int Parcels {
            get {
                return this.parcels;
            }
            set {
                this.parcels = value;
            }
        }
        
        public int Pallets {
            get {
                return this.pallets;
            }
            set {
                this.pallets = value;
            }
        }
        
        public int Boxes {
            get {
                return this.boxes;
            }
            set {
                this.boxes = value;
            }
        }
        
        public string TrackingCode {
            get {
                return this.trackingCode;
            }
            set {
                this.trackingCode = value;
            }
        }
        
        /// <summary>
        /// Every field is an int or a string, so the clone holds no reference that can be changed
        /// through the original.
        /// </summary>
        public virtual object Clone() {
            Shipment copy;
            copy = new Shipment(this);
            return copy;
        }
    }
    
    /// <summary>
    /// One int Limit. Zero or negative values are stored as given, and nothing here compares any
    /// usage against it.
    /// </summary>
    public class Quota2: System.ICloneable, IBinaryPacket {
        private int limit;
        
        public Quota2() {
        }
        
        public Quota2(Quota2 other) {
            this.limit = other.limit;
        }
        
        public int Limit {
            get {
                return this.limit;
            }
            set {
                this.limit = value;
            }
        }
        
        public virtual object Clone() {
            Quota2 copy;
            copy = new Quota2(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single int Number. Nothing increments it automatically, so every change comes from a
    /// caller setting it.
    /// </summary>
    public class Revision: System.ICloneable, IBinaryPacket {
        private int number;
        
        public Revision() {
        }
        
        public Revision(Revision other) {
            this.number = other.number;
        }
        
        public int Number {
            get {
                return this.number;
            }
            set {
                this.number = value;
            }
        }
        
        public virtual object Clone() {
            Revision copy;
            copy = new Revision(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single int Grams, limited to the int range of -2147483648 to 2147483647, with no setter
    /// check.
    /// </summary>
    public class Weight: System.ICloneable, IBinaryPacket {
        private int grams;
        
        public Weight() {
        }
        
        public Weight(Weight other) {
            this.grams = other.grams;
        }
        
        public int Grams {
            get {
                return this.grams;
            }
            set {
                this.grams = value;
            }
        }
        
        public virtual object Clone() {
            Weight copy;
            copy = new Weight(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Wraps only a LinkedList of int. There is no enqueue or dequeue method here, so callers work
    /// through Pending with list methods such as AddLast and RemoveFirst.
    /// </summary>
    public class IdQueue: System.ICloneable, IBinaryPacket {
        private System.Collections.Generic.LinkedList<int> pending = new System.Collections.Generic.LinkedList<int>();
        
        public IdQueue() {
        }
        
        public IdQueue(IdQueue other) {
            // Copies the ints into a new list, so the clone's ids are independent. For example,
            // removing the first id from the clone's [3, 5] leaves the source at [3, 5].
            this.pending = new System.Collections.Generic.LinkedList<int>(other.pending);
        }
        
        /// <summary>
        /// The getter returns the live list and the setter shares the caller's list. If null is
        /// assigned here, the next copy or Clone throws ArgumentNullException.
        /// </summary>
        public System.Collections.Generic.LinkedList<int> Pending {
            get {
                return this.pending;
            }
            set {
                this.pending = value;
            }
        }
        
        /// <summary>
        /// The result holds its own list, so draining one instance's Pending does not empty the
        /// other.
        /// </summary>
        public virtual object Clone() {
            IdQueue copy;
            copy = new IdQueue(this);
            return copy;
        }
    }
    
    /// <summary>
    /// An int id, payer and payee strings, and a long Amount. No sign rule is applied, so a
    /// negative Amount is stored as given.
    /// </summary>
    public class Transaction: System.ICloneable, IBinaryPacket {
        private int txId;
        
        private string payer = string.Empty;
        
        private string payee = string.Empty;
        
        private long amount;
        
        public Transaction() {
        }
        
        /// <summary>
        /// All four fields are copied by value or share immutable strings, so the copy is
        /// independent.
        /// </summary>
        public Transaction(Transaction other) {
            this.txId = other.txId;
            this.payer = other.payer;
            this.payee = other.payee;
            this.amount = other.amount;
        }
        
        public int TxId {
            get {
                return this.txId;
            }
            set {
                this.txId = value;
            }
        }
        
        public string Payer {
            get {
                return this.payer;
            }
            set {
                this.payer = value;
            }
        }
        
        public string Payee {
            get {
                return this.payee;
            }
            set {
                this.payee = value;
            }
        }
        
        /// <summary>
        /// A long allows amounts beyond the int range, up to 9223372036854775807.
        /// </summary>
        public long Amount {
            get {
                return this.amount;
            }
            set {
                this.amount = value;
            }
        }
        
        public virtual object Clone() {
            Transaction copy;
            copy = new Transaction(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A LinkedList of int with a name, an operator string and a long Total. Total is its own field
    /// and is not recomputed from Numbers, so after Numbers changes the two can differ.
    /// </summary>
    public class Batch: System.ICloneable, IBinaryPacket {
        private System.Collections.Generic.LinkedList<int> numbers = new System.Collections.Generic.LinkedList<int>();
        
        private string batchName = string.Empty;
        
        private string operatorName = string.Empty;
        
        private long total;
        
        public Batch() {
        }
        
        public Batch(Batch other) {
            // Copies the numbers into a fresh list and takes Total as is. For Numbers [2, 3] and
            // Total 5, the clone also reads 5, and if 4 is later added to the clone's list, its
            // Total stays 5 until set.
            this.numbers = new System.Collections.Generic.LinkedList<int>(other.numbers);
            this.batchName = other.batchName;
            this.operatorName = other.operatorName;
            this.total = other.total;
        }
        
        public System.Collections.Generic.LinkedList<int> Numbers {
            get {
                return this.numbers;
            }
            set {
                this.numbers = value;
            }
        }
        
        public string BatchName {
            get {
                return this.batchName;
            }
            set {
                this.batchName = value;
            }
        }
        
        /// <summary>
        /// The property is named Operator while its backing field is operatorName, so searching for
        /// one name will not find uses of the other.
        /// </summary>
        public string Operator {
            get {
                return this.operatorName;
            }
            set {
                this.operatorName = value;
            }
        }
        
        public long Total {
            get {
                return this.total;
            }
            set {
                this.total = value;
            }
        }
        
        /// <summary>
        /// The clone's list is separate, but its Total is whatever the source held, not a fresh
        /// sum.
        /// </summary>
        public virtual object Clone() {
            Batch copy;
            copy = new Batch(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single signed int Delta, so negative values are allowed.
    /// </summary>
    public class Offset: System.ICloneable, IBinaryPacket {
        private int delta;
        
        public Offset() {
        }
        
        public Offset(Offset other) {
            this.delta = other.delta;
        }
        
        public int Delta {
            get {
                return this.delta;
            }
            set {
                this.delta = value;
            }
        }
        
        public virtual object Clone() {
            Offset copy;
            copy = new Offset(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single string Body, empty until a setter runs. The copy constructor shares the string
    /// instance.
    /// </summary>
    public class Comment: System.ICloneable, IBinaryPacket {
        private string body = string.Empty;
        
        public Comment() {
        }
        
        public Comment(Comment other) {
            this.body = other.body;
        }
        
        public string Body {
            get {
                return this.body;
            }
            set {
                this.body = value;
            }
        }
        
        public virtual object Clone() {
            Comment copy;
            copy = new Comment(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single string Text, starting as string.Empty. A copy shares the same string instance.
    /// </summary>
    public class Summary: System.ICloneable, IBinaryPacket {
        private string text = string.Empty;
        
        public Summary() {
        }
        
        public Summary(Summary other) {
            this.text = other.text;
        }
        
        public string Text {
            get {
                return this.text;
            }
            set {
                this.text = value;
            }
        }
        
        public virtual object Clone() {
            Summary copy;
            copy = new Summary(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Two int coordinates with no bounds; a default instance is (0, 0).
    /// </summary>
    public class Coordinates2: System.ICloneable, IBinaryPacket {
        private int x;
        
        private int y;
        
        public Coordinates2() {
        }
        
        /// <summary>
        /// Copies X and Y, so a copy of (3, 4) stays (3, 4) even after the source moves.
        /// </summary>
        public Coordinates2(Coordinates2 other) {
            this.x = other.x;
            this.y = other.y;
        }
        
        public int X {
            get {
                return this.x;
            }
            set {
                this.x = value;
            }
        }
        
        public int Y {
            get {
                return this.y;
            }
            set {
                this.y = value;
            }
        }
        
        public virtual object Clone() {
            Coordinates2 copy;
            copy = new Coordinates2(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A name plus an ordered LinkedList of ContactRecord items, which starts empty.
    /// </summary>
    public class Playlist: System.ICloneable, IBinaryPacket {
        private string playlistName = string.Empty;
        
        private System.Collections.Generic.LinkedList<ContactRecord> tracks = new System.Collections.Generic.LinkedList<ContactRecord>();
        
        public Playlist() {
        }
        
        public Playlist(Playlist other) {
            this.playlistName = other.playlistName;
            // A new list over the same ContactRecord values. If ContactRecord is a class, both
            // playlists refer to the same record objects, while adding or removing tracks affects
            // only one list.
            this.tracks = new System.Collections.Generic.LinkedList<ContactRecord>(other.tracks);
        }
        
        public string PlaylistName {
            get {
                return this.playlistName;
            }
            set {
                this.playlistName = value;
            }
        }
        
        /// <summary>
        /// A live list; the setter shares the caller's list rather than copying it.
        /// </summary>
        public System.Collections.Generic.LinkedList<ContactRecord> Tracks {
            get {
                return this.tracks;
            }
            set {
                this.tracks = value;
            }
        }
        
        /// <summary>
        /// The list nodes are separate from the source's, but element sharing follows the rule
        /// noted at the copy constructor.
        /// </summary>
        public virtual object Clone() {
            Playlist copy;
            copy = new Playlist(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single string Alias, starting as string.Empty.
    /// </summary>
    public class Nickname: System.ICloneable, IBinaryPacket {
        private string alias = string.Empty;
        
        public Nickname() {
        }
        
        public Nickname(Nickname other) {
            this.alias = other.alias;
        }
        
        public string Alias {
            get {
                return this.alias;
            }
            set {
                this.alias = value;
            }
        }
        
        public virtual object Clone() {
            Nickname copy;
            copy = new Nickname(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields, so all instances hold the same data and only the type itself tells them
    /// apart.
    /// </summary>
    public class Marker3: System.ICloneable, IBinaryPacket {
        public Marker3() {
        }
        
        /// <summary>
        /// Copies nothing and never reads other, so unlike the copy constructors with fields, it
        /// does not throw when other is null.
        /// </summary>
        public Marker3(Marker3 other) {
        }
        
        /// <summary>
        /// Returns a new, separate instance, so a reference comparison with the original is false
        /// though no data differs.
        /// </summary>
        public virtual object Clone() {
            Marker3 copy;
            copy = new Marker3(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields; Clone gives a new object with nothing to copy.
    /// </summary>
    public class Heartbeat: System.ICloneable, IBinaryPacket {
        public Heartbeat() {
        }
        
        public Heartbeat(Heartbeat other) {
        }
        
        public virtual object Clone() {
            Heartbeat copy;
            copy = new Heartbeat(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields, and the copy constructor ignores its argument.
    /// </summary>
    public class Sentinel: System.ICloneable, IBinaryPacket {
        public Sentinel() {
        }
        
        public Sentinel(Sentinel other) {
        }
        
        public virtual object Clone() {
            Sentinel copy;
            copy = new Sentinel(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields. Equals is not overridden, so instances compare unequal by reference yet hold
    /// no data.
    /// </summary>
    public class Placeholder: System.ICloneable, IBinaryPacket {
        public Placeholder() {
        }
        
        public Placeholder(Placeholder other) {
        }
        
        public virtual object Clone() {
            Placeholder copy;
            copy = new Placeholder(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields. Its copy constructor accepts null without error, since it reads nothing from
    /// other.
    /// </summary>
    public class Token2: System.ICloneable, IBinaryPacket {
        public Token2() {
        }
        
        public Token2(Token2 other) {
        }
        
        public virtual object Clone() {
            Token2 copy;
            copy = new Token2(this);
            return copy;
        }
    }
    
    /// <summary>
    /// One int named ticks, stored unchecked; the clone copies it by value.
    /// </summary>
    public class Version2: System.ICloneable, IBinaryPacket {
        private int ticks;
        
        public Version2() {
        }
        
        public Version2(Version2 other) {
            this.ticks = other.ticks;
        }
        
        public int Ticks {
            get {
                return this.ticks;
            }
            set {
                this.ticks = value;
            }
        }
        
        public virtual object Clone() {
            Version2 copy;
            copy = new Version2(this);
            return copy;
        }
    }

    /// <summary>
    /// Has no fields. Clone still allocates a new instance on each call.
    /// </summary>
    public class Anchor: System.ICloneable, IBinaryPacket {
        public Anchor() {
        }
        
        public Anchor(Anchor other) {
        }
        
        public virtual object Clone() {
            Anchor copy;
            copy = new Anchor(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Three strings with no format check on Phone or on either name.
    /// </summary>
    public class Contact: System.ICloneable, IBinaryPacket {
        private string firstName = string.Empty;
        
        private string lastName = string.Empty;
        
        private string phone = string.Empty;
        
        public Contact() {
        }
        
        /// <summary>
        /// Shares the three string instances with other. Strings cannot be changed in place, so a
        /// later edit on either object replaces only that object's field.
        /// </summary>
        public Contact(Contact other) {
            this.firstName = other.firstName;
            this.lastName = other.lastName;
            this.phone = other.phone;
        }
        
        public string FirstName {
            get {
                return this.firstName;
            }
            set {
                this.firstName = value;
            }
        }
        
        public string LastName {
            get {
                return this.lastName;
            }
            set {
                this.lastName = value;
            }
        }
        
        public string Phone {
            get {
                return this.phone;
            }
            set {
                this.phone = value;
            }
        }
        
        public virtual object Clone() {
            Contact copy;
            copy = new Contact(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields and holds no true or false value, so the type itself is the only information
    /// it carries.
    /// </summary>
    public class Flag: System.ICloneable, IBinaryPacket {
        public Flag() {
        }
        
        public Flag(Flag other) {
        }
        
        public virtual object Clone() {
            Flag copy;
            copy = new Flag(this);
            return copy;
        }
    }
    
    /// <summary>
    /// One string Address with no parsing or validation.
    /// </summary>
    public class Endpoint: System.ICloneable, IBinaryPacket {
        private string address = string.Empty;
        
        public Endpoint() {
        }
        
        public Endpoint(Endpoint other) {
            this.address = other.address;
        }
        
        public string Address {
            get {
                return this.address;
            }
            set {
                this.address = value;
            }
        }
        
        public virtual object Clone() {
            Endpoint copy;
            copy = new Endpoint(this);
            return copy;
        }
    }
    
    /// <summary>
    /// An int limit beside a currency string. The two are not checked against each other, so any
    /// currency text is accepted with any number.
    /// </summary>
    public class Credit2: System.ICloneable, IBinaryPacket {
        private int creditLimit;
        
        private string currency = string.Empty;
        
        public Credit2() {
        }
        
        public Credit2(Credit2 other) {
            this.creditLimit = other.creditLimit;
            this.currency = other.currency;
        }
        
        public int CreditLimit {
            get {
                return this.creditLimit;
            }
            set {
                this.creditLimit = value;
            }
        }
        
        public string Currency {
            get {
                return this.currency;
            }
            set {
                this.currency = value;
            }
        }
        
        public virtual object Clone() {
            Credit2 copy;
            copy = new Credit2(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A long amount in a field named cents, plus a reference string. The long allows amounts
    /// beyond the int range.
    /// </summary>
    public class Receipt: System.ICloneable, IBinaryPacket {
        private long cents;
        
        private string reference = string.Empty;
        
        public Receipt() {
        }
        
        public Receipt(Receipt other) {
            this.cents = other.cents;
            this.reference = other.reference;
        }
        
        public long Cents {
            get {
                return this.cents;
            }
            set {
                this.cents = value;
            }
        }
        
        public string Reference {
            get {
                return this.reference;
            }
            set {
                this.reference = value;
            }
        }
        
        public virtual object Clone() {
            Receipt copy;
            copy = new Receipt(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields; Clone returns a fresh Stub.
    /// </summary>
    public class Stub: System.ICloneable, IBinaryPacket {
        public Stub() {
        }
        
        public Stub(Stub other) {
        }
        
        public virtual object Clone() {
            Stub copy;
            copy = new Stub(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Only a LinkedList of int. Order and duplicates are kept, and no total or average is computed
    /// here.
    /// </summary>
    public class Scores: System.ICloneable, IBinaryPacket {
        private System.Collections.Generic.LinkedList<int> values = new System.Collections.Generic.LinkedList<int>();
        
        public Scores() {
        }
        
        public Scores(Scores other) {
            // A fresh list with the same ints, so the clone's scores are independent of the
            // source.
            this.values = new System.Collections.Generic.LinkedList<int>(other.values);
        }
        
        public System.Collections.Generic.LinkedList<int> Values {
            get {
                return this.values;
            }
            set {
                this.values = value;
            }
        }
        
        public virtual object Clone() {
            Scores copy;
            copy = new Scores(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields; copying or cloning one yields another instance with no data.
    /// </summary>
    public class Checkpoint: System.ICloneable, IBinaryPacket {
        public Checkpoint() {
        }
        
        public Checkpoint(Checkpoint other) {
        }
        
        public virtual object Clone() {
            Checkpoint copy;
            copy = new Checkpoint(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields and stores no position.
    /// </summary>
    public class Cursor: System.ICloneable, IBinaryPacket {
        public Cursor() {
        }
        
        public Cursor(Cursor other) {
        }
        
        public virtual object Clone() {
            Cursor copy;
            copy = new Cursor(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields; its copy constructor ignores other.
    /// </summary>
    public class Handle2: System.ICloneable, IBinaryPacket {
        public Handle2() {
        }
        
        public Handle2(Handle2 other) {
        }
        
        public virtual object Clone() {
            Handle2 copy;
            copy = new Handle2(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A long reading and a unit string kept side by side. Nothing converts the reading or checks
    /// it against the unit.
    /// </summary>
    public class Measurement: System.ICloneable, IBinaryPacket {
        private long reading;
        
        private string unit = string.Empty;
        
        public Measurement() {
        }
        
        /// <summary>
        /// Copies both fields. MeasurementSeries does not call this, so its copies share
        /// Measurement objects.
        /// </summary>
        public Measurement(Measurement other) {
            this.reading = other.reading;
            this.unit = other.unit;
        }
        
        public long Reading {
            get {
                return this.reading;
            }
            set {
                this.reading = value;
            }
        }
        
        public string Unit {
            get {
                return this.unit;
            }
            set {
                this.unit = value;
            }
        }
        
        public virtual object Clone() {
            Measurement copy;
            copy = new Measurement(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Only a LinkedList of Measurement; sample order is the list order.
    /// </summary>
    public class MeasurementSeries: System.ICloneable, IBinaryPacket {
        private System.Collections.Generic.LinkedList<Measurement> samples = new System.Collections.Generic.LinkedList<Measurement>();
        
        public MeasurementSeries() {
        }
        
        public MeasurementSeries(MeasurementSeries other) {
            // A new list over the same Measurement objects. Setting Reading on a sample in the
            // copy changes the source's sample too, since both lists hold one shared object.
            this.samples = new System.Collections.Generic.LinkedList<Measurement>(other.samples);
        }
        
        public System.Collections.Generic.LinkedList<Measurement> Samples {
            get {
                return this.samples;
            }
            set {
                this.samples = value;
            }
        }
        
        /// <summary>
        /// Removing samples from the clone leaves the source's list intact, but samples themselves
        /// stay shared.
        /// </summary>
        public virtual object Clone() {
            MeasurementSeries copy;
            copy = new MeasurementSeries(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields; each Clone call makes a new instance.
    /// </summary>
    public class Beacon: System.ICloneable, IBinaryPacket {
        public Beacon() {
        }
        
        public Beacon(Beacon other) {
        }
        
        public virtual object Clone() {
            Beacon copy;
            copy = new Beacon(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Has no fields; the copy constructor and Clone carry nothing across.
    /// </summary>
    public class Spacer: System.ICloneable, IBinaryPacket {
        public Spacer() {
        }
        
        public Spacer(Spacer other) {
        }
        
        public virtual object Clone() {
            Spacer copy;
            copy = new Spacer(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Derives from NetMessage and adds only constructors and the SlotKind enum. The numeric kind
    /// and an optional body are handed to the NetMessage constructor.
    /// </summary>
    public class SlotPacket: NetMessage {
        /// <summary>
        /// Runs NetMessage's parameterless constructor and sets nothing of its own.
        /// </summary>
        public SlotPacket() {
        }
        
        /// <summary>
        /// Casts kind to uint for the base constructor. Every SlotKind member is non-negative, so
        /// the number passes through unchanged, e.g. COM_REQ_SERVER_TIME becomes 2539. A negative
        /// int cast to SlotKind would wrap in the default unchecked context, e.g. -1 becomes
        /// 4294967295. The body defaults to null, so a kind can be passed without a payload object.
        /// </summary>
        public SlotPacket(SlotPacket.SlotKind kind, IBinaryPacket body = null): 
                base((uint)kind, body) {
        }
        /// <summary>
        /// Slot0 to Slot59 equal their numbers; the named kinds follow from 2500. Renumbering or
        /// reordering members would change what is sent for existing kinds.
        /// </summary>
        public enum SlotKind {
            /// <summary>
            /// Slot0 is also the default value of SlotKind, so default(SlotKind) or an unset
            /// SlotKind field gives 0.
            /// </summary>
            Slot0 = 0,
            Slot1 = 1,
            Slot2 = 2,
            Slot3 = 3,
            Slot4 = 4,
            Slot5 = 5,
            Slot6 = 6,
            Slot7 = 7,
            Slot8 = 8,
            Slot9 = 9,
            Slot10 = 10,
            Slot11 = 11,
            Slot12 = 12,
            Slot13 = 13,
            Slot14 = 14,
            Slot15 = 15,
            Slot16 = 16,
            Slot17 = 17,
            Slot18 = 18,
            Slot19 = 19,
            Slot20 = 20,
            Slot21 = 21,
            Slot22 = 22,
            Slot23 = 23,
            Slot24 = 24,
            Slot25 = 25,
            Slot26 = 26,
            Slot27 = 27,
            Slot28 = 28,
            Slot29 = 29,
            Slot30 = 30,
            Slot31 = 31,
            Slot32 = 32,
            Slot33 = 33,
            Slot34 = 34,
            Slot35 = 35,
            Slot36 = 36,
            Slot37 = 37,
            Slot38 = 38,
            Slot39 = 39,
            Slot40 = 40,
            Slot41 = 41,
            Slot42 = 42,
            Slot43 = 43,
            Slot44 = 44,
            Slot45 = 45,
            Slot46 = 46,
            Slot47 = 47,
            Slot48 = 48,
            Slot49 = 49,
            Slot50 = 50,
            Slot51 = 51,
            Slot52 = 52,
            Slot53 = 53,
            Slot54 = 54,
            Slot55 = 55,
            Slot56 = 56,
            Slot57 = 57,
            Slot58 = 58,
            Slot59 = 59,
            /// <summary>
            /// The named kinds run without gaps from 2500 to 2551, 52 members, and values 60 to
            /// 2499 belong to no member. A new member added after REQUEST_SOMETHING_REQ with no
            /// explicit value would take 2552.
            /// </summary>
            COMMUNITY_DENY_FRIEND_REQ = 2500,
            COMMUNITY_P2P_MESSAGE_DELETE_REQ = 2501,
            COMMUNITY_P2P_MESSAGE_HISTORY_REQ = 2502,
            COMMUNITY_P2P_MESSAGE_HISTORY_SIMPLE_REQ = 2503,
            COMMUNITY_P2P_MESSAGE_LIST_REQ = 2504,
            COMMUNITY_P2P_MESSAGE_SEND_REQ = 2505,
            COMMUNITY_P2P_MESSAGE_SET_READ_REQ = 2506,
            COMMUNITY_REGIST_FBINVITECODE_REQ = 2507,
            COMMUNITY_REQUEST_SOMETHING_REQ = 2508,
            COMMUNITY_REQ_ADDFRIEND = 2509,
            COMMUNITY_REQ_CHANGEFAVORITESFRIEND = 2510,
            COMMUNITY_REQ_CHANGENICKNAME = 2511,
            COMMUNITY_REQ_CHANGEPROFILEIMAGE = 2512,
            COMMUNITY_REQ_CHANNEL_USER_LIST = 2513,
            /// <summary>
            /// COM_ and COMMUNITY_ names share one consecutive range; the prefix carries no numeric
            /// meaning here.
            /// </summary>
            COM_REQ_ALL_BROADCAST = 2514,
            COM_REQ_ALL_FRIENDS = 2515,
            COM_REQ_CHANNEL_INFO_LST = 2516,
            COM_REQ_CHK_NOTICE = 2517,
            COM_REQ_CONFIRM_FREQ = 2518,
            COM_REQ_COOLTIME_BONUS = 2519,
            COM_REQ_FB_FRIEND_INFO = 2520,
            COM_REQ_FRIEND_COUNT = 2521,
            COM_REQ_FRIEND_DENY = 2522,
            COM_REQ_FRIEND_REQ_LST = 2523,
            COM_REQ_GET_GAMEINFO = 2524,
            COM_REQ_GET_PROFILE = 2525,
            COM_REQ_GLOBAL_USER_CNT = 2526,
            COM_REQ_INVITE_CODE = 2527,
            COM_REQ_INVITE_USER = 2528,
            COM_REQ_LEVEL_INFO_LST = 2529,
            COM_REQ_MSG_BLOCK_UNBLOCK = 2530,
            COM_REQ_MSG_CENTER = 2531,
            COM_REQ_MSG_CONTENTS = 2532,
            COM_REQ_NEW_FRIENDS = 2533,
            COM_REQ_ONLINE_USER = 2534,
            COM_REQ_PRESENT_INVENTORY = 2535,
            COM_REQ_PRESENT_PICKED_UP = 2536,
            COM_REQ_PRESENT_PICK_UP = 2537,
            COM_REQ_REMAIN_IMPTN_CNT = 2538,
            COM_REQ_SERVER_TIME = 2539,
            COM_REQ_UNREAD_COUNT = 2540,
            COM_REQ_UNREAD_COUNT_DETAIL = 2541,
            COM_REQ_USER_BASE_INFO = 2542,
            COM_REQ_cb_follow_bet_list = 2543,
            NOTICE_REQ = 2544,
            REFILL_MONEY_INFO_REQ = 2545,
            REFILL_REQ = 2546,
            REFRESH_MONEY_REQ = 2547,
            REGIST_FBINVITECODE_REQ = 2548,
            REGIST_FRIEND_INVITE_CODE_REQ = 2549,
            REMOVE_FRIEND_REQ = 2550,
            /// <summary>
            /// The highest value in the enum. REQUEST_SOMETHING_REQ (2551) and
            /// COMMUNITY_REQUEST_SOMETHING_REQ (2508) are distinct values, so the two kinds are not
            /// interchangeable.
            /// </summary>
            REQUEST_SOMETHING_REQ = 2551,
        }
    }
    
    /// <summary>
    /// An int version plus two LinkedLists, one of SpanRecord and one of MeasurementRecord, each
    /// starting empty.
    /// </summary>
    public class Procedure: System.ICloneable, IBinaryPacket {
        private int version;
        
        private System.Collections.Generic.LinkedList<SpanRecord> steps = new System.Collections.Generic.LinkedList<SpanRecord>();
        
        private System.Collections.Generic.LinkedList<MeasurementRecord> notes = new System.Collections.Generic.LinkedList<MeasurementRecord>();
        
        public Procedure() {
        }
        
        public Procedure(Procedure other) {
            this.version = other.version;
            // Both lists are rebuilt from other's lists in turn. If either is null, the LinkedList
            // constructor throws ArgumentNullException, so the object under construction is never
            // returned. Elements are not copied, so class-typed records are shared with the
            // source.
            this.steps = new System.Collections.Generic.LinkedList<SpanRecord>(other.steps);
            this.notes = new System.Collections.Generic.LinkedList<MeasurementRecord>(other.notes);
        }
        
        public int Version {
            get {
                return this.version;
            }
            set {
                this.version = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<SpanRecord> Steps {
            get {
                return this.steps;
            }
            set {
                this.steps = value;
            }
        }
        
        /// <summary>
        /// Holds MeasurementRecord items rather than the Measurement class above. Generic lists are
        /// invariant, so a MeasurementSeries list cannot be assigned here.
        /// </summary>
        public System.Collections.Generic.LinkedList<MeasurementRecord> Notes {
            get {
                return this.notes;
            }
            set {
                this.notes = value;
            }
        }
        
        /// <summary>
        /// The clone owns two new lists with the source's elements, and Version is copied as is.
        /// </summary>
        public virtual object Clone() {
            Procedure copy;
            copy = new Procedure(this);
            return copy;
        }
    }
    
    /// <summary>
    /// A single int Index with no lower bound, so -1 can be stored.
    /// </summary>
    public class Bookmark: System.ICloneable, IBinaryPacket {
        private int index;
        
        public Bookmark() {
        }
        
        public Bookmark(Bookmark other) {
            this.index = other.index;
        }
        
        public int Index {
            get {
                return this.index;
            }
            set {
                this.index = value;
            }
        }
        
        public virtual object Clone() {
            Bookmark copy;
            copy = new Bookmark(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Four edge values plus Width and Height as separate fields. Nothing computes Width or Height
    /// from the edges, so all six can disagree.
    /// </summary>
    public class Margins2: System.ICloneable, IBinaryPacket {
        private int left;
        
        private int top;
        
        private int right;
        
        private int bottom;
        
        private int width;
        
        private int height;
        
        public Margins2() {
        }
        
        /// <summary>
        /// Copies all six ints in declaration order. A copy of left 5, right 5 and width 100 reads
        /// the same values and changes independently.
        /// </summary>
        public Margins2(Margins2 other) {
            this.left = other.left;
            this.top = other.top;
            this.right = other.right;
            this.bottom = other.bottom;
            this.width = other.width;
            this.height = other.height;
        }
        
        public int Left {
            get {
                return this.left;
            }
            set {
                this.left = value;
            }
        }
        
        public int Top {
            get {
                return this.top;
            }
            set {
                this.top = value;
            }
        }
        
        public int Right {
            get {
                return this.right;
            }
            set {
                this.right = value;
            }
        }
        
        public int Bottom {
            get {
                return this.bottom;
            }
            set {
                this.bottom = value;
            }
        }
        
        public int Width {
            get {
                return this.width;
            }
            set {
                this.width = value;
            }
        }
        
        public int Height {
            get {
                return this.height;
            }
            set {
                this.height = value;
            }
        }
        
        public virtual object Clone() {
            Margins2 copy;
            copy = new Margins2(this);
            return copy;
        }
    }
    
    /// <summary>
    /// Numerator and Denominator as raw ints, with no reduction. A zero Denominator is stored, and
    /// integer division by it throws DivideByZeroException.
    /// </summary>
    public class Ratio: System.ICloneable, IBinaryPacket {
        private int numerator;
        
        private int denominator;
        
        public Ratio() {
        }
        
        /// <summary>
        /// Copies the pair unchanged, e.g. 2 over 4 stays 2 over 4 rather than 1 over 2.
        /// </summary>
        public Ratio(Ratio other) {
            this.numerator = other.numerator;
            this.denominator = other.denominator;
        }
        
        public int Numerator {
            get {
                return this.numerator;
            }
            set {
                this.numerator = value;
            }
        }
        
        public int Denominator {
            get {
                return this.denominator;
            }
            set {
                this.denominator = value;
            }
        }
        
        public virtual object Clone() {
            Ratio copy;
            copy = new Ratio(this);
            return copy;
        }
    }
    
    /// <summary>
    /// An int Code, five strings, a long Population and a LinkedList of Slot3. The NotOnWire alias
    /// properties at the end read and write Code, Name and Street.
    /// </summary>
    public class Address: System.ICloneable, IBinaryPacket {
        private int code;
        
        private string name = string.Empty;
        
        private string street = string.Empty;
        
        private string city = string.Empty;
        
        /// <summary>
        /// Starts empty. The copy constructor rebuilds it as a new list over the same elements.
        /// </summary>
        private System.Collections.Generic.LinkedList<Slot3> waypoints = new System.Collections.Generic.LinkedList<Slot3>();
        
        private string zip = string.Empty;
        
        private long population;
        
        private string country = string.Empty;
        
        public Address() {
        }
        
        public Address(Address other) {
            this.code = other.code;
            this.name = other.name;
            this.street = other.street;
            this.city = other.city;
            // A new list over other's Slot3 elements. A null Waypoints on other throws
            // ArgumentNullException here, after code, name, street and city are already assigned
            // on the half-built object.
            this.waypoints = new System.Collections.Generic.LinkedList<Slot3>(other.waypoints);
            this.zip = other.zip;
            this.population = other.population;
            this.country = other.country;
        }
        
        public int Code {
            get {
                return this.code;
            }
            set {
                this.code = value;
            }
        }
        
        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
            }
        }
        
        public string Street {
            get {
                return this.street;
            }
            set {
                this.street = value;
            }
        }
        
        public string City {
            get {
                return this.city;
            }
            set {
                this.city = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Slot3> Waypoints {
            get {
                return this.waypoints;
            }
            set {
                this.waypoints = value;
            }
        }
        
        public string Zip {
            get {
                return this.zip;
            }
            set {
                this.zip = value;
            }
        }
        
        public long Population {
            get {
                return this.population;
            }
            set {
                this.population = value;
            }
        }
        
        public string Country {
            get {
                return this.country;
            }
            set {
                this.country = value;
            }
        }
        
        /// <summary>
        /// The clone copies Code, so its Id and ouf aliases read the same number as the source's.
        /// </summary>
        public virtual object Clone() {
            Address copy;
            copy = new Address(this);
            return copy;
        }
        
        // The names that the friend list reads; each is the field it stands for.
        [NotOnWire] public int ouf { get { return Code; } set { Code = value; } }
        /// <summary>
        /// Id has no field of its own: setting Id to 42 sets Code to 42, and ouf then also reads
        /// 42.
        /// </summary>
        [NotOnWire] public int Id { get { return Code; } set { Code = value; } }
        /// <summary>
        /// oui forwards to Name and oum to Street. Writing through either alias replaces the string
        /// on this object only, and clones made earlier keep their own values.
        /// </summary>
        [NotOnWire] public string oui { get { return Name; } set { Name = value; } }
        [NotOnWire] public string oum { get { return Street; } set { Street = value; } }
    }
    }
