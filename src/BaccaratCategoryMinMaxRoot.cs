/*
 * On joining a room, finds the room's category in GameDefine.Categories by USN and writes
 * formatted bet limits into two labels. The player/banker label uses the category's money range,
 * and the tie/pair label uses a tenth of those amounts.
 */
using UnityEngine;
using DrareVo.Common;
using App.Models;

/// <summary>
/// 카테고리별 최소배팅/최대배팅 표시
/// </summary>
public class BaccaratCategoryMinMaxRoot : MonoBehaviour
{
	[SerializeField]
	private UILabel PlayerBanker;

	[SerializeField]
	private UILabel TiePair;

	[SerializeField]
	private string msgPlayerBanker = string.Empty;

	[SerializeField]
	private string msgTiePair = string.Empty;


	void Start()
	{
		BaccaratCallback.Instance.Callback.AddCallback( "OnJoinRoom", this.OnJoinRoom );
	}

	void OnJoinRoom(object param)
	{
		int roomCategory = (int)ZalbeZa<GameDataMan>.Instance.GetRoomCategory();
		
		// If no category matches, both stay 0 and both labels show zero amounts.
		long min = 0L;
		long max = 0L;
		for ( int i = 0; i<GameDefine.Categories.Count; ++i )
		{
			if ( GameDefine.Categories[i] == null )
				continue;
			
			if ( GameDefine.Categories[i].USN == roomCategory )
			{
				NumberSeries moneyArea = GameDefine.Categories[i].MoneyArea;
				// Third goes into min and Second into max; the labels below pass max as the first
				// format argument and min as the second.
				min = moneyArea.Third;
				max = moneyArea.Second;
				break;
			}
		}

		string minPB = CommonTools.MoneyFormat(max, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
		string maxPB = CommonTools.MoneyFormat(min, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
		// The tie/pair values are a tenth, truncated by the long cast; for example, 1,005 becomes
		// 100.
		string minTP = CommonTools.MoneyFormat((long)(max *0.1), GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
		string maxTP = CommonTools.MoneyFormat((long)(min *0.1), GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);

		if (PlayerBanker != null)
			PlayerBanker.text = string.Format(msgPlayerBanker, minPB, maxPB);

		if (TiePair != null)
			TiePair.text = string.Format(msgTiePair, minTP, maxTP);
	} 
}
