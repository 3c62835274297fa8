/*
 * Asks Unity to render the "|" glyph at size 1000 into the assigned font's texture.
 */
using UnityEngine;

public class ResizeFontTexture : MonoBehaviour 
{
	[SerializeField] private Font font = null;
	 private FontStyle style = FontStyle.Normal;
	 private string prepairString = "|";
	 private int fontSize = 1000;

	public void DoResizeFontTexture()
	{
		if(font != null)
			font.RequestCharactersInTexture (prepairString, fontSize, style);
	}

}
