/*
 * Sets this object's x scale from its y scale and the screen aspect ratio. It runs once after
 * Start and again whenever the screen size changes, in the editor as well.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Fit Screen")]
[ExecuteInEditMode]
public class UIFitScreen : MonoBehaviour
{
    private int screenWidth;
    private int screenHeight;
    [SerializeField] private bool updateNow = false;

    void Start()
    {
        updateNow = true;
    }

    void Update()
    {
        if (screenWidth != Screen.width || screenHeight != Screen.height)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            updateNow = true;
        }

        if (updateNow)
        {
            UpdateScale();
            updateNow = false;
        }
    }

    private void UpdateScale()
    {
        // Example: a 1920 by 1080 screen with a y scale of 1 gives an x scale of about 1.78; z is
        // reset to 1.
        float scale = Screen.width * transform.localScale.y / Screen.height;
        transform.localScale = new Vector3(scale, transform.localScale.y, 1f);
    }
}
