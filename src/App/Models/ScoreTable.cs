/*
 * Holds a linked list of DetailRecord rows, a total, a map from int key to double weight, and two
 * int dimensions. The copy constructor builds new rows and weights collections, so the copy can
 * add or remove rows and weights independently. The DetailRecord objects inside rows stay shared
 * with the source.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class ScoreTable : ICloneable, IBinaryPacket
	{
		private LinkedList<DetailRecord>	rows	= new LinkedList<DetailRecord>();
		private long						total;
		private Dictionary<int, double>		weights	= new Dictionary<int, double>();
		private int							width;
		private int							height;

		public ScoreTable()
		{
		}

		public ScoreTable(ScoreTable other)
		{
			rows	= new LinkedList<DetailRecord>(other.rows);
			total	= other.total;
			weights	= new Dictionary<int, double>(other.weights);
			width	= other.width;
			height	= other.height;
		}

		public LinkedList<DetailRecord>	Rows	{ get { return rows; }		set { rows = value; } }
		public long						Total	{ get { return total; }		set { total = value; } }
		public Dictionary<int, double>	Weights	{ get { return weights; }	set { weights = value; } }
		public int						Width	{ get { return width; }		set { width = value; } }
		public int						Height	{ get { return height; }	set { height = value; } }

		public virtual object Clone()
		{
			return new ScoreTable(this);
		}
	}
}
