using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a common menu prefab: tints its widgets with one of the colours of the scene's
/// MenuInitialize. CurrentSSN and ColorInfoList are set while the menus are loaded.
/// </summary>
public class MenuSetting : MonoBehaviour
{
	public static zalderen.GALVELIOGameSSN CurrentSSN = zalderen.GALVELIOGameSSN.NGSSN_MAX;
	public static List<Color> ColorInfoList = null;

	[SerializeField]
	private UIWidget[] widgets;
	[SerializeField]
	private int colorIndex = 0;

	/// <summary>The menu's settings button: the settings screen over the game.</summary>
	void OnClickSettings()
	{
		PopupTools.Show<PopupSettings>(PopupTools.Layer.INGAME);
	}

	/// <summary>
	/// Without a colour at colorIndex the widgets keep their own.
	/// </summary>
	public void ApplySettings()
	{
		if (ColorInfoList == null || colorIndex < 0 || colorIndex >= ColorInfoList.Count || widgets == null)
			return;

		for (int i = 0; i < widgets.Length; ++i)
		{
			if (widgets[i] != null)
				widgets[i].color = ColorInfoList[colorIndex];
		}
	}
}
