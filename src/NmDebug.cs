using UnityEngine;

/// <summary>The project's log calls.</summary>
public static class NmDebug
{
	public static void DebugError(string message)
	{
		Debug.LogError(message);
	}
}
