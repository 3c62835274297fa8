/*
 * Keeps one main USN, -1 when none is set, and a list of distinct sub USNs attached to it. Subs
 * are accepted only while a main is set. Reset returns to the empty state with main -1 and no
 * subs.
 */
using System;
using System.Collections.Generic;

public class GameSeatData
{
	private int mainUSN = -1;

	private List<int> subUSN = new List<int>();

	public int GetMainUSN()
	{
		return this.mainUSN;
	}

	public void SetMainUSN(int value)
	{
		this.mainUSN = value;
	}

	public List<int> GetSubUSN()
	{
		// Callers get a copy, so changing it does not alter the stored list.
		return new List<int>(this.subUSN);
	}

	public void AddSubUSN(int value)
	{
		// While no main is set, additions are dropped silently.
		if (this.mainUSN == -1)
		{
			return;
		}
		// Duplicates are ignored, so each sub USN appears at most once.
		if (!this.subUSN.Contains(value))
		{
			this.subUSN.Add(value);
		}
	}

	public void RemoveSubUSN(int value)
	{
		if (this.subUSN.Contains(value))
		{
			this.subUSN.Remove(value);
		}
	}

	public void RemoveAllSubUSN()
	{
		this.subUSN.RemoveAll(new Predicate<int>(this.RemoveAllSubUSNAllMatch));
	}

	private bool RemoveAllSubUSNAllMatch(int value)
	{
		return true;
	}

	public void Reset()
	{
		this.mainUSN = -1;
		this.subUSN.RemoveAll(new Predicate<int>(this.RemoveAllSubUSNAllMatch));
		this.subUSN.Clear();
		this.subUSN = new List<int>();
	}

	public override string ToString()
	{
		string text = string.Empty;
		for (int i = 0; i < this.subUSN.Count; i++)
		{
			text += string.Format("{0} ", this.subUSN[i]);
		}
		return string.Format("[GameSeat] main:{0} sub:{1}", this.mainUSN, text);
	}
}
