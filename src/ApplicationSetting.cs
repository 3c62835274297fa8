/*
 * Applies screen settings once, in Awake. It sets whether the display may sleep and fixes the
 * screen orientation. The four autorotate flags are copied to Screen only when the orientation is
 * AutoRotation; for a fixed orientation they are left untouched.
 */
using UnityEngine;

public class ApplicationSetting : MonoBehaviour {

	[SerializeField]
	private bool autorotateToPortrait = false;
	[SerializeField]
	private bool autorotateToPortraitUpsideDown = false;
	[SerializeField]
	private bool neverSleep = true;
	[SerializeField]
	private ScreenOrientation screenOrientation = ScreenOrientation.AutoRotation;
	[SerializeField]
	private bool autorotateToLandscapeLeft = true;
	[SerializeField]
	private bool autorotateToLandscapeRight = true;

	void Awake()
	{
		if(neverSleep)
		{
			Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
		}
		else
		{
			Screen.sleepTimeout = (int)SleepTimeout.SystemSetting;
		}

		// The orientation is assigned first, so the per-direction autorotate flags below only
		// refine an AutoRotation setting.
		Screen.orientation = this.screenOrientation;
		if(screenOrientation == ScreenOrientation.AutoRotation)
		{
			Screen.autorotateToPortrait = this.autorotateToPortrait;
			Screen.autorotateToPortraitUpsideDown = this.autorotateToPortraitUpsideDown;
			Screen.autorotateToLandscapeLeft = this.autorotateToLandscapeLeft;
			Screen.autorotateToLandscapeRight = this.autorotateToLandscapeRight;
		}
	}
}
