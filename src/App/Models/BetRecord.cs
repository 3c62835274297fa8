/*
 * Holds a bet entry made of an id, a round, a list of integer codes and a WindowState detail.
 * Clone builds its copy through the copy constructor.
 */
namespace App.Models
{
using System;
using System.Collections.Generic;

public class BetRecord : ICloneable
	, IBinaryPacket
{

	private int id;
	private int round;
	private List<int> codes = new List<int>();
	private WindowState detail = new WindowState();

	public  BetRecord()
	{
	}

	/// <summary>
	/// The copy gets its own codes list and a detail from WindowState.Clone, so adding to one
	/// record's codes leaves the other's unchanged.
	/// </summary>
	public  BetRecord(BetRecord msg)
	{
		id = msg.id;
		round = msg.round;
		codes = new List<int>(msg.codes);
		detail = (WindowState) msg.detail.Clone();
	}

	public int Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	public int Round
	{
		get
		{
			return round;
		}
		set
		{
			round = value;
		}
	}

	public List<int> Codes
	{
		get
		{
			return codes;
		}
		set
		{
			codes = value;
		}
	}

	public WindowState Detail
	{
		get
		{
			return detail;
		}
		set
		{
			detail = value;
		}
	}

	public virtual object Clone()
	{
		BetRecord clone = new BetRecord(this);
		return clone;
	}
}
}
