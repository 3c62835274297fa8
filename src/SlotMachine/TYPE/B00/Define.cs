/*
 * Defines serializable settings for a bonus game. Groups of items each set how positions are
 * chosen, whether items fire together or in sequence, and the delays involved. Each item carries a
 * trap flag, placement, force, gravity and a GameObject. A separate struct pairs from and to color
 * arrays.
 */
using System;
using UnityEngine;
namespace SlotMachine.TYPE.B00
{
	public enum PositionMode
	{
		Random,
		Fixed
	}
	public enum FireMode
	{
		SameTime,
		Sequential
	}
	/// <summary>
	/// With Serializable, Unity stores these public fields and shows them in the inspector.
	/// </summary>
	[Serializable]
	public struct DoughColor
	{
		public Color[] from;
		public Color[] to;
	}
	[Serializable]
	public struct BonusGameItemGroupInfo
	{
		public bool randomTrap;
		public bool randomForce;
		public global::SlotMachine.TYPE.B00.PositionMode positionMode;
		public global::SlotMachine.TYPE.B00.FireMode fireMode;
		public float nextFireTime;
		public float nextGroupTime;
		public global::SlotMachine.TYPE.B00.BonusGameItemInfo[] itemInfo;
	}
	[Serializable]
	public struct BonusGameItemInfo
	{
		public bool trap;
		public Vector3 position;
		public Vector3 rotation;
		public Vector2 force;
		public float gravity;
		public GameObject gameItem;
	}
}
