using UnityEngine;

/// <summary>Blurs the widget mesh on its object (a reel symbol while the reel spins).</summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Mesh Blur")]
public class UIMeshBlur : MonoBehaviour
{
	[SerializeField]
	private bool blur = false;

	public bool Blur
	{
		get { return blur; }
		set
		{
			blur = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.MarkAsChanged();
		}
	}
}
