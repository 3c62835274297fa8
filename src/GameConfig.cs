/*
 * Holds string settings by key; GetValue throws KeyNotFoundException for an unknown key.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConfig
{
	public Dictionary<string, string>keyvalue = new Dictionary<string, string>();
	
	public string GetValue(string key)
	{
		return keyvalue[key];
	}
	
}
