/*
 * Fills pay-table labels with each hand's payout for the current bet when shown.
 */
using UnityEngine;
using Arrow.Casino.Proto;

public class VideopokerPayTable : MonoBehaviour {

	public UILabel[] rankText;
	
	void OnEnable () {
		if (rankText == null) {
			return;
		}
		long money = Videopoker.Instance.MG.BettingMoney;
		// Label 0 is KingOrBetter and each later label is the next Rank, e.g. label 2 is Triple; a
		// zero payout leaves the label empty.
		for (int i=0, rank=(int)VideopokerLogic.Rank.KingOrBetter; i<rankText.Length; i++, rank++) {
			if (rankText[i] == null) {
				continue;
			}
			
			long reward = VideopokerLogic.RewardMain((VideopokerLogic.Rank)rank, money);
			if (reward > 0) {
				rankText[i].text = CommonTools.MoneyFormat(reward, CasinoDefine.MONEY_CURRENCY);
			} else {
				rankText[i].text = string.Empty;
			}
		}
	}
}
