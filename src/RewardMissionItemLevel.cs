/*
 * Drives one level-mission reward entry from the level-mission info that ContentsInfo reports: it
 * shows the reward amount, the step progress and the target level, and switches between active and
 * disabled masks. The handler is attached in Awake and detached in OnDestroy. When the entry is
 * claimable, a click locks it into the disabled look and, one second later, asks SequenceContents
 * to apply the level mission. When it is neither claimable nor disabled, a click opens the level
 * cheer-up popup, but only while the collect-free-chips popup is active.
 */
using UnityEngine;
using System.ComponentModel;
using DrareVo.Common;
using DrareVo.Network;

public class RewardMissionItemLevel :
	MonoBehaviour
{
	[SerializeField] GameObject	maskActivate;
	[SerializeField] GameObject	maskDisable;
	[SerializeField] UILabel	targetRewardNormal;
	[SerializeField] UILabel	targetRewardActivate;
	[SerializeField] UILabel	labelCount;
	[SerializeField] UILabel	bigNumber;

	/// <summary>
	/// Cached from the last info so SetCount can redraw without the info object.
	/// </summary>
	int		targetLevel;
	int		current_step;
	int		max_step;
	
	void Awake()
	{
		// The subscription lasts from Awake until OnDestroy, so info keeps arriving while the
		// object is disabled.
		ZalbeZa<ContentsInfo>.Instance.OnLevelMissionInfo2 += this.OnLevelMissionInfo;
	}

	void OnDestroy()
	{
		// Detaching is skipped when the ContentsInfo singleton is no longer active, so Instance is
		// not touched then.
		if (ZalbeZa<ContentsInfo>.IsActive)
			ZalbeZa<ContentsInfo>.Instance.OnLevelMissionInfo2 -= this.OnLevelMissionInfo;
	}

	void Start()
	{
	}

	[System.ComponentModel.DefaultValue(false)]
	bool Activate
	{
		// The activate mask's visibility is the state itself. Without a maskActivate this reads
		// false, so the apply branch of OnClick is never taken.
		get { return (this.maskActivate!=null) ? this.maskActivate.activeSelf : false; }
		set {
			// Setting the state also enables or disables the item's own Collider, when there is
			// one.
			if (this.gameObject.GetComponent<Collider>() != null)		this.gameObject.GetComponent<Collider>().enabled = value;
			if (this.maskActivate) this.maskActivate.SetActive(value);
		}
	}

	[System.ComponentModel.DefaultValue(false)]
	bool Disable
	{
		get { return (this.maskDisable!=null) && this.maskDisable.activeSelf; }
		set {
			if (value == true)
			{
				// Turning on the disabled look hides the activate mask directly, leaving the
				// Collider as it is. Turning it off does not bring the activate mask back.
				if (Activate==true)
					this.maskActivate.SetActive(false);
			}
			if (this.maskDisable) this.maskDisable.SetActive(value);
		}
	}
	
	long	TargetReward
	{
		set {
			if (this.targetRewardNormal)			this.targetRewardNormal.text   = CommonTools.MoneyFormat(value, MoneyType.Normal);
			if (this.targetRewardActivate != null)	this.targetRewardActivate.text = CommonTools.MoneyFormat(value, MoneyType.Normal);
		}
	}


	public void OnLevelMissionInfo(RewardMissionInfo rmi)
	{
		if (rmi == null)
			return;
		
		
		Activate = rmi.canApply;
		// Activate is set first because this line reads it back. Example: max_step 5, current_step
		// 5, count 10, targetCount 10 and canApply false give true; any unfinished step or count
		// gives false.
		Disable  = rmi.max_step == rmi.current_step && rmi.count >= rmi.targetCount && !Activate;

		TargetReward = rmi.targetReward;

		targetLevel = rmi.targetCount;
		current_step = rmi.current_step;
		max_step = rmi.max_step;
		
		SetCount();
	}

	protected void SetCount()
	{
		if(labelCount != null)
		{
			// Renders progress as "current/max", e.g. "3/5".
			string str = string.Format("{0}/{1}", current_step, max_step);
			labelCount.text = str;
		}

		if(bigNumber != null)
		{
			bigNumber.text = targetLevel.ToString();
		}
	}

	void	OnClick()
	{
		// Logged before the state changes, so the label records the state at the moment of the
		// click.
		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("무료 칩 모으기 팝업", "LevelBonus 버튼 - " + (Activate==true ? "활성화상태":"비 활성화상태"));
		
		if (Activate==true) {
			// Clearing Activate and setting Disable makes a second click within the delay match
			// neither branch, so the mission is applied once.
			this.Activate = false;
			this.Disable  = true;
			Invoke("DoClick", 1.0f);
		}
		else if (Disable==false) {
			if (PopupCollectFreeChips.IsActive) {
				Vector3		oriPos = PopupCollectFreeChips.Instance.transform.localPosition;
				oriPos.z -= 50;
				PopupTools.CreateCheerupLevelPopup(oriPos);
			}
		}
	}

	void DoClick()
	{
		// Clears any other pending DoClick calls before applying.
		CancelInvoke("DoClick");
		NmZalderenMonoSingleton<SequenceContents>.Instance.ApplyLevelMission();
	}
}
