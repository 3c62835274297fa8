/*
 * Pairs a seat and a slot with a list of integers. The copy constructor, which Clone uses, copies
 * the list, so the clone's Values can change without touching the source.
 */
namespace App.Models
{
using System;
using System.Collections.Generic;

public class SeatList : ICloneable
	, IBinaryPacket
{

	private int seat;
	private int slot;
	private List<int> values = new List<int>();

	public  SeatList()
	{
	}

	public  SeatList(SeatList msg)
	{
		seat = msg.seat;
		slot = msg.slot;
		values = new List<int>(msg.values);
	}

	public int Seat
	{
		get
		{
			return seat;
		}
		set
		{
			seat = value;
		}
	}

	public int Slot
	{
		get
		{
			return slot;
		}
		set
		{
			slot = value;
		}
	}

	public List<int> Values
	{
		get
		{
			return values;
		}
		set
		{
			values = value;
		}
	}

	public virtual object Clone()
	{
		SeatList clone = new SeatList(this);
		return clone;
	}
}
}
