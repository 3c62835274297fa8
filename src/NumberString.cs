/*
 * Pairs an integer with a digit type that defaults to -1 until set.
 */
using UnityEngine;

public class NumberString 
{
	private int number;

	private int digitType = -1;

    public int DigitType
    {
        get { return this.digitType; }
        set { this.digitType = value; }
    }

    public int Number{
        get { return this.number;}
        set { this.number = value;}
    }
}
