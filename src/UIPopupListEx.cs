using UnityEngine;

/// <summary>The project's popup list; it keeps UIPopupList's items, selection and selection message.</summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Popup List Ex")]
public class UIPopupListEx : UIPopupList
{
}
