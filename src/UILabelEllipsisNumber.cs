using UnityEngine;

/// <summary>
/// A label for numbers: a number set as text shows with thousands separators (and a + sign when
/// showPlusMinus is set); one longer than maxLength characters is cut with an ellipsis.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Label Ellipsis Number")]
public class UILabelEllipsisNumber : UILabel
{
	public bool showPlusMinus = true;

	[SerializeField]
	private int maxLength = 0;
	[SerializeField]
	private string ellipsis = "...";

	public new string text
	{
		get { return base.text; }
		set
		{
			string shown = value;
			double number;
			if (double.TryParse(value, out number))
			{
				shown = string.Format("{0:N0}", number);
				if (showPlusMinus && number > 0) shown = "+" + shown;
			}
			if (maxLength > 0 && shown.Length > maxLength)
			{
				shown = shown.Substring(0, maxLength) + ellipsis;
			}
			base.text = shown;
		}
	}
}
