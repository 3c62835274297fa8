/*
 * Holds a contact's name, age, phone and address as a mutable record. Clone goes through the copy
 * constructor, which copies all four fields, and the opi property reads and writes the same field
 * as Phone.
 */
using System;

namespace App.Models
{
	public class ContactRecord : ICloneable, IBinaryPacket
	{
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

		public int Age
		{
			get
			{
				return this.age;
			}
			set
			{
				this.age = value;
			}
		}

		public string Phone
		{
			get
			{
				return this.phone;
			}
			set
			{
				this.phone = value;
			}
		}

		public string Address
		{
			get
			{
				return this.address;
			}
			set
			{
				this.address = value;
			}
		}

		public virtual object Clone()
		{
			ContactRecord record = new ContactRecord(this);
			return record;
		}

		// The name that the friend list sorts by: the display name it stores in Phone.
		[NotOnWire] public string opi { get { return Phone; } set { Phone = value; } }

		public ContactRecord()
		{
		}

		/// <summary>
		/// Strings are immutable, so sharing the references with other still leaves both records
		/// independent. A null other throws NullReferenceException.
		/// </summary>
		public ContactRecord(ContactRecord other)
		{
			this.name = other.name;
			this.age = other.age;
			this.phone = other.phone;
			this.address = other.address;
		}

		private string name = string.Empty;

		private int age;

		private string phone = string.Empty;

		private string address = string.Empty;
	}
}
