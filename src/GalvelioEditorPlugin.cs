/*
 * Emulates launch-parameter lookup off-device by parsing the query part of GalvelioEnvironment's
 * CustomOpenURL.
 */
using UnityEngine;
using DrareVo.Common;

public class GalvelioEditorPlugin : ZalbeZaMono<GalvelioEditorPlugin>
{


	public string GetExecParam(string key) {
		string[] splitStr = this.GetOpenURL().Split('?');
		if (splitStr.Length <= 1)
			return string.Empty;

		string[] contents = splitStr[1].Split('&');

		for (int i = 0;i < contents.Length;i++) {
			string[] pairStr = contents[i].Split('=');
			if (null == pairStr || 0 == pairStr.Length)
				continue;

			if (pairStr[0] == key) {
				if (1 == pairStr.Length)
					return string.Empty;
				else if (2 == pairStr.Length)
					return pairStr[1];
			}
		}
		return string.Empty;
	}

	public string GetOpenURL() {
		return GalvelioEnvironment.Instance.CustomOpenURL;
	}
}
