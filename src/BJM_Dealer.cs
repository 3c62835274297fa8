/*
 * Shows the dealer's speech bubble for four kinds of talk (action, guide, normal, click), each
 * localized from a "BlackjackMission." key built from its enum name. The TalkKind field
 * currentTalk is state shared by every Show and Hide pair: a Show call is refused when an equal or
 * higher kind is already on screen, while ShowAction always wins. Each Show displays the text and
 * then calls its own Hide, which stops every pending hide job before scheduling a new one. When
 * that job ends, it closes the bubble and resets the state to None.
 */
using UnityEngine;
using App.Models;

public class BJM_Dealer : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		CommonTools.SetActive(this.talkObj, false);
	}

	/// <summary>
	/// Declaration order is the priority order, because the Show methods compare kinds with &gt;=.
	/// None &lt; Click &lt; Normal &lt; Guide &lt; Actoin, so a higher kind can replace a lower one
	/// but not the reverse.
	/// </summary>
	public enum TalkKind
	{
		None,
		Click,
		Normal,
		Guide,
		Actoin,
	}

	[SerializeField]
	private GameObject talkObj;

	[SerializeField]
	private Animation talkAni;

	[SerializeField]
	private UILabel talkLabel;

	private DealerActionKind currentAction;

	private DealerGuideModel currentGuide;

	private BJM_DEALER_NORMAL_TALK currentNormalTalk;

	/// <summary>
	/// Reset to None by HideTalk. Each _Hide coroutine also clears the value stored for its own
	/// kind.
	/// </summary>
	private BJM_Dealer.TalkKind currentTalk;

	[SerializeField]
	private float actionShowTime = 2.0f;

	[SerializeField]
	private float guideShowTime = 2.0f;

	private BJM_DEALER_CLICK_TALK currentClickTalk = BJM_DEALER_CLICK_TALK.DEALER_CLICK_TALK_NONE;

	[SerializeField]
	private float clickTalkShowTime = 2.0f;

	public float ActionShowTime
	{
		get
		{
			return actionShowTime;
		}
	}

	private Coroutine hideActionCoroutine;

	private Coroutine hideGuideCoroutine;

	private Coroutine hideNormalTalkCoroutine;

	private Coroutine hideClickTalkCoroutine;

	public void ShowAction(DealerActionKind action)
	{
		ShowAction(action, actionShowTime);
		return;
	}

	/// <summary>
	/// Skips the priority check, so an action replaces any talk on screen. For example,
	/// DealerActionKind.DEALER_ACTION_NONE would look up "BlackjackMission.DEALER_ACTION_NONE".
	/// </summary>
	public void ShowAction(DealerActionKind action, float showTime)
	{
		this.currentTalk = BJM_Dealer.TalkKind.Actoin;
		this.currentAction = action;
		string text = SettingSystem.Instance.Localize("BlackjackMission." + action.ToString());
		ShowTalk(text);
		HideAction(action, showTime);
		return;
	}

	public void HideAction(DealerActionKind action, float delayTime = 0)
	{
		// Ignores hide requests for a talk that is no longer on screen, so a late request cannot
		// close a newer message.
		if (this.currentTalk != BJM_Dealer.TalkKind.Actoin || this.currentAction != action)
		{
			return;
		}
		// Without this, an earlier talk's pending job could call HideTalk and close this message
		// before its time is up.
		ClearAllHideCoroutine();
		this.hideActionCoroutine = JOB.Manager.Instance.StartJob(_HideAction(delayTime));
		return;
	}

	private System.Collections.IEnumerator _HideAction(float delayTime)
	{
		yield return JOB.Manager.Instance.WaitForSeconds(delayTime);
		HideTalk();
		this.currentTalk = BJM_Dealer.TalkKind.None;
		this.currentAction = DealerActionKind.DEALER_ACTION_NONE;
		yield break;
	}

	public void ShowGuide(DealerGuideModel guide)
	{
		ShowGuide(guide, guideShowTime);
		return;
	}

	public void ShowGuide(DealerGuideModel guide, float showTime)
	{
		// A guide shows only when nothing, a Click talk or a Normal talk is displayed. Another
		// guide or an action blocks it.
		if (this.currentTalk >= BJM_Dealer.TalkKind.Guide)
		{
			return;
		}
		// Only these four guide values are ever spoken. Every other guide is dropped silently.
		if (guide != DealerGuideModel.DEALER_GUIDE_DOUBLEDOWN_1 && guide != DealerGuideModel.DEALER_GUIDE_DOUBLEDOWN_4 && guide != DealerGuideModel.DEALER_GUIDE_SPLIT_1 && guide != DealerGuideModel.DEALER_GUIDE_SPLIT_4)
		{
			return;
		}
		// The integer Random.Range excludes its upper bound and returns 0 to 3. The guide
		// continues only on 0, so roughly one eligible call in four is shown.
		if (Random.Range(0, 4) > 0)
		{
			return;
		}
		this.currentTalk = BJM_Dealer.TalkKind.Guide;
		this.currentGuide = guide;
		string text = SettingSystem.Instance.Localize("BlackjackMission." + guide.ToString());
		ShowTalk(text);
		HideGuide(guide, showTime);
		return;
	}

	public void HideGuide(DealerGuideModel guide, float delayTime = 0)
	{
		if (this.currentTalk != BJM_Dealer.TalkKind.Guide || this.currentGuide != guide)
		{
			return;
		}
		ClearAllHideCoroutine();
		this.hideGuideCoroutine = JOB.Manager.Instance.StartJob(_HideGuide(delayTime));
		return;
	}

	private System.Collections.IEnumerator _HideGuide(float delayTime)
	{
		yield return JOB.Manager.Instance.WaitForSeconds(delayTime);
		HideTalk();
		this.currentTalk = BJM_Dealer.TalkKind.None;
		this.currentGuide = DealerGuideModel.DEALER_GUIDE_NONE;
		yield break;
	}

	/// <summary>
	/// Must be started as a coroutine. After the delay, the call goes through the same priority
	/// check, so it may still be refused.
	/// </summary>
	public System.Collections.IEnumerator ShowNormalTalk(BJM_DEALER_NORMAL_TALK normalTalk, float delayTime)
	{
		yield return JOB.Manager.Instance.WaitForSeconds(delayTime);
		ShowNormalTalk(normalTalk);
		yield break;
	}

	public void ShowNormalTalk(BJM_DEALER_NORMAL_TALK normalTalk)
	{
		// A Normal talk can replace a Click talk only. A Normal, Guide or Action talk on screen
		// blocks it.
		if (this.currentTalk >= BJM_Dealer.TalkKind.Normal)
		{
			return;
		}
		this.currentTalk = BJM_Dealer.TalkKind.Normal;
		this.currentNormalTalk = normalTalk;
		string text = SettingSystem.Instance.Localize("BlackjackMission." + normalTalk.ToString());
		ShowTalk(text);
		HideNormalTalk(normalTalk);
		return;
	}

	public void HideNormalTalk(BJM_DEALER_NORMAL_TALK normalTalk)
	{
		if (this.currentTalk != BJM_Dealer.TalkKind.Normal || this.currentNormalTalk != normalTalk)
		{
			return;
		}
		ClearAllHideCoroutine();
		this.hideNormalTalkCoroutine = JOB.Manager.Instance.StartJob(_HideNormalTalk());
		return;
	}

	private System.Collections.IEnumerator _HideNormalTalk()
	{
		// Normal talks take no show-time parameter, so the delay comes from clickTalkShowTime.
		yield return JOB.Manager.Instance.WaitForSeconds(this.clickTalkShowTime);
		HideTalk();
		this.currentTalk = BJM_Dealer.TalkKind.None;
		this.currentNormalTalk = BJM_DEALER_NORMAL_TALK.DEALER_NORMAL_TALK_NONE;
		yield break;
	}

	public void ShowClickTalk(BJM_DEALER_CLICK_TALK clickTalk)
	{
		// Click is the lowest kind, so it shows only when nothing else is displayed.
		if (this.currentTalk >= BJM_Dealer.TalkKind.Click)
		{
			return;
		}
		this.currentTalk = BJM_Dealer.TalkKind.Click;
		this.currentClickTalk = clickTalk;
		string text = SettingSystem.Instance.Localize("BlackjackMission." + clickTalk.ToString());
		ShowTalk(text);
		HideClickTalk(clickTalk);
		return;
	}

	public void HideClickTalk(BJM_DEALER_CLICK_TALK clickTalk)
	{
		if (this.currentTalk != BJM_Dealer.TalkKind.Click || this.currentClickTalk != clickTalk)
		{
			return;
		}
		ClearAllHideCoroutine();
		this.hideClickTalkCoroutine = JOB.Manager.Instance.StartJob(_HideClickTalk());
		return;
	}

	private System.Collections.IEnumerator _HideClickTalk()
	{
		yield return JOB.Manager.Instance.WaitForSeconds(this.clickTalkShowTime);
		HideTalk();
		this.currentTalk = BJM_Dealer.TalkKind.None;
		this.currentClickTalk = BJM_DEALER_CLICK_TALK.DEALER_CLICK_TALK_NONE;
		yield break;
	}

	private void ClearAllHideCoroutine()
	{
		JOB.Manager.Instance.StopJob(ref this.hideActionCoroutine);
		JOB.Manager.Instance.StopJob(ref this.hideGuideCoroutine);
		JOB.Manager.Instance.StopJob(ref this.hideNormalTalkCoroutine);
		JOB.Manager.Instance.StopJob(ref this.hideClickTalkCoroutine);
		return;
	}

	private void ShowTalk(string msg)
	{
		// With no talkObj assigned, nothing appears. The state has already been set by the caller,
		// and its hide is still scheduled.
		if (this.talkObj != null)
		{
			CommonTools.SetActive(this.talkObj, true);
			CommonTools.PlayAnimation(this.talkAni);
			if (this.talkLabel != null)
			{
				this.talkLabel.text = msg;
			}
		}
		return;
	}

	private void HideTalk()
	{
		CommonTools.SetActive(this.talkObj, false);
		// Clearing the kind here lets any Show call pass its priority check right after the bubble
		// closes.
		this.currentTalk = BJM_Dealer.TalkKind.None;
		return;
	}
}
