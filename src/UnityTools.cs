using System.Collections.Generic;
using UnityEngine;

public static class UnityTools
{
	/// <summary>
	/// The extra query parameters of a statistics request, each as "&amp;key=value" to append to an
	/// address that already has a query.
	/// </summary>
	public static IEnumerable<string> GetHttpAdditionalParams(string key, string value)
	{
		yield return "&" + WWW.EscapeURL(key) + "=" + WWW.EscapeURL(value);
	}
}
