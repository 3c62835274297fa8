/*
 * Shows the input's text length, capped at maxChars, in a label through the byteText format
 * string.
 */
using UnityEngine;

[RequireComponent(typeof(UIInputEx))]
[AddComponentMenu("GALVELIO/NGUI Extension/Input Byte")]
public class UIInputByte : MonoBehaviour
{
    [SerializeField] UILabel byteLabel;
    [SerializeField] string byteText = "{0} / MAX";

    void OnInputChanged(UIInputEx input)
    {
        // Example: 12 characters with maxChars 10 show "10 / MAX" with the default format.
        byteLabel.text = string.Format(byteText, Mathf.Min(input.maxChars, input.text.Length));
    }
}
