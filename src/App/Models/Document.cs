/*
 * Gathers a DocumentInfo, a ProfileRecord, a Color2, several lists and a dictionary together with
 * a set of scalar fields, and copies them through a copy constructor. The depth of the copy
 * differs by field. The three nested objects are cloned. Each list and the dictionary are rebuilt
 * as new containers that still hold the same element objects. So after Clone, adding to the copy's
 * ExtendedProfiles leaves the source's list unchanged, but editing an ExtendedProfile held in both
 * lists changes it for both.
 */
namespace App.Models
{
	using System;
	using System.Collections.Generic;
	
	
	/// <summary>玩家改动信息</summary>
	public class Document : ICloneable, IBinaryPacket
	{
		/// <summary>
		/// Starts as an empty DocumentInfo, so Info is non-null unless a caller sets it to null.
		/// </summary>
		DocumentInfo info = new DocumentInfo();
		
		/// <summary>真实 hp</summary>
		int generation;
		
		/// <summary>坐骑信息</summary>
		ProfileRecord profile = new ProfileRecord();
		
		/// <summary>真实 mp</summary>
		int position;
		
		/// <summary>宠物背包</summary>
		List<ExtendedProfile> extendedProfiles = new List<ExtendedProfile>();
		
		/// <summary>宠物栏位</summary>
		List<Attribute> attributes = new List<Attribute>();
		
		/// <summary>宠物图鉴</summary>
		List<ExtendedProfile> extras = new List<ExtendedProfile>();
		
		/// <summary>当前激活宠物 ID</summary>
		int flags2;
		
		/// <summary>待激活宠物 ID</summary>
		int layer;
		
		Color2 palette = new Color2();
		
		/// <summary>是否激活好友增益</summary>
		bool isSaved;
		
		/// <summary>
		/// /扩现状态标记：false 扩现 true 打开栏位</summary>
		bool isReadOnly;
		
		/// <summary>宠物背包最大数量</summary>
		int cursor;
		
		/// <summary>体验卡宠物</summary>
		Dictionary<int, int> mapping = new Dictionary<int, int>();
		
		/// <summary>宠物背包体验时间</summary>
		int offset2;
		
		long timestamp;
		
		/// <summary>合体技持续回合剩余数</summary>
		int counter;
		
		/// <summary>合击技能信息</summary>
		List<Bundle2> bundles = new List<Bundle2>();
		
		/// <summary>
		/// Stored as given; nothing in this class computes it or checks it against the other
		/// fields.
		/// </summary>
		int checksum;
		
		public Document()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Document(Document a)
		{
			// info, profile and palette must be non-null on the source, because their Clone
			// methods are called; a null there throws NullReferenceException.
			this.info = (DocumentInfo)a.info.Clone();
			this.generation = a.generation;
			// Profile is cloned through the virtual Clone, so an ExtendedProfile stored here comes
			// back as an ExtendedProfile before the cast to ProfileRecord.
			this.profile = (ProfileRecord)a.profile.Clone();
			this.position = a.position;
			// The List copy constructor copies references. The new list is separate, but its
			// ExtendedProfile items are the same objects as in a. A null list on the source throws
			// ArgumentNullException.
			this.extendedProfiles = new List<ExtendedProfile>(a.extendedProfiles);
			this.attributes = new List<Attribute>(a.attributes);
			this.extras = new List<ExtendedProfile>(a.extras);
			this.flags2 = a.flags2;
			this.layer = a.layer;
			this.palette = (Color2)a.palette.Clone();
			this.isSaved = a.isSaved;
			this.isReadOnly = a.isReadOnly;
			this.cursor = a.cursor;
			// The copied dictionary gets the same int pairs. Because they are value types, the two
			// dictionaries are fully independent: changing mapping[3] in the copy leaves
			// a.mapping[3] as it was.
			this.mapping = new Dictionary<int, int>(a.mapping);
			this.offset2 = a.offset2;
			this.timestamp = a.timestamp;
			this.counter = a.counter;
			// As with the profile lists, the Bundle2 items are shared with a, not cloned.
			this.bundles = new List<Bundle2>(a.bundles);
			this.checksum = a.checksum;
		}
		
		public DocumentInfo Info
		{
			get { return this.info; }
			set { this.info = value; }
		}
		
		/// <summary>真实 hp</summary>
		public int Generation
		{
			get { return this.generation; }
			set { this.generation = value; }
		}
		
		/// <summary>坐骑信息</summary>
		public ProfileRecord Profile
		{
			get { return this.profile; }
			set { this.profile = value; }
		}
		
		/// <summary>真实 mp</summary>
		public int Position
		{
			get { return this.position; }
			set { this.position = value; }
		}
		
		/// <summary>宠物背包</summary>
		public List<ExtendedProfile> ExtendedProfiles
		{
			get { return this.extendedProfiles; }
			set { this.extendedProfiles = value; }
		}
		
		/// <summary>宠物栏位</summary>
		public List<Attribute> Attributes
		{
			get { return this.attributes; }
			set { this.attributes = value; }
		}
		
		/// <summary>宠物图鉴</summary>
		public List<ExtendedProfile> Extras
		{
			get { return this.extras; }
			set { this.extras = value; }
		}
		
		/// <summary>当前激活宠物 ID</summary>
		public int Flags2
		{
			get { return this.flags2; }
			set { this.flags2 = value; }
		}
		
		/// <summary>待激活宠物 ID</summary>
		public int Layer
		{
			get { return this.layer; }
			set { this.layer = value; }
		}
		
		public Color2 Palette
		{
			get { return this.palette; }
			set { this.palette = value; }
		}
		
		/// <summary>是否激活好友增益</summary>
		public bool IsSaved
		{
			get { return this.isSaved; }
			set { this.isSaved = value; }
		}
		
		/// <summary>
		/// /扩现状态标记：false 扩现 true 打开栏位</summary>
		public bool IsReadOnly
		{
			get { return this.isReadOnly; }
			set { this.isReadOnly = value; }
		}
		
		/// <summary>宠物背包最大数量</summary>
		public int Cursor
		{
			get { return this.cursor; }
			set { this.cursor = value; }
		}
		
		/// <summary>体验卡宠物</summary>
		public Dictionary<int, int> Mapping
		{
			get { return this.mapping; }
			set { this.mapping = value; }
		}
		
		/// <summary>宠物背包体验时间</summary>
		public int Offset2
		{
			get { return this.offset2; }
			set { this.offset2 = value; }
		}
		
		public long Timestamp
		{
			get { return this.timestamp; }
			set { this.timestamp = value; }
		}
		
		/// <summary>合体技持续回合剩余数</summary>
		public int Counter
		{
			get { return this.counter; }
			set { this.counter = value; }
		}
		
		/// <summary>合击技能信息</summary>
		public List<Bundle2> Bundles
		{
			get { return this.bundles; }
			set { this.bundles = value; }
		}
		
		public int Checksum
		{
			get { return this.checksum; }
			set { this.checksum = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Document(this);
			return clone;
		}
	}
}
