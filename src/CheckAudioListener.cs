/*
 * Adds an enabled AudioListener when none is found under the root.
 */
using UnityEngine;

public class CheckAudioListener : MonoBehaviour 
{
	void Awake()
	{
		// Searches from the hierarchy root, so a listener on any sibling counts, but only
		// components on active objects are found.
		AudioListener[] listeners = transform.root.gameObject.GetComponentsInChildren<AudioListener>();
				
		if( listeners.Length == 0 )
		{
			AudioListener audioListener = gameObject.AddComponent<AudioListener>();
			audioListener.enabled = true;
		}
	}
}
