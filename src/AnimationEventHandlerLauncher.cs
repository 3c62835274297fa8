using UnityEngine;

[ExecuteInEditMode]
public class AnimationEventHandlerLauncher : MonoBehaviour {

	/// <summary>
	/// Passes the key to every handler on this object; each handler acts only on its own key.
	/// </summary>
	public void Event (string key) {
		AnimationEventHandler[] animationEventHandlerComponents = GetComponents<AnimationEventHandler>();
		foreach( AnimationEventHandler animationEventHandler in animationEventHandlerComponents ) {
			animationEventHandler.SendMessage("_Event",key);
			// SendMessage reaches every behaviour on this object, so one call suffices.
			break;
		}
	}
}
