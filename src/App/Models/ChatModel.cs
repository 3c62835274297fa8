/*
 * Declares cloneable packet classes built like the other model classes: Release, Delta, Snapshot
 * and Coordinate hold only value fields, SnapshotList wraps a list of Snapshot, and SnapshotHolder
 * pairs a version number with one Snapshot. Snapshot and Coordinate add NotOnWire aliases that
 * forward to existing properties.
 */
namespace App.Models
{
  public class Release : System.ICloneable, IBinaryPacket
  {
    private int build;
    public Release()
    {
    }
    public Release(Release other)
    {
      build = other.build;
    }
    public int Build
    {
      get { return build; }
      set { build = value; }
    }
    public virtual object Clone()
    {
      Release copy = new Release(this);
      return copy;
    }
  }
  public class Snapshot : System.ICloneable, IBinaryPacket
  {
    private int index;
    private long stamp;
    private int flags;
    public Snapshot()
    {
    }
    public Snapshot(Snapshot other)
    {
      index = other.index;
      stamp = other.stamp;
      flags = other.flags;
    }
    public int Index
    {
      get { return index; }
      set { index = value; }
    }
    public long Stamp
    {
      get { return stamp; }
      set { stamp = value; }
    }
    public int Flags
    {
      get { return flags; }
      set { flags = value; }
    }
    public virtual object Clone()
    {
      Snapshot copy = new Snapshot(this);
      return copy;
    }
    // The names that the game code reads; each is the field it stands for.
    [NotOnWire] public int Receiver { get { return Index; } set { Index = value; } }
    /// <summary>
    /// Stuff forwards to Snapshot's int Flags property; Stamp has no alias and is read under its
    /// own name.
    /// </summary>
    [NotOnWire] public int Stuff { get { return Flags; } set { Flags = value; } }
  }
  public class SnapshotList : System.ICloneable, IBinaryPacket
  {
    private global::System.Collections.Generic.List<Snapshot> snapshots = new global::System.Collections.Generic.List<Snapshot>();
    public SnapshotList()
    {
    }
    public SnapshotList(SnapshotList other)
    {
      // Shallow copy: the new list holds the same Snapshot objects, so editing a Receiver through
      // the copy changes the source.
      snapshots = new global::System.Collections.Generic.List<Snapshot>(other.snapshots);
    }
    public global::System.Collections.Generic.List<Snapshot> Snapshots
    {
      get { return snapshots; }
      set { snapshots = value; }
    }
    public virtual object Clone()
    {
      SnapshotList copy = new SnapshotList(this);
      return copy;
    }
  }
  public class Delta : System.ICloneable, IBinaryPacket
  {
    private int amount;
    public Delta()
    {
    }
    public Delta(Delta other)
    {
      amount = other.amount;
    }
    public int Amount
    {
      get { return amount; }
      set { amount = value; }
    }
    public virtual object Clone()
    {
      Delta copy = new Delta(this);
      return copy;
    }
  }
  public class SnapshotHolder : System.ICloneable, IBinaryPacket
  {
    private int version;
    private Snapshot snapshot = new Snapshot();
    public SnapshotHolder()
    {
    }
    public SnapshotHolder(SnapshotHolder other)
    {
      version = other.version;
      // Snapshot is cloned, so a copied holder can change its Snapshot's fields without affecting
      // the source.
      snapshot = (Snapshot)other.snapshot.Clone();
    }
    public int Version
    {
      get { return version; }
      set { version = value; }
    }
    public Snapshot Snapshot
    {
      get { return snapshot; }
      set { snapshot = value; }
    }
    public virtual object Clone()
    {
      SnapshotHolder copy = new SnapshotHolder(this);
      return copy;
    }
  }
  public class Coordinate : System.ICloneable, IBinaryPacket
  {
    private int x;
    private int y;
    private int z;
    public Coordinate()
    {
    }
    public Coordinate(Coordinate other)
    {
      x = other.x;
      y = other.y;
      z = other.z;
    }
    public int X
    {
      get { return x; }
      set { x = value; }
    }
    /// <summary>
    /// Of the three coordinates, only Y gets a game-facing alias below; X and Z are read under
    /// their own names.
    /// </summary>
    public int Y
    {
      get { return y; }
      set { y = value; }
    }
    public int Z
    {
      get { return z; }
      set { z = value; }
    }
    public virtual object Clone()
    {
      Coordinate copy = new Coordinate(this);
      return copy;
    }
    // The names that the game code reads; each is the field it stands for.
    [NotOnWire] public int PlayerSeatId { get { return Y; } set { Y = value; } }
  }
}
