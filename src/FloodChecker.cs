/*
 * Reports a flood when size + 1 calls to IsFlood fall within time seconds, using Unix-second
 * timestamps kept in a queue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FloodChecker
{
	private int maxSize;
	private int maxTime;
	private Queue<int> timeQueue = new Queue<int>();

	public FloodChecker(int size, int time)
	{
		timeQueue.Clear();

		maxSize = size + 1;
		maxTime = time;
	}

	private int CurrentTime() {
		TimeSpan sp = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
		return (int)sp.TotalSeconds;
	}
	
	/// <summary>
	/// With size 3 and time 10, the fourth call within 10 seconds returns true. A time of 0
	/// disables the check and records nothing.
	/// </summary>
	public bool IsFlood()
	{
		if( maxTime == 0 )
			return false;

		int t = CurrentTime();
		timeQueue.Enqueue(t);

		if (timeQueue.Count < maxSize)
			return false;

		int count = 0;
		foreach (int tt in timeQueue)
		{
			if ((t - tt) <= maxTime)
				count++;
		}

		timeQueue.Dequeue();

		return (count == maxSize);
	}

}
