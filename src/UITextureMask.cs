/*
 * Adds a centered, pixel-perfect UITexture at Start whose new masking-shader material takes
 * primaryTexture as _MainTex and alphaTexture as _AlphaTex.
 */
using UnityEngine;

public class UITextureMask : MonoBehaviour
{
	public Texture texture2D;
	public Texture primaryTexture;
	public Texture alphaTexture;
	UITexture texture;

	// Use this for initialization
	void Start ()
	{
		texture = NGUITools.AddWidget<UITexture>(gameObject);
		texture.pivot = UIWidget.Pivot.Center;
		texture.material = new Material(Shader.Find("Unlit/Transparent Colored with mask"));
		texture.mainTexture = texture2D;
		texture.MakePixelPerfect();
		texture.material.SetTexture("_MainTex", primaryTexture);
		texture.material.SetTexture("_AlphaTex", alphaTexture);
	}
}
