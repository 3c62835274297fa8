/*
 * Fills the blackjack broadcast slot by the same rules as the baccarat one: localized text from
 * the GameType name of Layer, Stamp shown as money, and avatars filled in pair order with leftover
 * slots hidden.
 */
using System;
using UnityEngine;
using App.Models;

public class BroadcastItemBlackjack : BroadcastItem
{
	[SerializeField]
	UILabel gameName = null;
	[SerializeField]
	UILabel result = null;
	[SerializeField]
	UILabel rewardMoney = null;
	[SerializeField]
	BroadcastAvatar[] avatars = null;

	public override void ChangeItem(Layout3 bi)
	{
		if ( bi == null )
			return;
		
		String gameString = ((GameType)bi.Layer).ToString();
		
		if ( gameName != null ) gameName.text = SettingSystem.Instance.Localize(gameString + ".gameName");
		if ( result != null ) result.text = SettingSystem.Instance.Localize(gameString + ".result");
		if ( rewardMoney != null ) rewardMoney.text = CommonTools.MoneyFormat(bi.Stamp);
		
		if ( avatars != null )
		{
			int			index = 0;

			// Pairs beyond the avatar count are dropped; e.g. 5 pairs and 4 avatars shows only the
			// first 4.
			foreach ( var rank in bi.Pairs )
			{
				if ( index >= avatars.Length )
					break;
		
				if ( avatars[index] != null )
				{
					avatars[index].SetItem( rank.Value, rank.Ordinal );
					CommonTools.SetActive( avatars[index].gameObject, true );
					++index;
				}
			}

			for ( ; index < avatars.Length; ++index )
			{
				CommonTools.SetActive( avatars[index].gameObject, false );
			}
		}
	}
}
