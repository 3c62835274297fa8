/*
 * Runs lists of configured actions when it receives an event key whose value matches its own
 * eventKey: playing animations and sounds, vibrating, toggling objects active, and sending
 * messages to objects. The action lists are serialized but hidden from the default inspector, and
 * other code edits them through the list properties. The protected _Event method is reached by
 * name, for example by SendMessage from the launcher component. It then runs the lists in a fixed
 * order: animation, sound, vibration, activate, method.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity adds the launcher automatically when this component is added, so there is always one on
/// the same object.
/// </summary>
[RequireComponent(typeof(AnimationEventHandlerLauncher))]
public class AnimationEventHandler : MonoBehaviour {

	public enum ActionType {
		Animation,
		Sound,
		Vibration,
		Activate,
		Method,
		AddAction
	}

	[System.Serializable]
	public class ActionInfo {
		protected bool foldOut = false;
		
		[SerializeField]	
		protected ActionType type = ActionType.AddAction;
		
		public ActionType Type {
			get { return type; }
		}
		
		public bool FoldOut {
			get { return foldOut; }
			set { foldOut = value; }
		}
	}
	
	[System.Serializable]
	public class AnimationActionInfo : ActionInfo {
		
		[SerializeField]	
		protected GameObject target;
		
		[SerializeField]	
		protected Animation animationComponent;
		
		[SerializeField]	
		protected Animator animatorComponent;
		 
		[SerializeField]	
		public string animationName = string.Empty;
		
		
		public Animation AnimationComponent {
			get { return animationComponent; }
		}
		
		public Animator AnimatorComponent {
			get { return animatorComponent; }
		}
		
		/// <summary>
		/// Tries Animation first and falls back to Animator, so at most one of the two component
		/// fields is set. Assigning the current value again does nothing, so the components are not
		/// looked up a second time.
		/// </summary>
		public GameObject Target {
			set {
				if ( target != value ) {
					target = value;
					
					if ( target != null ) {
						animationComponent = target.GetComponent<Animation>();
						animatorComponent = null;
						if ( animationComponent == null ) {
							animatorComponent = target.GetComponent<Animator>();
							if ( animatorComponent == null ) {
								// A GameObject with neither component is rejected, and Target
								// reads back as null.
								target = null;
							}
						}
					}
					else {
						animationComponent = null;
						animatorComponent = null;
					}
				}
			}
			
			get {
				return target;
			}
		}
		
		public AnimationActionInfo()
			: base() {
				type = ActionType.Animation;
			}
	}
	
	[System.Serializable]
	public class SoundActionInfo : ActionInfo {
		[SerializeField]
		public AudioClip audioClip;
		
		[SerializeField]
		public bool loop;
		
		[SerializeField]
		public bool fadeIn;

	    [SerializeField]
	    public float delay;

		[SerializeField]
		public float volume = 1.0f;
		
		public SoundActionInfo()
			: base()
			{
				type = ActionType.Sound;
			}
	}
	
	[System.Serializable]
	public class VibrationActionInfo : ActionInfo {

		[SerializeField]
		public float length;
		
		[SerializeField]
		public int intensity = 1;
		
		public VibrationActionInfo ()
			:base() {
				type = ActionType.Vibration;
			}
	}
	
	[System.Serializable]
	public class ActivateActionInfo : ActionInfo {
		[SerializeField]	
		public GameObject target;
		
		[SerializeField]	
		public bool active;
		
		public ActivateActionInfo()
			: base() {
				type = ActionType.Activate;
			}
	}
	
	[System.Serializable]
	public class MethodActionInfo : ActionInfo {
		
		[SerializeField]
		public GameObject target;
		
		[SerializeField]	
		public string methodName = string.Empty;
		
		public MethodActionInfo ()
			:base() {
				type = ActionType.Method;
			}
	}
	
	[HideInInspector]
	[SerializeField]
	string eventKey = string.Empty;
	
	
	[HideInInspector]
	[SerializeField]
	List<AnimationActionInfo> animationActionList = new List<AnimationActionInfo>();
	
	
	[HideInInspector]
	[SerializeField]
	List<SoundActionInfo> soundActionList = new List<SoundActionInfo>();
	
	
	[HideInInspector]
	[SerializeField]
	List<VibrationActionInfo> vibrationActionList = new List<VibrationActionInfo>();
	
	
	[SerializeField]
	[HideInInspector]
	List<ActivateActionInfo> activateActionList = new List<ActivateActionInfo>();
	
	
	[SerializeField]
	[HideInInspector]
	List<MethodActionInfo> methodActionList = new List<MethodActionInfo>();
	
	
	public string EventKey {
		get {
			return eventKey;
		}
		
		set {
			eventKey = value;
		}
	}
	
	public List<AnimationActionInfo> AnimationActionList {
		get { return animationActionList; }
	}
	
	public List<SoundActionInfo> SoundActionList {
		get { return soundActionList; }
	}
	
	public List<VibrationActionInfo> VibrationActionList {
		get { return vibrationActionList; }
	}
	
	public List<ActivateActionInfo> ActivateActionList {
		get { return activateActionList; }
	}
	
	public List<MethodActionInfo> MethodActionList {
		get { return methodActionList; }
	}
	
	protected void _Event(string key)
	{
		// A key that does not match does nothing, so several handlers on one object can each react
		// to a different key.
		if ( eventKey == key ) {
			foreach( AnimationActionInfo actionInfo in animationActionList ) {
				AnimationAction(actionInfo);
			}
			
			foreach( SoundActionInfo actionInfo in soundActionList ) {
				SoundAction(actionInfo);
			}
			
			foreach( VibrationActionInfo actionInfo in vibrationActionList ) {
				VibrationAction(actionInfo);
			}
			
			foreach( ActivateActionInfo actionInfo in activateActionList ) {
				ActivateAction(actionInfo);
			}
			
			foreach( MethodActionInfo actionInfo in methodActionList ) {
				MethodAction(actionInfo);
			}
		}
	}
	
	void AnimationAction(AnimationActionInfo actionInfo)
	{
		// Null means no target was assigned, or the assigned one had no Animation or Animator.
		if( actionInfo.Target == null ) {
			return;
		}

		if (actionInfo.AnimationComponent != null) {
		    bool result = actionInfo.AnimationComponent.Play(actionInfo.animationName);
		}
		
		// Only one of the two branches can run, because the Target setter clears the Animator
		// whenever an Animation was found.
		if (actionInfo.AnimatorComponent != null) {
			actionInfo.AnimatorComponent.Play(actionInfo.animationName);
		}

	}
	
	public void SoundAction(SoundActionInfo actionInfo)
	{
		if( actionInfo == null ) {
			return;
		}

        // The clip is passed on without a null check, together with the delay, loop, fade-in and
        // volume settings.
        AudioSource source = SoundSystem.Instance.PlaySound(actionInfo.audioClip, actionInfo.delay, actionInfo.loop, actionInfo.fadeIn, actionInfo.volume);
    }
	
	public void VibrationAction(VibrationActionInfo actionInfo)
	{
		if( actionInfo == null ) {
			return;
		}

		// The length is stored in seconds and sent in whole milliseconds, rounded down, so 1.2345
		// becomes 1234.
		DrareVo.Util.NmVibration.Instance.Vibrate( (long)Mathf.FloorToInt( actionInfo.length * 1000.0f ) , actionInfo.intensity );
	}
	
	public void ActivateAction(ActivateActionInfo actionInfo)
	{
		if( actionInfo == null ) {
			return;
		}

		// A missing target is skipped silently rather than raising an error.
		if( actionInfo.target != null ) {
			actionInfo.target.SetActive( actionInfo.active );
		}
	}
	
	public void MethodAction(MethodActionInfo actionInfo)
	{
		if( actionInfo == null ) {
			return;
		}

		if( actionInfo.target != null ) {
			// SendMessage calls the named method on every MonoBehaviour of the target.
			// DontRequireReceiver means no error is reported when no component has that method.
			actionInfo.target.SendMessage( actionInfo.methodName, SendMessageOptions.DontRequireReceiver );
		}
	}
}
