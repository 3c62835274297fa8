using UnityEngine;

/// <summary>
/// Simple color definition for ease of changing system colors at run-time.
/// </summary>

[AddComponentMenu("GALVELIO/NGUI Extension/Colors")]
public class Colors : MonoBehaviour
{
    public Color colorNormal     = Color.white;
    public Color colorHover      = Color.white;
    public Color colorPressed    = Color.white;
    public Color colorDisable    = Color.gray;
}
