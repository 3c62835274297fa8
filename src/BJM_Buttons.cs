/*
 * Base for button panels that play a show or hide clip from the attached Animation. Hide
 * deactivates the object after its clip's length has passed.
 */
using UnityEngine;
using System.Collections;

public class BJM_Buttons : MonoBehaviour 
{
	[SerializeField] AnimationClip showAnimation;
	[SerializeField] AnimationClip hideAnimation;

	private Coroutine hideCoroutine;
	
	public BJM_Buttons Show()
	{
		if(gameObject.activeSelf == false)
		{
			if(GetComponent<Animation>() != null)
			{
				if(showAnimation != null)
				{
					CommonTools.PlayAnimation(GetComponent<Animation>(), showAnimation.name);
				}
			}
		}
		
		// Returns this so callers can chain calls.
		return this;
	}
	
	public void Hide()
	{
		if(gameObject.activeSelf == true)
		{
			// Any hide job still running is stopped first, so only one hide sequence runs at a
			// time.
			JOB.Manager.Instance.StopJob(ref this.hideCoroutine);
			hideCoroutine = JOB.Manager.Instance.StartJob(_Hide());
		}		
	}
	
	IEnumerator _Hide()
	{
		if(gameObject.activeSelf == true)
		{			
			if(GetComponent<Animation>() != null)
			{
				if(hideAnimation != null)
				{
					CommonTools.PlayAnimation(GetComponent<Animation>(), hideAnimation.name);
					yield return JOB.Manager.Instance.WaitForSeconds(hideAnimation.length);
				}
			}
			
			CommonTools.SetActive(gameObject, false);
		}
	}
}
