using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Pop-up list that allows selection of the available localization languages within the game.
/// </summary>

[AddComponentMenu("GALVELIO/NGUI Extension/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelectionSetting : MonoBehaviour
{
	UIPopupList popupList;
	Dictionary<string, string> languages;

	/// <summary>
	/// Start() needs to be overwritten.
	/// </summary>

	void Start ()
	{
		popupList = GetComponent<UIPopupList>();
		UpdateList();

		// The popup list should notify this script of its selection
		popupList.eventReceiver = gameObject;
		popupList.functionName = "OnLanguageSelection";
	}

	/// <summary>
	/// Fill the list of choices with options.
	/// </summary>

	void UpdateList ()
	{
		string currLang = Localization.instance.currentLanguage;
		popupList.items.Clear();

		// If we've been given a list of languages, use it instead
		if (Localization.instance != null && Localization.instance.languages != null && Localization.instance.languages.Length > 0)
		{
			for (int i = 0, imax = Localization.instance.languages.Length;  i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				if (asset != null) popupList.items.Add(asset.name);
			}

			popupList.selection = currLang;
		}
		else
		{
			// Recalculate the list of languages
			TextAsset text = Resources.Load("Languages", typeof(TextAsset)) as TextAsset;
			ByteReader reader = new ByteReader(text);
			
			languages = reader.ReadDictionary();
			
			foreach (KeyValuePair<string, string> pair in languages)
			{
				popupList.items.Add(pair.Key);
				if (pair.Value == currLang) popupList.selection = pair.Key;
			}
		}
	}
	
	/// <summary>
	/// Language selection event, sent by UIPopupList.
	/// </summary>

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
		{
			// With no map the item is the language itself; with a map it is looked up, and a name
			// not found changes nothing.
			if (languages == null)
			{
				Localization.instance.currentLanguage = language;
			}
			else
			{
				string selection;
				
				if (languages.TryGetValue(language, out selection))
				{
					Localization.instance.currentLanguage = selection;
				}
			}
		}
	}
}
