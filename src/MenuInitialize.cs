using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Placed in a game or lobby scene: tells which game the common menus are loaded for, their colours
/// and money format, and the anchors they are loaded under.
/// </summary>
public class MenuInitialize : MonoBehaviour
{
	public zalderen.GALVELIOGameSSN SSN = zalderen.GALVELIOGameSSN.NGSSN_MAX;
	public List<Color> ColorInfoList = new List<Color>();
	public MoneyType MoneyType = MoneyType.Normal;

	public Transform UICameraRoot;
	public Transform AnchorMenuTop;
	public Transform AnchorMenuTopLeft;
	public Transform AnchorMenuTopRight;
	public Transform AnchorPopupCenter;
}
