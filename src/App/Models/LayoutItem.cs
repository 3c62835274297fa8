/*
 * Describes one layout entry: an index, name and kind, 64-bit start and end values, width, height
 * and depth, and a tag and a link string. The setters store any value, so nothing here keeps Start
 * at or below End or the sizes positive. Clone goes through the copy constructor, which copies all
 * ten fields.
 */
using System;

namespace App.Models
{
	public class LayoutItem : ICloneable, IBinaryPacket
	{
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

		public string Kind
		{
			get
			{
				return this.kind;
			}
			set
			{
				this.kind = value;
			}
		}

		public long Start
		{
			get
			{
				return this.start;
			}
			set
			{
				this.start = value;
			}
		}

		public long End
		{
			get
			{
				return this.end;
			}
			set
			{
				this.end = value;
			}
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

		public string Link
		{
			get
			{
				return this.link;
			}
			set
			{
				this.link = value;
			}
		}

		public virtual object Clone()
		{
			LayoutItem item = new LayoutItem(this);
			return item;
		}

		public LayoutItem()
		{
		}

		/// <summary>
		/// All fields are value types or immutable strings, so this field-by-field copy shares no
		/// mutable state with other. A null other throws NullReferenceException.
		/// </summary>
		public LayoutItem(LayoutItem other)
		{
			this.index = other.index;
			this.name = other.name;
			this.kind = other.kind;
			this.start = other.start;
			this.end = other.end;
			this.width = other.width;
			this.height = other.height;
			this.depth = other.depth;
			this.tag = other.tag;
			this.link = other.link;
		}

		private int index;

		private string name = string.Empty;

		private string kind = string.Empty;

		private long start;

		private long end;

		private int width;

		private int height;

		private int depth;

		private string tag = string.Empty;

		private string link = string.Empty;
	}
}
