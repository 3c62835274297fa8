/*
 * Mutable holder for one float wait time, with no units stated.
 */
using UnityEngine;

public class CoroutineWaitTime 
{
	private float waitTime;
	public float WaitTime {
        get{return this.waitTime;}
        set{this.waitTime = value;}
    }
}
