/*
 * Fills the baccarat broadcast slot with localized name and result text keyed by the GameType name
 * of Layer, shows Stamp as money, and gives each pair one avatar.
 */
using System;
using UnityEngine;
using App.Models;

public class BroadcastItemBaccarat : BroadcastItem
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
		
		if ( gameName != null )
		{
			gameName.text = SettingSystem.Instance.Localize(gameString + ".gameName");
		}
		
		if ( result != null )
		{
			result.text = SettingSystem.Instance.Localize(gameString + ".result");
		}

		if ( rewardMoney != null )
		{
			rewardMoney.text = CommonTools.MoneyFormat(bi.Stamp);
		}

		if ( avatars != null )
		{
			int			index = 0;

			foreach ( var rank in bi.Pairs )
			{
				if ( index >= avatars.Length )
					break;
		
				// If this slot is null, index does not advance, so none of the later pairs get a
				// slot.
				if ( avatars[index] != null )
				{
					avatars[index].SetItem( rank.Value, rank.Ordinal );

					CommonTools.SetActive( avatars[index].gameObject, true );
					++index;
				}
			}
			
			// Slots after the last filled one are hidden; e.g. 3 avatars and 2 pairs hides slot 2.
			for ( ; index < avatars.Length; ++index )
			{
				CommonTools.SetActive( avatars[index].gameObject, false );
			}
		}
	}
}
