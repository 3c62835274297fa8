/*
 * Carries one spin's result: a sequence number, a list of matrix rows, multiplier and free-spin
 * counters, bonus picks and a long per-line bet. The class and its private fields are marked for
 * Unity serialization. Deserialize and Serialize each hand every field to MessageMarker.Transfer
 * in the same fixed order, with a MessageStub callback. Clone builds a new object that has its own
 * matrix list but shares the row elements.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace zalderen
{
	/// <summary>
	/// [Data Obj]
	/// </summary>
	[Serializable]
	public class SlotMachineD00_SpinOutcome : System.ICloneable, App.Models.IBinaryPacket
	{
		#region Instance Fields
		/// <summary>
		/// SerializeField lets Unity's serializer store these private fields; [Serializable] on the
		/// class lets it be nested in other Unity-serialized objects.
		/// </summary>
		[SerializeField]
		private int m_seqNumber = 0;

		[SerializeField]
		private System.Collections.Generic.List<SlotMachineD00_Matrix_Row> m_matrix = new System.Collections.Generic.List<SlotMachineD00_Matrix_Row>();

		[SerializeField]
		private int m_spinMultiple = 0;

		[SerializeField]
		private int m_freeAcquired = 0;

		[SerializeField]
		private int m_freeRemaining = 0;

		[SerializeField]
		private int m_freeAccMultiple = 0;

		[SerializeField]
		private int m_bonusPicks = 0;

		[SerializeField]
		private long m_betMoneyPerLine = 0L;
		#endregion

		#region Constructors
		public SlotMachineD00_SpinOutcome()
		{
		}

		public SlotMachineD00_SpinOutcome(SlotMachineD00_SpinOutcome _source)
		{
			m_seqNumber = _source.m_seqNumber;
			// Only the container is new; the copy and source hold the same matrix row elements.
			m_matrix = new List<SlotMachineD00_Matrix_Row>(_source.m_matrix);
			m_spinMultiple = _source.m_spinMultiple;
			m_freeAcquired = _source.m_freeAcquired;
			m_freeRemaining = _source.m_freeRemaining;
			m_freeAccMultiple = _source.m_freeAccMultiple;
			m_bonusPicks = _source.m_bonusPicks;
			m_betMoneyPerLine = _source.m_betMoneyPerLine;
		}
		#endregion

		#region Access Methods
		public int seqNumber
		{ get{ return m_seqNumber; } set{ m_seqNumber = value; } }

		public System.Collections.Generic.List<SlotMachineD00_Matrix_Row> matrix
		{ get{ return m_matrix; } set{ m_matrix = value; } }

		public int spinMultiple
		{ get{ return m_spinMultiple; } set{ m_spinMultiple = value; } }

		public int freeAcquired
		{ get{ return m_freeAcquired; } set{ m_freeAcquired = value; } }

		public int freeRemaining
		{ get{ return m_freeRemaining; } set{ m_freeRemaining = value; } }

		public int freeAccMultiple
		{ get{ return m_freeAccMultiple; } set{ m_freeAccMultiple = value; } }

		public int bonusPicks
		{ get{ return m_bonusPicks; } set{ m_bonusPicks = value; } }

		public long betMoneyPerLine
		{ get{ return m_betMoneyPerLine; } set{ m_betMoneyPerLine = value; } }
		#endregion

#pragma warning disable 219
		#region Write & Read Methods
		/// <summary>
		/// Passes each field's current value, not a reference, to Transfer with a
		/// MessageStub.Convert callback, so Transfer cannot replace these fields. For m_matrix it
		/// receives the list object itself.
		/// </summary>
		public void Deserialize(System.IO.MemoryStream ms)
		{
			// Field order here is seqNumber, matrix, spinMultiple, freeAcquired, freeRemaining,
			// freeAccMultiple, bonusPicks, betMoneyPerLine; Serialize uses the same order, and a
			// new field must go into both at the same position.
			App.Models.MessageMarker.Transfer<int>(ms, this.m_seqNumber, (x) => App.Models.MessageStub.Convert(x));
			// Hands over the list reference, so Transfer may act on the list's contents even
			// though the field itself cannot be reassigned here.
			App.Models.MessageMarker.Transfer<zalderen.SlotMachineD00_Matrix_Row>(ms, this.m_matrix, (x) => App.Models.MessageStub.Convert(x));
			App.Models.MessageMarker.Transfer<int>(ms, this.m_spinMultiple, (x) => App.Models.MessageStub.Convert(x));
			App.Models.MessageMarker.Transfer<int>(ms, this.m_freeAcquired, (x) => App.Models.MessageStub.Convert(x));
			App.Models.MessageMarker.Transfer<int>(ms, this.m_freeRemaining, (x) => App.Models.MessageStub.Convert(x));
			App.Models.MessageMarker.Transfer<int>(ms, this.m_freeAccMultiple, (x) => App.Models.MessageStub.Convert(x));
			App.Models.MessageMarker.Transfer<int>(ms, this.m_bonusPicks, (x) => App.Models.MessageStub.Convert(x));
			App.Models.MessageMarker.Transfer<long>(ms, this.m_betMoneyPerLine, (x) => App.Models.MessageStub.Convert(x));
		}

		/// <summary>
		/// Passes each field by ref with a MessageStub read callback taking the stream, so Transfer
		/// can assign new values straight into the fields.
		/// </summary>
		public void Serialize(System.IO.MemoryStream ms)
		{
			// ReadInt32 matches the int fields; the long betMoneyPerLine at the end uses ReadInt64
			// instead.
			App.Models.MessageMarker.Transfer<int>(ms, ref this.m_seqNumber, (s) => App.Models.MessageStub.ReadInt32(s));
			// The matrix uses the generic Convert<SlotMachineD00_Matrix_Row> callback, and the
			// field is passed by ref so Transfer can swap in a new list.
			App.Models.MessageMarker.Transfer<zalderen.SlotMachineD00_Matrix_Row>(ms, ref this.m_matrix, (s) => App.Models.MessageStub.Convert<zalderen.SlotMachineD00_Matrix_Row>(s));
			App.Models.MessageMarker.Transfer<int>(ms, ref this.m_spinMultiple, (s) => App.Models.MessageStub.ReadInt32(s));
			App.Models.MessageMarker.Transfer<int>(ms, ref this.m_freeAcquired, (s) => App.Models.MessageStub.ReadInt32(s));
			App.Models.MessageMarker.Transfer<int>(ms, ref this.m_freeRemaining, (s) => App.Models.MessageStub.ReadInt32(s));
			App.Models.MessageMarker.Transfer<int>(ms, ref this.m_freeAccMultiple, (s) => App.Models.MessageStub.ReadInt32(s));
			App.Models.MessageMarker.Transfer<int>(ms, ref this.m_bonusPicks, (s) => App.Models.MessageStub.ReadInt32(s));
			// Only long field in the sequence, hence the 64-bit reader.
			App.Models.MessageMarker.Transfer<long>(ms, ref this.m_betMoneyPerLine, (s) => App.Models.MessageStub.ReadInt64(s));
		}
		#endregion
#pragma warning restore 219

		#region System.ICloneable Methods
		/// <summary>
		/// Returns a new outcome built by the copy constructor, boxed as object; callers such as
		/// the state models cast it back.
		/// </summary>
		public virtual object Clone()
		{
			SlotMachineD00_SpinOutcome _destination = new SlotMachineD00_SpinOutcome(this);
			return _destination;
		}
		#endregion
	}
}
