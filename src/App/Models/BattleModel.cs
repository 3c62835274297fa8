/*
 * Declares three more cloneable packet classes: Totals with three long amounts, Metrics with four
 * int counts and two long times, and Table, which adds a Dictionary from int keys to Totals beside
 * its scalar fields. Each copies itself through a copy constructor that Clone calls.
 */
using System.Collections.Generic;

namespace App.Models
{
  public class Totals : System.ICloneable, IBinaryPacket
  {
    private long total;
    private long spent;
    private long remaining;
    public Totals()
    {
    }
    public Totals(Totals other)
    {
      total = other.total;
      spent = other.spent;
      remaining = other.remaining;
    }
    public long Total
    {
      get { return total; }
      set { total = value; }
    }
    public long Spent
    {
      get { return spent; }
      set { spent = value; }
    }
    /// <summary>
    /// Nothing ties Remaining to Total minus Spent; each of the three is set on its own, and a
    /// clone copies all three as they stand.
    /// </summary>
    public long Remaining
    {
      get { return remaining; }
      set { remaining = value; }
    }
    public virtual object Clone()
    {
      Totals copy = new Totals(this);
      return copy;
    }
  }
  public class Metrics : System.ICloneable, IBinaryPacket
  {
    private int hits;
    private int misses;
    private int evictions;
    private int capacity;
    private long started;
    private long ended;
    public Metrics()
    {
    }
    public Metrics(Metrics other)
    {
      hits = other.hits;
      misses = other.misses;
      evictions = other.evictions;
      capacity = other.capacity;
      started = other.started;
      ended = other.ended;
    }
    public int Hits
    {
      get { return hits; }
      set { hits = value; }
    }
    public int Misses
    {
      get { return misses; }
      set { misses = value; }
    }
    public int Evictions
    {
      get { return evictions; }
      set { evictions = value; }
    }
    public int Capacity
    {
      get { return capacity; }
      set { capacity = value; }
    }
    public long Started
    {
      get { return started; }
      set { started = value; }
    }
    public long Ended
    {
      get { return ended; }
      set { ended = value; }
    }
    public virtual object Clone()
    {
      Metrics copy = new Metrics(this);
      return copy;
    }
  }
  public class Table : System.ICloneable, IBinaryPacket
  {
    private int rows;
    private int columns;
    private int version;
    private long offset;
    private long limit;
    private int checksum;
    /// <summary>
    /// One Totals per int key; the Dictionary indexer replaces the value for a key that already
    /// exists, while Add throws on a duplicate key.
    /// </summary>
    private global::System.Collections.Generic.Dictionary<int, Totals> entries = new global::System.Collections.Generic.Dictionary<int, Totals>();
    public Table()
    {
    }
    public Table(Table other)
    {
      rows = other.rows;
      columns = other.columns;
      version = other.version;
      offset = other.offset;
      limit = other.limit;
      // Copies the key/value pairs into a new Dictionary, but the Totals values are the same
      // objects, so changing Spent through the copy changes the source's entry too; adding or
      // removing keys stays separate.
      entries = new global::System.Collections.Generic.Dictionary<int, Totals>(other.entries);
      checksum = other.checksum;
    }
    public int Rows
    {
      get { return rows; }
      set { rows = value; }
    }
    public int Columns
    {
      get { return columns; }
      set { columns = value; }
    }
    public int Version
    {
      get { return version; }
      set { version = value; }
    }
    public long Offset
    {
      get { return offset; }
      set { offset = value; }
    }
    public long Limit
    {
      get { return limit; }
      set { limit = value; }
    }
    public global::System.Collections.Generic.Dictionary<int, Totals> Entries
    {
      get { return entries; }
      set { entries = value; }
    }
    public int Checksum
    {
      get { return checksum; }
      set { checksum = value; }
    }
    public virtual object Clone()
    {
      Table copy = new Table(this);
      return copy;
    }
  }
}
