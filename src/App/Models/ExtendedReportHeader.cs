/*
 * Extends the report header with twenty-two free text slots, Text01 through Text22, each a plain
 * get/set over a field that starts as an empty string. Copying runs in two steps: the base
 * constructor copies the fifteen inherited fields, then this constructor copies the twenty-two
 * text fields. Clone overrides the base version, so a caller holding a ReportHeader reference
 * still gets an ExtendedReportHeader back.
 */
using System;

namespace App.Models
{
	/// <summary>
	/// Inheriting from ReportHeader lets an instance sit in a ReportList as well as in an
	/// ExtendedReportList.
	/// </summary>
	public class ExtendedReportHeader : ReportHeader, ICloneable, IBinaryPacket
	{
		public string Text01
		{
			get
			{
				return this.text01;
			}
			set
			{
				this.text01 = value;
			}
		}

		public string Text02
		{
			get
			{
				return this.text02;
			}
			set
			{
				this.text02 = value;
			}
		}

		public string Text03
		{
			get
			{
				return this.text03;
			}
			set
			{
				this.text03 = value;
			}
		}

		public string Text04
		{
			get
			{
				return this.text04;
			}
			set
			{
				this.text04 = value;
			}
		}

		public string Text05
		{
			get
			{
				return this.text05;
			}
			set
			{
				this.text05 = value;
			}
		}

		public string Text06
		{
			get
			{
				return this.text06;
			}
			set
			{
				this.text06 = value;
			}
		}

		public string Text07
		{
			get
			{
				return this.text07;
			}
			set
			{
				this.text07 = value;
			}
		}

		public string Text08
		{
			get
			{
				return this.text08;
			}
			set
			{
				this.text08 = value;
			}
		}

		public string Text09
		{
			get
			{
				return this.text09;
			}
			set
			{
				this.text09 = value;
			}
		}

		public string Text10
		{
			get
			{
				return this.text10;
			}
			set
			{
				this.text10 = value;
			}
		}

		public string Text11
		{
			get
			{
				return this.text11;
			}
			set
			{
				this.text11 = value;
			}
		}

		public string Text12
		{
			get
			{
				return this.text12;
			}
			set
			{
				this.text12 = value;
			}
		}

		public string Text13
		{
			get
			{
				return this.text13;
			}
			set
			{
				this.text13 = value;
			}
		}

		public string Text14
		{
			get
			{
				return this.text14;
			}
			set
			{
				this.text14 = value;
			}
		}

		public string Text15
		{
			get
			{
				return this.text15;
			}
			set
			{
				this.text15 = value;
			}
		}

		public string Text16
		{
			get
			{
				return this.text16;
			}
			set
			{
				this.text16 = value;
			}
		}

		public string Text17
		{
			get
			{
				return this.text17;
			}
			set
			{
				this.text17 = value;
			}
		}

		public string Text18
		{
			get
			{
				return this.text18;
			}
			set
			{
				this.text18 = value;
			}
		}

		public string Text19
		{
			get
			{
				return this.text19;
			}
			set
			{
				this.text19 = value;
			}
		}

		public string Text20
		{
			get
			{
				return this.text20;
			}
			set
			{
				this.text20 = value;
			}
		}

		public string Text21
		{
			get
			{
				return this.text21;
			}
			set
			{
				this.text21 = value;
			}
		}

		public string Text22
		{
			get
			{
				return this.text22;
			}
			set
			{
				this.text22 = value;
			}
		}

		/// <summary>
		/// Without this override, cloning through a ReportHeader reference would run
		/// ReportHeader.Clone, build a plain ReportHeader and lose Text01 through Text22.
		/// </summary>
		public override object Clone()
		{
			ExtendedReportHeader header = new ExtendedReportHeader(this);
			return header;
		}

		public ExtendedReportHeader()
		{
		}

		/// <summary>
		/// base(other) runs before the body, so the inherited fields are already copied when the
		/// text fields are assigned; passing other upcasts it to ReportHeader. A null other throws
		/// NullReferenceException in the base constructor before this body runs.
		/// </summary>
		public ExtendedReportHeader(ExtendedReportHeader other)
			: base(other)
		{
			// Each slot is copied by reference, and strings are immutable, so later changes to
			// either object's text do not reach the other.
			this.text01 = other.text01;
			this.text02 = other.text02;
			this.text03 = other.text03;
			this.text04 = other.text04;
			this.text05 = other.text05;
			this.text06 = other.text06;
			this.text07 = other.text07;
			this.text08 = other.text08;
			this.text09 = other.text09;
			this.text10 = other.text10;
			this.text11 = other.text11;
			this.text12 = other.text12;
			this.text13 = other.text13;
			this.text14 = other.text14;
			this.text15 = other.text15;
			this.text16 = other.text16;
			this.text17 = other.text17;
			this.text18 = other.text18;
			this.text19 = other.text19;
			this.text20 = other.text20;
			this.text21 = other.text21;
			this.text22 = other.text22;
		}

		/// <summary>
		/// Every slot starts as an empty string rather than null, so a fresh header reads as empty
		/// text, though a setter can still store null.
		/// </summary>
		private string text01 = string.Empty;

		private string text02 = string.Empty;

		private string text03 = string.Empty;

		private string text04 = string.Empty;

		private string text05 = string.Empty;

		private string text06 = string.Empty;

		private string text07 = string.Empty;

		private string text08 = string.Empty;

		private string text09 = string.Empty;

		private string text10 = string.Empty;

		private string text11 = string.Empty;

		private string text12 = string.Empty;

		private string text13 = string.Empty;

		private string text14 = string.Empty;

		private string text15 = string.Empty;

		private string text16 = string.Empty;

		private string text17 = string.Empty;

		private string text18 = string.Empty;

		private string text19 = string.Empty;

		private string text20 = string.Empty;

		private string text21 = string.Empty;

		private string text22 = string.Empty;
	}
}
