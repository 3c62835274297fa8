/*
 * Shows another player's avatar and nickname on an advice panel with show, hide, open and close
 * animations. isOpen chooses between the full and the small ("_s") show and hide clips, and it
 * flips only after an open or close clip has finished. Advice clicks send the local user's number
 * and the chosen move to the server, then show that advice on the local player's seat. Player
 * clicks pass the stored profile on to the game main.
 */
using UnityEngine;
using System.Collections;
using App.Models;

public class BJM_ButtonsAdvice : MonoBehaviour 
{
	/// <summary>
	/// Holds a clone of the profile given to Show. OnPlayerStandUp clears it, and OnClickPlayer
	/// does nothing while it is null.
	/// </summary>
	[SerializeField] ExtendedProfile pi = null;

	[SerializeField] private UserAvatar avatar = null;
	[SerializeField] private UILabel nickName = null;
	
	[SerializeField] AnimationClip showAnimationClip = null;
	[SerializeField] AnimationClip show_s_AnimationClip = null;
	
	[SerializeField] AnimationClip hideAnimationClip = null;
	[SerializeField] AnimationClip hide_s_AnimationClip = null;
	
	[HideInInspector] public BlackjackChoice BJM_CHOICE_HIT = BlackjackChoice.BJM_CHOICE_HIT;
	[HideInInspector] public BlackjackChoice BJM_CHOICE_STAND = BlackjackChoice.BJM_CHOICE_STAND;
	[HideInInspector] public BlackjackChoice BJM_CHOICE_SPLIT = BlackjackChoice.BJM_CHOICE_SPLIT;
	[HideInInspector] public BlackjackChoice BJM_CHOICE_DOUBLEDOWN = BlackjackChoice.BJM_CHOICE_DOUBLEDOWN;
	
	[SerializeField] AnimationClip openAnimationClip = null;
	[SerializeField] AnimationClip closeAnimationClip = null;	
	/// <summary>
	/// Stays at its old value until the open or close clip ends, so a Show or Hide during that clip
	/// uses the old size's animation.
	/// </summary>
	public bool isOpen = false;
	
	private Coroutine showCoroutine = null;
	private Coroutine hideCoroutine = null;
	private Coroutine openCoroutine = null;
	private Coroutine closeCoroutine = null;
	
	public void Show(ExtendedProfile pi)
	{		
		if(pi == null)
		{
			return;
		}
		
		this.pi = pi.Clone() as ExtendedProfile;
		
		if(avatar != null)
		{
			// Avatar and nickname come from the argument, not from the stored clone.
			avatar.SetAvatar(pi.Publisher);
		}
		if(nickName != null)
		{
			nickName.text = pi.Subtitle;
		}
		
		// The appear animation plays only when the panel was hidden. A visible panel just gets its
		// avatar and name refreshed.
		if(gameObject.activeSelf == false)
		{
			CommonTools.SetActive(gameObject, true);
			
			JOB.Manager.Instance.StopJob(ref this.showCoroutine);
			showCoroutine = JOB.Manager.Instance.StartJob(_Show());
		}
	}
	
	private IEnumerator _Show()
	{
		if(GetComponent<Animation>() != null)
		{
			AnimationClip animClip = null;
			
			if(isOpen == true)
			{
				animClip = showAnimationClip; 	
			}
			else
			{
				animClip = show_s_AnimationClip;
			}
			
			if(animClip != null)
			{
				CommonTools.PlayAnimation(GetComponent<Animation>(), animClip.name);
				yield return JOB.Manager.Instance.WaitForSeconds(animClip.length);
			}
		}
		
		// Runs whether or not a clip played.
		CommonTools.ShowAnimationLastState(GetComponent<Animation>());
	}
	
	public void Hide()
	{
		if(gameObject.activeSelf == true)
		{
			JOB.Manager.Instance.StopJob(ref this.hideCoroutine);
			hideCoroutine = JOB.Manager.Instance.StartJob(_Hide());
		}		
	}
	
	private IEnumerator _Hide()
	{
		if(gameObject.activeSelf == true)
		{			
			if(GetComponent<Animation>() != null)
			{
				AnimationClip animClip = null;
				
				if(isOpen == true)
				{
					animClip = hideAnimationClip; 	
				}
				else
				{
					animClip = hide_s_AnimationClip;
				}
				
				if(animClip != null)
				{
					CommonTools.PlayAnimation(GetComponent<Animation>(), animClip.name);
					yield return JOB.Manager.Instance.WaitForSeconds(animClip.length);
				}
			}

			CommonTools.SetActive(gameObject, false);
		}
	}
	
	public void Open()
	{
		if(isOpen == false)
		{
			// Because isOpen is still false while the clip plays, a second Open stops the running
			// job and starts the clip again.
			JOB.Manager.Instance.StopJob(ref this.openCoroutine);
			openCoroutine = JOB.Manager.Instance.StartJob(_Open());
		}
	}

	private IEnumerator _Open()
	{
		if(isOpen == false)
		{			
			if(GetComponent<Animation>() != null)
			{
				if(openAnimationClip != null)
				{
					CommonTools.PlayAnimation(GetComponent<Animation>(), openAnimationClip.name);
					yield return JOB.Manager.Instance.WaitForSeconds(openAnimationClip.length);
				}
			}
			
			// Set only after the wait, so the state reflects a finished animation.
			isOpen = true;
		}
	}	
	
	public void Close() 
	{
		if(isOpen == true)
		{
			JOB.Manager.Instance.StopJob(ref this.closeCoroutine);
			closeCoroutine = JOB.Manager.Instance.StartJob(_Close());
		}
	}
	
	private IEnumerator _Close()
	{
		if(isOpen == true)
		{			
			if(GetComponent<Animation>() != null)
			{
				if(closeAnimationClip != null)
				{
					CommonTools.PlayAnimation(GetComponent<Animation>(), closeAnimationClip.name);
					yield return JOB.Manager.Instance.WaitForSeconds(closeAnimationClip.length);
				}
			}
			
			// Mirrors _Open: the panel counts as open until the close clip has ended.
			isOpen = false;
		}
	}	
	
	public void OnPlayerStandUp(int USN)
	{
		if(pi == null)
		{
			return;
		}
		
		pi = null;
	}
	
	public void OnClickAdvice(BlackjackChoice choice)
	{
		// Blocks the click only when no profile is stored and the local user is seated. In any
		// other case the advice is still sent.
		if(pi == null && GameDefine.IsPlayerMe == true)
		{
			return;
		}

		// The bounds pair carries the request: Min is the sender's USN and Max is the choice as an
		// integer.
		RangeBounds sendBJMAdviceChoiceNtf = new RangeBounds();
		sendBJMAdviceChoiceNtf.Min  = GameDefine.MyUSN;
		sendBJMAdviceChoiceNtf.Max	= (int)choice;
		GameNetwork.Send(GroupId.BJM, (uint)BlackjackPacket.NTF_BJM_ADVICE_CHOICE, sendBJMAdviceChoiceNtf);
		
		BJM_Main bjm_main = GameModule.GameMain as BJM_Main;
		if(null == bjm_main)
		{
			return;
		}
		
		BJM_Player myPlayer = bjm_main.FindPlayer(GameDefine.MyUSN) as BJM_Player;
		if(null != myPlayer)
		{
			// Max is cast back to the choice, so the seat shows exactly what was sent.
			myPlayer.ShowAdvice((BlackjackChoice)sendBJMAdviceChoiceNtf.Max);
		}
		
		UserTracking.Instance.OneGroupEvent("BlackJack 게임", "조언 버튼");
	}
	
	public void OnClickPlayer()
	{
		if(pi == null)
		{
			return;
		}
		
		BJM_Main bjm_main = GameModule.GameMain as BJM_Main;
		if(null == bjm_main)
		{
			return;
		}
		
		bjm_main.OnClickPlayer(pi.Alpha);
	}
}
