/*
 * Shows the list of follow bets. Initialize zeroes the counter and sends a GetFollowBetList
 * request, whose answer arrives in OnFollowBetList, registered by name only while the popup is
 * enabled. A successful answer rebuilds the items sorted descending by Finished, sets the count
 * label and repositions the table; an empty answer shows the empty-info object instead.
 */
using UnityEngine;
using COMMUNITY;
using DrareVo.Common;
using System.Collections.Generic;
using System.Linq;
using App.Models;

/// <summary>
/// Popup follow bet.
/// </summary>
public class PopupFollowBet : PopupBaseItemList<PopupFollowBet, PopupFollowBetItem>
{
	#region definition

	const string LP = "[PopupFollowBet.";

    #endregion // definition

    #region ivar

    [SerializeField]
	private UILabel followBettingCount;

	[SerializeField]
	private GameObject emptyInfo;


    #endregion // ivar

	#region Mono Behaviour

    protected override void OnEnable()
    {
        // The string must match the name of the handler method below for answers to be delivered.
        GetFollowBetList.Instance.AddAnswerCallback(this, "OnFollowBetList");

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (GetFollowBetList.IsActive)
            GetFollowBetList.Instance.RemoveAnswerCallback(this, "OnFollowBetList");

        base.OnDisable();
    }

	protected override void Awake()
	{
		base.Awake();

		if (table == null) 
			table = list.GetComponent<UITable>();

		emptyInfo.SetActive (false);
	}

    protected override void Start()
    {
        base.Start();
    }

	protected override void OnDestroy()
	{		
		base.OnDestroy();
	}

	#endregion


	#region public functions

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		this.Reset();
		GetFollowBetList.Instance.Request ();
	}

	#endregion


	#region private functions

	void Reset()
	{
		followBettingCount.text = "0";
	}

    void OnFollowBetList(object message)
    {
		Manifest ans = message as Manifest;
		
		if (ans == null)
			return;

		// A non-success code logs a warning and returns before Clear, so the items already shown
		// stay in place.
		ResultCode result = (ResultCode)ans.Number;

		if (ResultCode.SUCCESS != result) 
		{
			this.OnWarning (LP + "OnFollowBetList] ERRCODE:" + result.ToString ());
			return;
		}

		Clear();	

		if (ans.Entries.Count <= 0)
		{
			followBettingCount.text = "0";

			emptyInfo.SetActive(true);
			return;
		}

		//Order by Time
		List<Shipment2> ls = ans.Entries.OrderByDescending( 
											followBetInfo => followBetInfo.Finished ).ToList();

		for (int i=0; i<ls.Count; i++)
		{
			var item = this.AddItem();
			item.FollowBetFriendInfo = ls[i];
		}
		

		// The label shows the number of entries received, e.g. "5" for five rows.
		followBettingCount.text = ls.Count().ToString ();


		if (table != null) 
		{
			table.Reposition();
		}
    }

	#endregion
}
