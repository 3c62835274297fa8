/*
 * Fills the ranking rows under this object from a list of ranking entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MegaSpinRank : MonoBehaviour
{
	public void SetMegaSpinRankData(List<MegaSpinRankingUserInfo> megaSpinRankingUsersInfo)
	{
		// Rows match entries in GetComponentsInChildren order with their zero-based position as
		// rank, e.g. 5 rows and 3 entries show rows 0 to 2 and hide 3 and 4.
		MegaSpinUser[] componentsInChildren = base.gameObject.GetComponentsInChildren<MegaSpinUser>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (i < megaSpinRankingUsersInfo.Count)
			{
				componentsInChildren[i].UserInfo = megaSpinRankingUsersInfo[i];
				componentsInChildren[i].SetUserRank(i);
				componentsInChildren[i].SetView(true);
			}
			else
			{
				componentsInChildren[i].SetView(false);
			}
		}
	}
}
