/*
 * Drives the play-all-games reward entry from the AllGamePlayInfo that ContentsInfo reports. It
 * uses the same mask and Collider handling as the level entry and shows played games over total
 * games. A click while claimable applies the mission at once. A click while neither claimable nor
 * disabled opens the play-game cheer-up popup when the collect-free-chips popup is active.
 */
using UnityEngine;
using DrareVo.Common;
using DrareVo.Network;

public class RewardMissionItemPlayGame :
	MonoBehaviour
{
	[SerializeField] GameObject	maskActivate;
	[SerializeField] GameObject	maskDisable;
	[SerializeField] UILabel		count;
	[SerializeField] UILabel		targetRewardNormal;
	[SerializeField] UILabel		targetRewardActivate;
	
			void Awake()
			{
				ZalbeZa<ContentsInfo>.Instance.OnAllGamePlayInfo += this.OnAllGamePlayInfo;
			}

			void OnDestroy()
			{
				if (ZalbeZa<ContentsInfo>.IsActive)
					ZalbeZa<ContentsInfo>.Instance.OnAllGamePlayInfo -= this.OnAllGamePlayInfo;
			}

			void Start()
			{
			}

	bool Activate
	{
		// Without a maskActivate this always reads false.
		get { return (this.maskActivate!=null) ? this.maskActivate.activeSelf : false; }
		set {
			if (this.gameObject.GetComponent<Collider>() != null)		this.gameObject.GetComponent<Collider>().enabled = value;
			if (this.maskActivate) this.maskActivate.SetActive(value);
		}
	}
	
	bool Disable
	{
		get { return (this.maskDisable!=null) && this.maskDisable.activeSelf; }
		set {
			if (value == true)
			{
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
	
	public void OnAllGamePlayInfo(AllGamePlayInfo info)
	{
		if (info == null)
			return;
		
		Activate = info.canApply;
		// Disabled only when no unplayed games remain and nothing is claimable. Example:
		// countNotPlaySSN 0 with canApply false gives true; countNotPlaySSN 2 gives false whatever
		// canApply is.
		Disable  = (info.countNotPlaySSN == 0) ? (info.canApply==false) : false;
		TargetReward = info.targetReward;
		
		if ( this.count != null )	
			this.count.text = string.Format("{0}/{1}", info.countPlaySSN, info.countPlaySSN + info.countNotPlaySSN);
	}

	void	OnClick()
	{
		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("무료 칩 모으기 팝업", "Tour All Games 버튼 - " + (Activate==true ? "활성화상태":"비 활성화상태"));
		
		if (Activate==true) {
			// Only Activate is cleared here, so the item is not disabled; the next info update
			// sets its final state.
			this.Activate = false;
			NmZalderenMonoSingleton<SequenceContents>.Instance.ApplyAllGamePlay();
		}
		else if (Disable==false) {
			if (PopupCollectFreeChips.IsActive) {
				Vector3		oriPos = PopupCollectFreeChips.Instance.transform.localPosition;
				oriPos.z -= 50;
				PopupCheerupPlayGame popup = PopupTools.CreateCheerupPlayGamePopup(oriPos);
			}
		}
	}	
}
