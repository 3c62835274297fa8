/*
 * Plain data holders, each with a parameterless constructor, a copy constructor, properties over
 * private fields, and a Clone that goes through the copy constructor. Every data class declares
 * IBinaryPacket, so any of them can be passed as the packet to the Command and Alert constructors,
 * which hand a numeric kind and that packet to NetMessage. Copies differ in depth. Scalars and
 * strings are copied as values or references. Single nested Size3D, Address, ContactInfo or
 * PlainSize fields are cloned. Collections are rebuilt as new lists that hold the same element
 * references as the source. Properties return and store the live field, so reading or setting one
 * never makes a copy.
 */
using System;
using System.Collections.Generic;

namespace App.Models {

/// <summary>
/// Holds a linked list of Range7 values. A copy gets its own list, so adding or removing entries on
/// the copy leaves the source list unchanged. The Range7 elements are carried over as they are, so
/// if Range7 is a class, both lists point to the same objects.
/// </summary>
public class ItemBag : ICloneable, IBinaryPacket {
    public ItemBag() {
    }

    public ItemBag(ItemBag src) {
        // The LinkedList constructor walks the source in order and adds each element, so a source
        // of [a, b] gives a copy of [a, b] in the same order. A null stored through the setter
        // makes this throw ArgumentNullException, and a null src throws NullReferenceException.
        mItems = new LinkedList<Range7>(src.mItems);
    }

    /// <summary>
    /// The getter hands out the live list and the setter keeps the caller's list as is, so changes
    /// made by either holder are seen by the other.
    /// </summary>
    public LinkedList<Range7> Items {
        get {
            return mItems;
        }
        set {
            mItems = value;
        }
    }

    /// <summary>
    /// Returns object, so callers cast back to ItemBag. Because the result is built with new
    /// ItemBag, a subclass that does not override Clone gets back a plain ItemBag.
    /// </summary>
    public virtual object Clone() {
        ItemBag o = new ItemBag(this);
        return o;
    }

    private LinkedList<Range7> mItems = new LinkedList<Range7>();
}

/// <summary>
/// Wraps a single int total. The copy constructor duplicates the value, so later changes to either
/// instance do not reach the other.
/// </summary>
public class Counter3 : ICloneable, IBinaryPacket {
    public Counter3() {
    }

    public Counter3(Counter3 src) {
        mTotal = src.mTotal;
    }

    public int Total {
        get {
            return mTotal;
        }
        set {
            mTotal = value;
        }
    }

    public virtual object Clone() {
        Counter3 o = new Counter3(this);
        return o;
    }

    private int mTotal;
}

/// <summary>
/// Holds one long tick count with no unit conversion or range check. Any long, including a negative
/// one, is stored and copied as given.
/// </summary>
public class Timestamp : ICloneable, IBinaryPacket {
    public Timestamp() {
    }

    public Timestamp(Timestamp src) {
        mTicks = src.mTicks;
    }

    public long Ticks {
        get {
            return mTicks;
        }
        set {
            mTicks = value;
        }
    }

    public virtual object Clone() {
        Timestamp o = new Timestamp(this);
        return o;
    }

    private long mTicks;
}

/// <summary>
/// Groups a Size3D location, an int priority, two strings, two long times and a retry count. No
/// field is checked against another, so an EndTime earlier than StartTime is kept as set.
/// </summary>
public class WorkItem : ICloneable, IBinaryPacket {
    public WorkItem() {
    }

    public WorkItem(WorkItem src) {
        // The location is the only field cloned rather than shared. The object returned by
        // Size3D's Clone is cast back, which throws InvalidCastException if it is another type. A
        // location set to null throws NullReferenceException here, before any later field is
        // copied.
        mLocation = (Size3D)src.mLocation.Clone();
        mPriority = src.mPriority;
        // .NET strings are immutable, so sharing the reference for Title and Summary gives the
        // same independence as a deep copy.
        mTitle = src.mTitle;
        mSummary = src.mSummary;
        mStartTime = src.mStartTime;
        mEndTime = src.mEndTime;
        mRetries = src.mRetries;
    }

    /// <summary>
    /// Unlike the copy constructor, this setter keeps the caller's Size3D object itself. Any later
    /// change to that object also changes this WorkItem's location.
    /// </summary>
    public Size3D Location {
        get {
            return mLocation;
        }
        set {
            mLocation = value;
        }
    }

    public int Priority {
        get {
            return mPriority;
        }
        set {
            mPriority = value;
        }
    }

    public string Title {
        get {
            return mTitle;
        }
        set {
            mTitle = value;
        }
    }

    public string Summary {
        get {
            return mSummary;
        }
        set {
            mSummary = value;
        }
    }

    public long StartTime {
        get {
            return mStartTime;
        }
        set {
            mStartTime = value;
        }
    }

    public long EndTime {
        get {
            return mEndTime;
        }
        set {
            mEndTime = value;
        }
    }

    public int Retries {
        get {
            return mRetries;
        }
        set {
            mRetries = value;
        }
    }

    public virtual object Clone() {
        WorkItem o = new WorkItem(this);
        return o;
    }

    /// <summary>
    /// Starts as a fresh Size3D, so a newly built WorkItem can be copied or cloned without a null
    /// location.
    /// </summary>
    private Size3D mLocation = new Size3D();
    private int mPriority;
    /// <summary>
    /// Both strings start empty rather than null, so a default WorkItem has non-null Title and
    /// Summary until a caller assigns null.
    /// </summary>
    private string mTitle = string.Empty;
    private string mSummary = string.Empty;
    private long mStartTime;
    private long mEndTime;
    private int mRetries;
}

/// <summary>
/// One int level, copied by value by the copy constructor and so by Clone.
/// </summary>
public class Badge3 : ICloneable, IBinaryPacket {
    public Badge3() {
    }

    public Badge3(Badge3 src) {
        mLevel = src.mLevel;
    }

    public int Level {
        get {
            return mLevel;
        }
        set {
            mLevel = value;
        }
    }

    public virtual object Clone() {
        Badge3 o = new Badge3(this);
        return o;
    }

    private int mLevel;
}

/// <summary>
/// Keeps a minimum and a maximum as two independent ints. Nothing keeps Minimum at or below
/// Maximum: setting Minimum to 10 and Maximum to 3 leaves exactly those values.
/// </summary>
public class Range6 : ICloneable, IBinaryPacket {
    public Range6() {
    }

    public Range6(Range6 src) {
        mMinimum = src.mMinimum;
        mMaximum = src.mMaximum;
    }

    public int Minimum {
        get {
            return mMinimum;
        }
        set {
            mMinimum = value;
        }
    }

    public int Maximum {
        get {
            return mMaximum;
        }
        set {
            mMaximum = value;
        }
    }

    public virtual object Clone() {
        Range6 o = new Range6(this);
        return o;
    }

    private int mMinimum;
    private int mMaximum;
}

/// <summary>
/// A width and height pair of ints with no sign check. A Size2 with Width -5 is stored and copied
/// like any other.
/// </summary>
public class Size2 : ICloneable, IBinaryPacket {
    public Size2() {
    }

    public Size2(Size2 src) {
        mWidth = src.mWidth;
        mHeight = src.mHeight;
    }

    public int Width {
        get {
            return mWidth;
        }
        set {
            mWidth = value;
        }
    }

    public int Height {
        get {
            return mHeight;
        }
        set {
            mHeight = value;
        }
    }

    public virtual object Clone() {
        Size2 o = new Size2(this);
        return o;
    }

    private int mWidth;
    private int mHeight;
}

/// <summary>
/// Holds one int score with no range applied. A copy gets the value, not a link to the source.
/// </summary>
public class Grade : ICloneable, IBinaryPacket {
    public Grade() {
    }

    public Grade(Grade src) {
        mScore = src.mScore;
    }

    public int Score {
        get {
            return mScore;
        }
        set {
            mScore = value;
        }
    }

    public virtual object Clone() {
        Grade o = new Grade(this);
        return o;
    }

    private int mScore;
}

/// <summary>
/// The widest flat record here: an id, name, version, label, three long times, an int flags value,
/// two value-type lists and a revision number. Its lists are List&lt;T&gt; rather than
/// LinkedList&lt;T&gt;, so callers can index Codes and Stamps directly.
/// </summary>
public class Profile3 : ICloneable, IBinaryPacket {
    public Profile3() {
    }

    public Profile3(Profile3 src) {
        mId = src.mId;
        mName = src.mName;
        mVersion = src.mVersion;
        mLabel = src.mLabel;
        mCreated = src.mCreated;
        mModified = src.mModified;
        mExpires = src.mExpires;
        mFlags = src.mFlags;
        // The int and long lists are rebuilt element by element. Because the elements are values,
        // the copies are fully separate: with source Codes [1, 2], setting copy.Codes[0] = 9
        // leaves the source at [1, 2]. A null list stored through a setter makes this throw
        // ArgumentNullException.
        mCodes = new List<int>(src.mCodes);
        mStamps = new List<long>(src.mStamps);
        mRevision = src.mRevision;
    }

    public int Id {
        get {
            return mId;
        }
        set {
            mId = value;
        }
    }

    public string Name {
        get {
            return mName;
        }
        set {
            mName = value;
        }
    }

    public int Version {
        get {
            return mVersion;
        }
        set {
            mVersion = value;
        }
    }

    public string Label {
        get {
            return mLabel;
        }
        set {
            mLabel = value;
        }
    }

    public long Created {
        get {
            return mCreated;
        }
        set {
            mCreated = value;
        }
    }

    public long Modified {
        get {
            return mModified;
        }
        set {
            mModified = value;
        }
    }

    public long Expires {
        get {
            return mExpires;
        }
        set {
            mExpires = value;
        }
    }

    /// <summary>
    /// Flags is a plain int. This class never splits or tests its bits; it only stores and copies
    /// the whole value.
    /// </summary>
    public int Flags {
        get {
            return mFlags;
        }
        set {
            mFlags = value;
        }
    }

    /// <summary>
    /// Like every collection property here, the getter returns the live list. Adding to
    /// profile.Codes changes this Profile3 directly, with no copy in between.
    /// </summary>
    public List<int> Codes {
        get {
            return mCodes;
        }
        set {
            mCodes = value;
        }
    }

    public List<long> Stamps {
        get {
            return mStamps;
        }
        set {
            mStamps = value;
        }
    }

    public long Revision {
        get {
            return mRevision;
        }
        set {
            mRevision = value;
        }
    }

    public virtual object Clone() {
        Profile3 o = new Profile3(this);
        return o;
    }

    private int mId;
    private string mName = string.Empty;
    private int mVersion;
    private string mLabel = string.Empty;
    private long mCreated;
    private long mModified;
    private long mExpires;
    private int mFlags;
    private List<int> mCodes = new List<int>();
    private List<long> mStamps = new List<long>();
    private long mRevision;
}

/// <summary>
/// Pairs an index with an Address that the copy constructor clones, so each copied Slot2 holds its
/// own Address object.
/// </summary>
public class Slot2 : ICloneable, IBinaryPacket {
    public Slot2() {
    }

    public Slot2(Slot2 src) {
        mIndex = src.mIndex;
        // A null Content makes this throw NullReferenceException. The cast from object throws
        // InvalidCastException if Address's Clone returns another type.
        mContent = (Address)src.mContent.Clone();
    }

    public int Index {
        get {
            return mIndex;
        }
        set {
            mIndex = value;
        }
    }

    public Address Content {
        get {
            return mContent;
        }
        set {
            mContent = value;
        }
    }

    public virtual object Clone() {
        Slot2 o = new Slot2(this);
        return o;
    }

    private int mIndex;
    private Address mContent = new Address();
}

/// <summary>
/// Same shape as Slot2, but with a column number and a ContactInfo that is cloned on copy rather
/// than shared.
/// </summary>
public class Cell : ICloneable, IBinaryPacket {
    public Cell() {
    }

    public Cell(Cell src) {
        mColumn = src.mColumn;
        mContent = (ContactInfo)src.mContent.Clone();
    }

    public int Column {
        get {
            return mColumn;
        }
        set {
            mColumn = value;
        }
    }

    public ContactInfo Content {
        get {
            return mContent;
        }
        set {
            mContent = value;
        }
    }

    public virtual object Clone() {
        Cell o = new Cell(this);
        return o;
    }

    private int mColumn;
    private ContactInfo mContent = new ContactInfo();
}

/// <summary>
/// Integer X and Y, both copied by value, so a copied Point can change independently of its source.
/// </summary>
public class Point : ICloneable, IBinaryPacket {
    public Point() {
    }

    public Point(Point src) {
        mX = src.mX;
        mY = src.mY;
    }

    public int X {
        get {
            return mX;
        }
        set {
            mX = value;
        }
    }

    public int Y {
        get {
            return mY;
        }
        set {
            mY = value;
        }
    }

    public virtual object Clone() {
        Point o = new Point(this);
        return o;
    }

    private int mX;
    private int mY;
}

/// <summary>
/// Code, severity and text. The copy constructor copies all three, and because the text is a
/// string, changing the copy's Text cannot change the source's.
/// </summary>
public class Note2 : ICloneable, IBinaryPacket {
    public Note2() {
    }

    public Note2(Note2 src) {
        mCode = src.mCode;
        mSeverity = src.mSeverity;
        mText = src.mText;
    }

    public int Code {
        get {
            return mCode;
        }
        set {
            mCode = value;
        }
    }

    public int Severity {
        get {
            return mSeverity;
        }
        set {
            mSeverity = value;
        }
    }

    public string Text {
        get {
            return mText;
        }
        set {
            mText = value;
        }
    }

    public virtual object Clone() {
        Note2 o = new Note2(this);
        return o;
    }

    private int mCode;
    private int mSeverity;
    private string mText = string.Empty;
}

/// <summary>
/// A single int number, copied by value.
/// </summary>
public class Ticket3 : ICloneable, IBinaryPacket {
    public Ticket3() {
    }

    public Ticket3(Ticket3 src) {
        mNumber = src.mNumber;
    }

    public int Number {
        get {
            return mNumber;
        }
        set {
            mNumber = value;
        }
    }

    public virtual object Clone() {
        Ticket3 o = new Ticket3(this);
        return o;
    }

    private int mNumber;
}

/// <summary>
/// Quantity, batch number, sender and receiver strings, a Size3D origin and two long times. Only
/// the origin is cloned on copy; every other field is a value or an immutable string.
/// </summary>
public class Shipment2 : ICloneable, IBinaryPacket {
    public Shipment2() {
    }

    public Shipment2(Shipment2 src) {
        mQuantity = src.mQuantity;
        mBatch = src.mBatch;
        mSender = src.mSender;
        mReceiver = src.mReceiver;
        // Runs after Quantity, Batch, Sender and Receiver are assigned. If Origin is null, the
        // throw here ends construction, so the caller never receives the partly filled object.
        mOrigin = (Size3D)src.mOrigin.Clone();
        mStarted = src.mStarted;
        mFinished = src.mFinished;
    }

    public int Quantity {
        get {
            return mQuantity;
        }
        set {
            mQuantity = value;
        }
    }

    public int Batch {
        get {
            return mBatch;
        }
        set {
            mBatch = value;
        }
    }

    public string Sender {
        get {
            return mSender;
        }
        set {
            mSender = value;
        }
    }

    public string Receiver {
        get {
            return mReceiver;
        }
        set {
            mReceiver = value;
        }
    }

    public Size3D Origin {
        get {
            return mOrigin;
        }
        set {
            mOrigin = value;
        }
    }

    public long Started {
        get {
            return mStarted;
        }
        set {
            mStarted = value;
        }
    }

    public long Finished {
        get {
            return mFinished;
        }
        set {
            mFinished = value;
        }
    }

    public virtual object Clone() {
        Shipment2 o = new Shipment2(this);
        return o;
    }

    private int mQuantity;
    private int mBatch;
    private string mSender = string.Empty;
    private string mReceiver = string.Empty;
    private Size3D mOrigin = new Size3D();
    private long mStarted;
    private long mFinished;
}

/// <summary>
/// A numbered list of Shipment2 entries. With source entries [A, B], the copy can drop B without
/// touching the source. Changing A's Quantity through the copy is still visible in the source,
/// because no entry is cloned.
/// </summary>
public class Manifest : ICloneable, IBinaryPacket {
    public Manifest() {
    }

    public Manifest(Manifest src) {
        mNumber = src.mNumber;
        // The shipments do not go through Shipment2's copy constructor, so even their Origin
        // objects stay shared between the two manifests.
        mEntries = new LinkedList<Shipment2>(src.mEntries);
    }

    public int Number {
        get {
            return mNumber;
        }
        set {
            mNumber = value;
        }
    }

    public LinkedList<Shipment2> Entries {
        get {
            return mEntries;
        }
        set {
            mEntries = value;
        }
    }

    public virtual object Clone() {
        Manifest o = new Manifest(this);
        return o;
    }

    private int mNumber;
    private LinkedList<Shipment2> mEntries = new LinkedList<Shipment2>();
}

/// <summary>
/// A sequence number with a linked list of Address payloads. The list is new on copy, but its
/// Address objects are the same references. This differs from Slot2, which clones its single
/// Address.
/// </summary>
public class Batch22 : ICloneable, IBinaryPacket {
    public Batch22() {
    }

    public Batch22(Batch22 src) {
        mSequence = src.mSequence;
        mPayloads = new LinkedList<Address>(src.mPayloads);
    }

    public int Sequence {
        get {
            return mSequence;
        }
        set {
            mSequence = value;
        }
    }

    public LinkedList<Address> Payloads {
        get {
            return mPayloads;
        }
        set {
            mPayloads = value;
        }
    }

    public virtual object Clone() {
        Batch22 o = new Batch22(this);
        return o;
    }

    private int mSequence;
    private LinkedList<Address> mPayloads = new LinkedList<Address>();
}

/// <summary>
/// A priority plus a linked list of Address messages. The copy has its own list over the same
/// Address objects, so only adding or removing entries is independent.
/// </summary>
public class Envelope2 : ICloneable, IBinaryPacket {
    public Envelope2() {
    }

    public Envelope2(Envelope2 src) {
        mPriority = src.mPriority;
        mMessages = new LinkedList<Address>(src.mMessages);
    }

    public int Priority {
        get {
            return mPriority;
        }
        set {
            mPriority = value;
        }
    }

    public LinkedList<Address> Messages {
        get {
            return mMessages;
        }
        set {
            mMessages = value;
        }
    }

    public virtual object Clone() {
        Envelope2 o = new Envelope2(this);
        return o;
    }

    private int mPriority;
    private LinkedList<Address> mMessages = new LinkedList<Address>();
}

/// <summary>
/// A serial number with a linked list of Address contents, copied the same way as Batch22 and
/// Envelope2.
/// </summary>
public class Bundle4 : ICloneable, IBinaryPacket {
    public Bundle4() {
    }

    public Bundle4(Bundle4 src) {
        mSerial = src.mSerial;
        mContents = new LinkedList<Address>(src.mContents);
    }

    public int Serial {
        get {
            return mSerial;
        }
        set {
            mSerial = value;
        }
    }

    public LinkedList<Address> Contents {
        get {
            return mContents;
        }
        set {
            mContents = value;
        }
    }

    public virtual object Clone() {
        Bundle4 o = new Bundle4(this);
        return o;
    }

    private int mSerial;
    private LinkedList<Address> mContents = new LinkedList<Address>();
}

/// <summary>
/// One linked list of Layout3 notices, laid out exactly like Outbox. The two are separate types, so
/// a value of one cannot be passed where the other is expected.
/// </summary>
public class Inbox : ICloneable, IBinaryPacket {
    public Inbox() {
    }

    public Inbox(Inbox src) {
        // Rebuilds the list in the same order over the same Layout3 elements. A null Notices
        // stored through the setter makes this throw ArgumentNullException.
        mNotices = new LinkedList<Layout3>(src.mNotices);
    }

    public LinkedList<Layout3> Notices {
        get {
            return mNotices;
        }
        set {
            mNotices = value;
        }
    }

    public virtual object Clone() {
        Inbox o = new Inbox(this);
        return o;
    }

    private LinkedList<Layout3> mNotices = new LinkedList<Layout3>();
}

/// <summary>
/// Mirror of Inbox: one list of Layout3 notices, copied as a new list over shared elements.
/// </summary>
public class Outbox : ICloneable, IBinaryPacket {
    public Outbox() {
    }

    public Outbox(Outbox src) {
        mNotices = new LinkedList<Layout3>(src.mNotices);
    }

    public LinkedList<Layout3> Notices {
        get {
            return mNotices;
        }
        set {
            mNotices = value;
        }
    }

    public virtual object Clone() {
        Outbox o = new Outbox(this);
        return o;
    }

    private LinkedList<Layout3> mNotices = new LinkedList<Layout3>();
}

/// <summary>
/// An index with a linked list of Measurement members. On copy, membership is independent but the
/// Measurement objects are shared.
/// </summary>
public class Group3 : ICloneable, IBinaryPacket {
    public Group3() {
    }

    public Group3(Group3 src) {
        mIndex = src.mIndex;
        mMembers = new LinkedList<Measurement>(src.mMembers);
    }

    public int Index {
        get {
            return mIndex;
        }
        set {
            mIndex = value;
        }
    }

    public LinkedList<Measurement> Members {
        get {
            return mMembers;
        }
        set {
            mMembers = value;
        }
    }

    public virtual object Clone() {
        Group3 o = new Group3(this);
        return o;
    }

    private int mIndex;
    private LinkedList<Measurement> mMembers = new LinkedList<Measurement>();
}

/// <summary>
/// A linked list of Transfer articles with no other field. The copy gets a new list over the same
/// Transfer objects.
/// </summary>
public class Catalog2 : ICloneable, IBinaryPacket {
    public Catalog2() {
    }

    public Catalog2(Catalog2 src) {
        mArticles = new LinkedList<Transfer>(src.mArticles);
    }

    public LinkedList<Transfer> Articles {
        get {
            return mArticles;
        }
        set {
            mArticles = value;
        }
    }

    public virtual object Clone() {
        Catalog2 o = new Catalog2(this);
        return o;
    }

    private LinkedList<Transfer> mArticles = new LinkedList<Transfer>();
}

/// <summary>
/// Same layout and copy behaviour as Catalog2, under a separate type.
/// </summary>
public class Archive3 : ICloneable, IBinaryPacket {
    public Archive3() {
    }

    public Archive3(Archive3 src) {
        mArticles = new LinkedList<Transfer>(src.mArticles);
    }

    public LinkedList<Transfer> Articles {
        get {
            return mArticles;
        }
        set {
            mArticles = value;
        }
    }

    public virtual object Clone() {
        Archive3 o = new Archive3(this);
        return o;
    }

    private LinkedList<Transfer> mArticles = new LinkedList<Transfer>();
}

/// <summary>
/// Adds no fields of its own. Everything it carries is set up by NetMessage from the kind number
/// and the packet given to the constructor.
/// </summary>
public class Command : NetMessage {
    /// <summary>
    /// Kind0 to Kind65 run from 0 to 65, the named kinds from 2400. Each one must match the peer's
    /// table for the same value.
    /// </summary>
    public enum CommandKind {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
        Kind4 = 4,
        Kind5 = 5,
        Kind6 = 6,
        Kind7 = 7,
        Kind8 = 8,
        Kind9 = 9,
        Kind10 = 10,
        Kind11 = 11,
        Kind12 = 12,
        Kind13 = 13,
        Kind14 = 14,
        Kind15 = 15,
        Kind16 = 16,
        Kind17 = 17,
        Kind18 = 18,
        Kind19 = 19,
        Kind20 = 20,
        Kind21 = 21,
        Kind22 = 22,
        Kind23 = 23,
        Kind24 = 24,
        Kind25 = 25,
        Kind26 = 26,
        Kind27 = 27,
        Kind28 = 28,
        Kind29 = 29,
        Kind30 = 30,
        Kind31 = 31,
        Kind32 = 32,
        Kind33 = 33,
        Kind34 = 34,
        Kind35 = 35,
        Kind36 = 36,
        Kind37 = 37,
        Kind38 = 38,
        Kind39 = 39,
        Kind40 = 40,
        Kind41 = 41,
        Kind42 = 42,
        Kind43 = 43,
        Kind44 = 44,
        Kind45 = 45,
        Kind46 = 46,
        Kind47 = 47,
        Kind48 = 48,
        Kind49 = 49,
        Kind50 = 50,
        Kind51 = 51,
        Kind52 = 52,
        Kind53 = 53,
        Kind54 = 54,
        Kind55 = 55,
        Kind56 = 56,
        Kind57 = 57,
        Kind58 = 58,
        Kind59 = 59,
        Kind60 = 60,
        Kind61 = 61,
        Kind62 = 62,
        Kind63 = 63,
        Kind64 = 64,
        Kind65 = 65,
        /// <summary>
        /// Every member has an explicit value, so reordering lines changes nothing. Giving two
        /// names one number would make them indistinguishable once cast to uint. The named kinds
        /// run without gaps from COMMUNITY_ANS_ADDFRIEND at 2400 to UPDATE_CHANNEL_INFO_LIST_NTF at
        /// 2457, 58 names in all.
        /// </summary>
        COMMUNITY_ANS_ADDFRIEND = 2400,
        COMMUNITY_ANS_ADDMSGCOUNT = 2401,
        COMMUNITY_ANS_ADDNOTICE = 2402,
        COMMUNITY_ANS_ADDP2PMESSAGE = 2403,
        COMMUNITY_ANS_CHANGEFAVORITESFRIEND = 2404,
        COMMUNITY_ANS_CHANGENICKNAME = 2405,
        COMMUNITY_ANS_CHANGEPROFILEIMAGE = 2406,
        COMMUNITY_ANS_CHANNEL_USER_LIST = 2407,
        COMMUNITY_DENY_FRIEND_ANS = 2408,
        COMMUNITY_P2P_MESSAGE_DELETE_ANS = 2409,
        COMMUNITY_P2P_MESSAGE_HISTORY_ANS = 2410,
        COMMUNITY_P2P_MESSAGE_LIST_ANS = 2411,
        COMMUNITY_P2P_MESSAGE_SEND_ANS = 2412,
        COMMUNITY_P2P_MESSAGE_SET_READ_ANS = 2413,
        COMMUNITY_REGIST_FBINVITECODE_ANS = 2414,
        COMMUNITY_REQUEST_SOMETHING_ANS = 2415,
        COM_ANS_ALL_BROADCAST = 2416,
        COM_ANS_ALL_FRIENDS = 2417,
        COM_ANS_CHANNEL_INFO_LST = 2418,
        COM_ANS_CHK_NOTICE = 2419,
        COM_ANS_CONFIRM_FREQ = 2420,
        COM_ANS_COOLTIME_BONUS = 2421,
        COM_ANS_FB_FRIEND_INFO = 2422,
        COM_ANS_FRIEND_COUNT = 2423,
        COM_ANS_FRIEND_DENY = 2424,
        COM_ANS_FRIEND_REQ_LST = 2425,
        COM_ANS_GET_GAMEINFO = 2426,
        COM_ANS_GET_PROFILE = 2427,
        COM_ANS_GLOBAL_USER_CNT = 2428,
        COM_ANS_INVITE_CODE = 2429,
        COM_ANS_INVITE_USER = 2430,
        COM_ANS_INVITE_USER_NTF = 2431,
        COM_ANS_LEVEL_INFO_LST = 2432,
        COM_ANS_MSG_BLOCK_UNBLOCK = 2433,
        COM_ANS_MSG_CENTER = 2434,
        COM_ANS_MSG_CONTENTS = 2435,
        COM_ANS_NEW_FRIENDS = 2436,
        COM_ANS_NOTIFY_MESSAGE = 2437,
        COM_ANS_ONLINE_USER = 2438,
        COM_ANS_PRESENT_INVENTORY = 2439,
        COM_ANS_PRESENT_PICKED_UP = 2440,
        COM_ANS_PRESENT_PICK_UP = 2441,
        COM_ANS_REMAIN_IMPTN_CNT = 2442,
        COM_ANS_SERVER_TIME = 2443,
        COM_ANS_UNREAD_COUNT = 2444,
        COM_ANS_UNREAD_COUNT_DETAIL = 2445,
        COM_ANS_USER_BASE_INFO = 2446,
        COM_ANS_cb_follow_bet_list = 2447,
        NOTICE_ANS = 2448,
        REFILL_ANS = 2449,
        REFILL_MONEY_INFO_ANS = 2450,
        REFRESH_MONEY_ANS = 2451,
        REGIST_FBINVITECODE_ANS = 2452,
        REGIST_FRIEND_INVITE_CODE_ANS = 2453,
        REMOVE_FRIEND_ANS = 2454,
        REQUEST_SOMETHING_ANS = 2455,
        UPDATE_BROADCASTING_NTF = 2456,
        UPDATE_CHANNEL_INFO_LIST_NTF = 2457,
    }

    /// <summary>
    /// Leaves the kind and packet to whatever NetMessage's own parameterless constructor sets.
    /// </summary>
    public Command() {
    }

    /// <summary>
    /// The enum is cast to uint before the base call. Every member is non-negative, so the cast
    /// keeps the number: REFILL_ANS becomes 2449. The packet defaults to null, so a kind can be
    /// sent with no body. Any data class declared here fits as b, because each declares
    /// IBinaryPacket.
    /// </summary>
    public Command(CommandKind a, IBinaryPacket b = null) : base((uint) a, b) {
    }
}

/// <summary>
/// Holds a PlainSize preamble and a ContactInfo payload, both cloned on copy, plus a sequence
/// number and a token string.
/// </summary>
public class Session2 : ICloneable, IBinaryPacket {
    public Session2() {
    }

    public Session2(Session2 src) {
        // The preamble is cloned first. If it is null, construction throws before the payload is
        // read. If only the payload is null, the throw comes after the preamble clone has already
        // been made and is then dropped.
        mPreamble = (PlainSize)src.mPreamble.Clone();
        mPayload = (ContactInfo)src.mPayload.Clone();
        mSequence = src.mSequence;
        mToken = src.mToken;
    }

    public PlainSize Preamble {
        get {
            return mPreamble;
        }
        set {
            mPreamble = value;
        }
    }

    public ContactInfo Payload {
        get {
            return mPayload;
        }
        set {
            mPayload = value;
        }
    }

    public int Sequence {
        get {
            return mSequence;
        }
        set {
            mSequence = value;
        }
    }

    /// <summary>
    /// Starts as an empty string. Copying shares the string reference, which is enough because
    /// strings cannot be changed in place.
    /// </summary>
    public string Token {
        get {
            return mToken;
        }
        set {
            mToken = value;
        }
    }

    public virtual object Clone() {
        Session2 o = new Session2(this);
        return o;
    }

    private PlainSize mPreamble = new PlainSize();
    private ContactInfo mPayload = new ContactInfo();
    private int mSequence;
    private string mToken = string.Empty;
}

/// <summary>
/// Has no fields, so the copy constructor has nothing to copy and Clone yields a new, empty
/// Heartbeat2. Two instances differ only by identity.
/// </summary>
public class Heartbeat2 : ICloneable, IBinaryPacket {
    public Heartbeat2() {
    }

    public Heartbeat2(Heartbeat2 src) {
    }

    public virtual object Clone() {
        Heartbeat2 o = new Heartbeat2(this);
        return o;
    }
}

/// <summary>
/// Field-free like Heartbeat2. Copy and Clone only produce a fresh empty instance of the same type.
/// </summary>
public class Shutdown : ICloneable, IBinaryPacket {
    public Shutdown() {
    }

    public Shutdown(Shutdown src) {
    }

    public virtual object Clone() {
        Shutdown o = new Shutdown(this);
        return o;
    }
}

/// <summary>
/// A single long count named Seconds. It is stored and copied without conversion, with no check
/// against negative values.
/// </summary>
public class Duration : ICloneable, IBinaryPacket {
    public Duration() {
    }

    public Duration(Duration src) {
        mSeconds = src.mSeconds;
    }

    public long Seconds {
        get {
            return mSeconds;
        }
        set {
            mSeconds = value;
        }
    }

    public virtual object Clone() {
        Duration o = new Duration(this);
        return o;
    }

    private long mSeconds;
}

/// <summary>
/// Holds a digest string, empty by default. Nothing here computes or compares it; the string is
/// copied as is.
/// </summary>
public class Checksum : ICloneable, IBinaryPacket {
    public Checksum() {
    }

    public Checksum(Checksum src) {
        mDigest = src.mDigest;
    }

    public string Digest {
        get {
            return mDigest;
        }
        set {
            mDigest = value;
        }
    }

    public virtual object Clone() {
        Checksum o = new Checksum(this);
        return o;
    }

    private string mDigest = string.Empty;
}

/// <summary>
/// A second NetMessage subtype with its own kind numbering, built the same way as Command but with
/// a required packet argument.
/// </summary>
public class Alert : NetMessage {
    public enum AlertKind {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
        Kind4 = 4,
        Kind5 = 5,
        Kind6 = 6,
        /// <summary>
        /// Both Alert and Command kinds reach NetMessage as uint. Their named ranges do not
        /// overlap, since Alert uses 1700 to 1703 and Command uses 2400 to 2457. The plain values 0
        /// to 6 exist in both enums, though, so Kind3 of either becomes the same number 3.
        /// </summary>
        CHANNEL_REQ_JOIN = 1700,
        CHANNEL_REQ_LEAVE = 1701,
        CHANNEL_REQ_ROOMLIST = 1702,
        CHANNEL_REQ_USERLIST = 1703,
    }

    public Alert() {
    }

    /// <summary>
    /// The kind is passed to NetMessage as a uint. Keep the numbers stable and add new kinds at the
    /// end.
    /// </summary>
    public Alert(AlertKind a, IBinaryPacket b) : base((uint) a, b) {
    }
}

/// <summary>
/// A step count, a cloned Size3D origin, a list of uint marks, a list of Entry2 segments, two long
/// times and a phase. Fields are assigned in a different order from their declarations. That
/// changes nothing, since each assignment reads only the source, except that a null Origin stops
/// the copy after Steps.
/// </summary>
public class Trajectory : ICloneable, IBinaryPacket {
    public Trajectory() {
    }

    public Trajectory(Trajectory src) {
        mSteps = src.mSteps;
        mOrigin = (Size3D)src.mOrigin.Clone();
        // Marks hold uint values, so this new list is fully independent. Segments get a new list
        // but the same Entry2 elements, so if Entry2 is a class, edits to a segment show through
        // both trajectories.
        mMarks = new LinkedList<uint>(src.mMarks);
        mSegments = new LinkedList<Entry2>(src.mSegments);
        mEnded = src.mEnded;
        mStarted = src.mStarted;
        mPhase = src.mPhase;
    }

    public int Steps {
        get {
            return mSteps;
        }
        set {
            mSteps = value;
        }
    }

    public Size3D Origin {
        get {
            return mOrigin;
        }
        set {
            mOrigin = value;
        }
    }

    public long Started {
        get {
            return mStarted;
        }
        set {
            mStarted = value;
        }
    }

    public long Ended {
        get {
            return mEnded;
        }
        set {
            mEnded = value;
        }
    }

    public int Phase {
        get {
            return mPhase;
        }
        set {
            mPhase = value;
        }
    }

    public LinkedList<uint> Marks {
        get {
            return mMarks;
        }
        set {
            mMarks = value;
        }
    }

    public LinkedList<Entry2> Segments {
        get {
            return mSegments;
        }
        set {
            mSegments = value;
        }
    }

    public virtual object Clone() {
        Trajectory o = new Trajectory(this);
        return o;
    }

    private int mSteps;
    private Size3D mOrigin = new Size3D();
    private LinkedList<uint> mMarks = new LinkedList<uint>();
    private LinkedList<Entry2> mSegments = new LinkedList<Entry2>();
    private long mEnded;
    private long mStarted;
    private int mPhase;
}

/// <summary>
/// One int attempt count with no upper limit, copied by value.
/// </summary>
public class Retry : ICloneable, IBinaryPacket {
    public Retry() {
    }

    public Retry(Retry src) {
        mAttempts = src.mAttempts;
    }

    public int Attempts {
        get {
            return mAttempts;
        }
        set {
            mAttempts = value;
        }
    }

    public virtual object Clone() {
        Retry o = new Retry(this);
        return o;
    }

    private int mAttempts;
}

/// <summary>
/// Holds a destination, quantity, price, discount, code, total, units, priority, deadline and
/// status. Total is a stored field, not computed: nothing here derives it from Quantity, Price or
/// Discount, so a caller that changes Price must set Total too if the two are meant to agree.
/// </summary>
public class Order : ICloneable, IBinaryPacket {
    public Order() {
    }

    public Order(Order src) {
        // Destination is the only reference field cloned. Code is a string and shared, and the
        // rest are values.
        mDestination = (Size3D)src.mDestination.Clone();
        mQuantity = src.mQuantity;
        mPrice = src.mPrice;
        mDiscount = src.mDiscount;
        mCode = src.mCode;
        mTotal = src.mTotal;
        mUnits = src.mUnits;
        mPriority = src.mPriority;
        mDeadline = src.mDeadline;
        mStatus = src.mStatus;
    }

    public Size3D Destination {
        get {
            return mDestination;
        }
        set {
            mDestination = value;
        }
    }

    public int Quantity {
        get {
            return mQuantity;
        }
        set {
            mQuantity = value;
        }
    }

    public long Price {
        get {
            return mPrice;
        }
        set {
            mPrice = value;
        }
    }

    public long Discount {
        get {
            return mDiscount;
        }
        set {
            mDiscount = value;
        }
    }

    public string Code {
        get {
            return mCode;
        }
        set {
            mCode = value;
        }
    }

    public long Total {
        get {
            return mTotal;
        }
        set {
            mTotal = value;
        }
    }

    public int Units {
        get {
            return mUnits;
        }
        set {
            mUnits = value;
        }
    }

    public int Priority {
        get {
            return mPriority;
        }
        set {
            mPriority = value;
        }
    }

    public long Deadline {
        get {
            return mDeadline;
        }
        set {
            mDeadline = value;
        }
    }

    public int Status {
        get {
            return mStatus;
        }
        set {
            mStatus = value;
        }
    }

    public virtual object Clone() {
        Order o = new Order(this);
        return o;
    }

    private Size3D mDestination = new Size3D();
    private int mQuantity;
    private long mPrice;
    private long mDiscount;
    private string mCode = string.Empty;
    private long mTotal;
    private int mUnits;
    private int mPriority;
    private long mDeadline;
    private int mStatus;
}

/// <summary>
/// A cloned Size3D waypoint with stop and lane ints and long distance and elapsed values. No value
/// is derived from another.
/// </summary>
public class Leg : ICloneable, IBinaryPacket {
    public Leg() {
    }

    public Leg(Leg src) {
        mWaypoint = (Size3D)src.mWaypoint.Clone();
        mStop = src.mStop;
        mLane = src.mLane;
        mDistance = src.mDistance;
        mElapsed = src.mElapsed;
    }

    public Size3D Waypoint {
        get {
            return mWaypoint;
        }
        set {
            mWaypoint = value;
        }
    }

    public int Stop {
        get {
            return mStop;
        }
        set {
            mStop = value;
        }
    }

    public int Lane {
        get {
            return mLane;
        }
        set {
            mLane = value;
        }
    }

    public long Distance {
        get {
            return mDistance;
        }
        set {
            mDistance = value;
        }
    }

    public long Elapsed {
        get {
            return mElapsed;
        }
        set {
            mElapsed = value;
        }
    }

    public virtual object Clone() {
        Leg o = new Leg(this);
        return o;
    }

    private Size3D mWaypoint = new Size3D();
    private int mStop;
    private int mLane;
    private long mDistance;
    private long mElapsed;
}

/// <summary>
/// Weight is an int and Mass a long, each set on its own, and nothing links the two. The PlainSize
/// label is the only field cloned on copy.
/// </summary>
public class Parcel : ICloneable, IBinaryPacket {
    public Parcel() {
    }

    public Parcel(Parcel src) {
        mWeight = src.mWeight;
        // Assigned after Weight, so a null Label stops construction with only Weight copied.
        mLabel = (PlainSize)src.mLabel.Clone();
        mSender = src.mSender;
        mMass = src.mMass;
        mRecipient = src.mRecipient;
    }

    public int Weight {
        get {
            return mWeight;
        }
        set {
            mWeight = value;
        }
    }

    public PlainSize Label {
        get {
            return mLabel;
        }
        set {
            mLabel = value;
        }
    }

    public string Sender {
        get {
            return mSender;
        }
        set {
            mSender = value;
        }
    }

    public long Mass {
        get {
            return mMass;
        }
        set {
            mMass = value;
        }
    }

    public string Recipient {
        get {
            return mRecipient;
        }
        set {
            mRecipient = value;
        }
    }

    public virtual object Clone() {
        Parcel o = new Parcel(this);
        return o;
    }

    private int mWeight;
    private PlainSize mLabel = new PlainSize();
    private string mSender = string.Empty;
    private long mMass;
    private string mRecipient = string.Empty;
}

/// <summary>
/// A zone number with a linked list of Parcels. Parcel's copy constructor is not called for the
/// elements, so a copied Courier shares each Parcel, label included.
/// </summary>
public class Courier : ICloneable, IBinaryPacket {
    public Courier() {
    }

    public Courier(Courier src) {
        mZone = src.mZone;
        mParcels = new LinkedList<Parcel>(src.mParcels);
    }

    public int Zone {
        get {
            return mZone;
        }
        set {
            mZone = value;
        }
    }

    public LinkedList<Parcel> Parcels {
        get {
            return mParcels;
        }
        set {
            mParcels = value;
        }
    }

    public virtual object Clone() {
        Courier o = new Courier(this);
        return o;
    }

    private int mZone;
    private LinkedList<Parcel> mParcels = new LinkedList<Parcel>();
}

/// <summary>
/// A number, an amount and a linked list of Orders. Amount is stored, not summed from Orders, so
/// adding an Order leaves Amount as it was.
/// </summary>
public class Invoice : ICloneable, IBinaryPacket {
    public Invoice() {
    }

    public Invoice(Invoice src) {
        mNumber = src.mNumber;
        mAmount = src.mAmount;
        mOrders = new LinkedList<Order>(src.mOrders);
    }

    public int Number {
        get {
            return mNumber;
        }
        set {
            mNumber = value;
        }
    }

    public long Amount {
        get {
            return mAmount;
        }
        set {
            mAmount = value;
        }
    }

    public LinkedList<Order> Orders {
        get {
            return mOrders;
        }
        set {
            mOrders = value;
        }
    }

    public virtual object Clone() {
        Invoice o = new Invoice(this);
        return o;
    }

    private int mNumber;
    private long mAmount;
    private LinkedList<Order> mOrders = new LinkedList<Order>();
}

/// <summary>
/// Wraps only a Size3D origin, cloned on copy so each Beacon2 owns its own.
/// </summary>
public class Beacon2 : ICloneable, IBinaryPacket {
    public Beacon2() {
    }

    public Beacon2(Beacon2 src) {
        mOrigin = (Size3D)src.mOrigin.Clone();
    }

    public Size3D Origin {
        get {
            return mOrigin;
        }
        set {
            mOrigin = value;
        }
    }

    public virtual object Clone() {
        Beacon2 o = new Beacon2(this);
        return o;
    }

    private Size3D mOrigin = new Size3D();
}

/// <summary>
/// One int gain, copied by value.
/// </summary>
public class Dial : ICloneable, IBinaryPacket {
    public Dial() {
    }

    public Dial(Dial src) {
        mGain = src.mGain;
    }

    public int Gain {
        get {
            return mGain;
        }
        set {
            mGain = value;
        }
    }

    public virtual object Clone() {
        Dial o = new Dial(this);
        return o;
    }

    private int mGain;
}

/// <summary>
/// Four lists rebuilt in declared order on copy. Positions holds Size3D elements that stay shared,
/// while single Size3D fields such as WorkItem.Location and Order.Destination are cloned. Any
/// change made to one of those Size3D objects is therefore seen from both schedules.
/// </summary>
public class Schedule2 : ICloneable, IBinaryPacket {
    public Schedule2() {
    }

    public Schedule2(Schedule2 src) {
        mOutbound = new LinkedList<Order>(src.mOutbound);
        mInbound = new LinkedList<Order>(src.mInbound);
        mLegs = new LinkedList<Leg>(src.mLegs);
        // Each of the four constructions throws ArgumentNullException if its source list is null.
        // A null Positions fails only after the three earlier lists have been built.
        mPositions = new LinkedList<Size3D>(src.mPositions);
    }

    public LinkedList<Order> Outbound {
        get {
            return mOutbound;
        }
        set {
            mOutbound = value;
        }
    }

    public LinkedList<Order> Inbound {
        get {
            return mInbound;
        }
        set {
            mInbound = value;
        }
    }

    public LinkedList<Leg> Legs {
        get {
            return mLegs;
        }
        set {
            mLegs = value;
        }
    }

    public LinkedList<Size3D> Positions {
        get {
            return mPositions;
        }
        set {
            mPositions = value;
        }
    }

    public virtual object Clone() {
        Schedule2 o = new Schedule2(this);
        return o;
    }

    private LinkedList<Order> mOutbound = new LinkedList<Order>();
    private LinkedList<Order> mInbound = new LinkedList<Order>();
    private LinkedList<Leg> mLegs = new LinkedList<Leg>();
    private LinkedList<Size3D> mPositions = new LinkedList<Size3D>();
}

/// <summary>
/// Debits and Credits are new lists over shared Parcels, while Codes holds ints and is fully
/// independent. No balance is kept, and nothing here compares debits with credits.
/// </summary>
public class Ledger : ICloneable, IBinaryPacket {
    public Ledger() {
    }

    public Ledger(Ledger src) {
        mDebits = new LinkedList<Parcel>(src.mDebits);
        mCredits = new LinkedList<Parcel>(src.mCredits);
        mCodes = new LinkedList<int>(src.mCodes);
    }

    public LinkedList<Parcel> Debits {
        get {
            return mDebits;
        }
        set {
            mDebits = value;
        }
    }

    public LinkedList<Parcel> Credits {
        get {
            return mCredits;
        }
        set {
            mCredits = value;
        }
    }

    public LinkedList<int> Codes {
        get {
            return mCodes;
        }
        set {
            mCodes = value;
        }
    }

    public virtual object Clone() {
        Ledger o = new Ledger(this);
        return o;
    }

    private LinkedList<Parcel> mDebits = new LinkedList<Parcel>();
    private LinkedList<Parcel> mCredits = new LinkedList<Parcel>();
    private LinkedList<int> mCodes = new LinkedList<int>();
}

/// <summary>
/// One int vote count, copied by value.
/// </summary>
public class Tally2 : ICloneable, IBinaryPacket {
    public Tally2() {
    }

    public Tally2(Tally2 src) {
        mVotes = src.mVotes;
    }

    public int Votes {
        get {
            return mVotes;
        }
        set {
            mVotes = value;
        }
    }

    public virtual object Clone() {
        Tally2 o = new Tally2(this);
        return o;
    }

    private int mVotes;
}

/// <summary>
/// Begin and Finish longs with no ordering enforced: a Window2 with Begin 100 and Finish 50 is
/// stored and copied unchanged.
/// </summary>
public class Window2 : ICloneable, IBinaryPacket {
    public Window2() {
    }

    public Window2(Window2 src) {
        mBegin = src.mBegin;
        mFinish = src.mFinish;
    }

    public long Begin {
        get {
            return mBegin;
        }
        set {
            mBegin = value;
        }
    }

    public long Finish {
        get {
            return mFinish;
        }
        set {
            mFinish = value;
        }
    }

    public virtual object Clone() {
        Window2 o = new Window2(this);
        return o;
    }

    private long mBegin;
    private long mFinish;
}

/// <summary>
/// One int reading, copied by value.
/// </summary>
public class Gauge : ICloneable, IBinaryPacket {
    public Gauge() {
    }

    public Gauge(Gauge src) {
        mReading = src.mReading;
    }

    public int Reading {
        get {
            return mReading;
        }
        set {
            mReading = value;
        }
    }

    public virtual object Clone() {
        Gauge o = new Gauge(this);
        return o;
    }

    private int mReading;
}

/// <summary>
/// A single linked list of Entry2 segments, copied the same way as Trajectory's Segments: a new
/// list over the same elements.
/// </summary>
public class Cluster2 : ICloneable, IBinaryPacket {
    public Cluster2() {
    }

    public Cluster2(Cluster2 src) {
        mSegments = new LinkedList<Entry2>(src.mSegments);
    }

    public LinkedList<Entry2> Segments {
        get {
            return mSegments;
        }
        set {
            mSegments = value;
        }
    }

    public virtual object Clone() {
        Cluster2 o = new Cluster2(this);
        return o;
    }

    private LinkedList<Entry2> mSegments = new LinkedList<Entry2>();
}

/// <summary>
/// One long moment, copied by value, with no unit or range applied.
/// </summary>
public class Stamp : ICloneable, IBinaryPacket {
    public Stamp() {
    }

    public Stamp(Stamp src) {
        mMoment = src.mMoment;
    }

    public long Moment {
        get {
            return mMoment;
        }
        set {
            mMoment = value;
        }
    }

    public virtual object Clone() {
        Stamp o = new Stamp(this);
        return o;
    }

    private long mMoment;
}

}
