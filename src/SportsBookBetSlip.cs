/*
 * Keeps the slip's rows in step with the "BetSlipItems" data watched on the sports book module,
 * sums the stake and return of the picks still open, and takes a placement through its checks.
 * OnClickPlaceBetNow runs those checks in a fixed order (changed odds, then chips, then closed
 * picks) and opens one popup. The asked field remembers which popup asked, so
 * OnClickPlaceBetNowConfirm can close it and send the ids of the picks open at that moment to
 * SportsBookAPI.BetslipPlaceBet. OnPlaceBet then turns the server's result code into the next
 * popup, and all of these steps read the shared items dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using DataPool;
using DrareVo.Common;

/// <summary>
/// The bet slip view: one BetslipItem row per pick (named by its id), the total stake and return of
/// the open picks, and placing them: odds changed (update popup), chips short (buy chips popup),
/// closed picks left out (check popup) or the confirm popup, then the bet itself.
/// </summary>
public class SportsBookBetSlip : SportsBookPopup
{
    [SerializeField]
    private SportsBookUI sportsBookUI;
    [SerializeField]
    private GameObject BetslipItemPrefab;
    [SerializeField]
    private UIGridSportsBookBetSlip grid;
    [SerializeField]
    private GameObject Empty;
    [SerializeField]
    private UILabel TotalStakeLabel;
    [SerializeField]
    private UILabel TotalReturnLabel;
    [SerializeField]
    private UILabel CountLabel;
    [SerializeField]
    private UILabel MyMoneyLabel;
    [SerializeField]
    private GameObject PurchasedChipAni;

    /// <summary>
    /// Keyed by pick id, the same string each row's GameObject is named with; ShowItems replaces it
    /// whole and nothing edits it in place.
    /// </summary>
    private Dictionary<string, BetslipItemData> items = new Dictionary<string, BetslipItemData>();

    /// <summary>
    /// The popup that asked before placing, closed once the player answers.
    /// </summary>
    private enum Asked { None, Check, Confirm }
    /// <summary>
    /// Set only when OnClickPlaceBetNow opens the check or confirm popup, and reset to None by
    /// confirm or cancel.
    /// </summary>
    private Asked asked = Asked.None;

    private SportsBookUI UI
    {
        // Falls back to ParentUI when no SportsBookUI was assigned in the Inspector.
        get { return sportsBookUI != null ? sportsBookUI : ParentUI; }
    }

    void OnEnable()
    {
        // The watch is added before the pull is sent and removed again in OnDisable, so the slip
        // follows "BetSlipItems" only while it is shown.
        ZalbeZa<SportsBookModule>.Instance.AddWatch("BetSlipItems", gameObject);
        SportsBookAPI.PullBetslipItems(this);
        UpdateMoney();
    }

    void OnDisable()
    {
        PopupTools.ShowLoading(false);
        ZalbeZa<SportsBookModule>.Instance.RemoveWatch("BetSlipItems", gameObject);
    }

    void OnDataWatch(KeyValuePair<string, object> pair)
    {
        // A value that is not a dictionary of BetslipItemData becomes null here, which ShowItems
        // treats as an empty slip, removing every row.
        if (pair.Key == "BetSlipItems")
            ShowItems(pair.Value as Dictionary<string, BetslipItemData>);
    }

    /// <summary>
    /// Rows of picks gone are removed, known rows updated and new ones added.
    /// </summary>
    private void ShowItems(Dictionary<string, BetslipItemData> data)
    {
        items = data ?? new Dictionary<string, BetslipItemData>();

        if (grid != null)
        {
            for (int i = grid.transform.childCount - 1; i >= 0; i--)
            {
                Transform child = grid.transform.GetChild(i);
                if (!items.ContainsKey(child.name))
                {
                    // Deactivating first hides the row at once, because Unity's Destroy only takes
                    // effect at the end of the frame.
                    child.gameObject.SetActive(false);
                    Destroy(child.gameObject);
                }
            }

            foreach (KeyValuePair<string, BetslipItemData> kv in items)
            {
                // Rows are found by name, so an existing row is reused and only given the new
                // data; the rows destroyed above can't match, since their ids are no longer keys
                // of items.
                Transform row = grid.transform.Find(kv.Key);
                if (row == null)
                {
                    GameObject o = (GameObject)Instantiate(BetslipItemPrefab);
                    o.name = kv.Key;
                    o.transform.parent = grid.transform;
                    o.transform.localPosition = Vector3.zero;
                    o.transform.localScale = Vector3.one;
                    row = o.transform;
                }
                row.GetComponent<BetslipItem>().SetData(kv.Value);
            }

            grid.Reposition(false, false);
        }

        if (Empty != null)
            Empty.SetActive(items.Count == 0);

        UpdateTotals();
    }

    private List<BetslipItemData> OpenItems()
    {
        List<BetslipItemData> open = new List<BetslipItemData>();
        foreach (BetslipItemData item in items.Values)
        {
            // A pick is open when the server has not closed it and its closing time has not passed
            // on the local clock; a BetCloseAt equal to Now still counts as open.
            if (!item.BetClosed && item.BetCloseAt >= System.DateTime.Now)
                open.Add(item);
        }
        return open;
    }

    private void UpdateTotals()
    {
        double stake = 0, toReturn = 0;
        List<BetslipItemData> open = OpenItems();
        foreach (BetslipItemData item in open)
        {
            stake += item.Stake;
            toReturn += item.ToReturn;
        }

        // "N0" rounds to whole numbers with the current culture's group separators: stakes of 1000
        // and 750.4 show as "1,750" in an English culture.
        if (TotalStakeLabel != null) TotalStakeLabel.text = stake.ToString("N0");
        if (TotalReturnLabel != null) TotalReturnLabel.text = toReturn.ToString("N0");
        // Counts only open picks, so it can be smaller than the number of rows shown.
        if (CountLabel != null) CountLabel.text = open.Count.ToString();
    }

    private void UpdateMoney()
    {
        if (MyMoneyLabel != null)
            MyMoneyLabel.text = ZalbeZa<MyInfo>.Instance.PokerMoney.ToString("N0");
    }

    public void OnClickPlaceBetNow()
    {
        List<BetslipItemData> open = OpenItems();
        if (open.Count == 0)
            return;

        double total = 0;
        foreach (BetslipItemData item in open)
        {
            // An OldBetRate of 0 never counts as a change; any other value that differs from
            // BetRate stops placing at once with the update popup, before chips are checked.
            if (item.OldBetRate != 0.0 && item.OldBetRate != item.BetRate)
            {
                UI.ShowPopupUpdate(true);
                return;
            }
            total += item.Stake;
        }

        // Example: open stakes of 500 and 700 against 1,000 chips give 1,200 > 1,000 and the buy
        // chips popup; a total equal to the chips passes.
        if (total > ZalbeZa<MyInfo>.Instance.PokerMoney)
        {
            UI.ShowPopupBuyChips(true);
            return;
        }

        // Unequal counts mean some picks are closed and would be left out, so the player is asked
        // through the check popup rather than the confirm popup with the total.
        if (open.Count != items.Count)
        {
            asked = Asked.Check;
            UI.ShowPopupBetCheck(true);
        }
        else
        {
            asked = Asked.Confirm;
            UI.ShowPopupPlaceBetNow(true, total);
        }
    }

    public void OnClickPlaceBetNowConfirm()
    {
        // Only the popup recorded by OnClickPlaceBetNow is closed; when asked is None, no popup is
        // closed.
        Asked was = asked;
        asked = Asked.None;
        if (was == Asked.Check)
            UI.ShowPopupBetCheck(false);
        else if (was == Asked.Confirm)
            UI.ShowPopupPlaceBetNow(false);

        List<string> ids = new List<string>();
        // The open picks are read again, so a pick that closed while the popup was up is not sent;
        // if every pick has closed, no call is made.
        foreach (BetslipItemData item in OpenItems())
            ids.Add(item.BetslipItemId);
        if (ids.Count == 0)
            return;

        SportsBookAPI.BetslipPlaceBet(this, ids, OnPlaceBet);
    }

    public void OnClickPlaceBetNowCancel()
    {
        asked = Asked.None;
        // Resets asked and closes only the confirm popup.
        UI.ShowPopupPlaceBetNow(false);
    }

    /// <summary>
    /// The server's "result" picks the popup; its "message" is what the player reads.
    /// </summary>
    private void OnPlaceBet(Dictionary<string, object> result)
    {
        // Money is refreshed before the reply is looked at, even when the reply is null.
        UpdateMoney();
        if (result == null)
            return;

        object code, message, overCount;
        result.TryGetValue("result", out code);
        result.TryGetValue("message", out message);
        string msg = message != null ? message.ToString() : string.Empty;

        // A missing code, one that is not a string, or an unknown code takes the default branch
        // and shows the server's message in an OK popup.
        switch (code as string)
        {
            case "OddsChanged":
                UI.ShowPopupUpdate(true);
                break;
            case "OverCount":
                int count = 0;
                result.TryGetValue("overCount", out overCount);
                // The number shown comes from the reply's "overCount" value, parsed through
                // SportsBookAPI.TryParseNumber.
                SportsBookAPI.TryParseNumber(overCount, out count);
                UI.ShowPopupOverBet(true, count);
                break;
            case "NotEnoughMoney":
                UI.ShowPopupBuyChips(true);
                break;
            default:
                UI.ShowPopupMsgOk(true, msg);
                break;
        }
    }

    /// <summary>
    /// From the update popup: the slip takes the odds now on offer.
    /// </summary>
    public void OnClickUpdateConfirm()
    {
        UI.ShowPopupUpdate(false);
        // The popup is closed before the odds request is sent; no rows are redrawn here.
        SportsBookAPI.BetslipItemsUpdateOdds(this);
    }

    public void OnClickBuyChipsConfirm()
    {
        UI.ShowPopupBuyChips(false);
        PopupTools.CreateShopPopup(PopupTools.Layer.INGAME);
    }

    public void OnClickBuyChipsCancel()
    {
        UI.ShowPopupBuyChips(false);
    }

    public void OnClickClearAll()
    {
        SportsBookAPI.BetslipItemDeleteAll(this);
    }

    public override void OnClickClose()
    {
        // Closing hides the slip and asks the UI to show the game view again.
        gameObject.SetActive(false);
        UI.ShowGame(true);
    }

    /// <summary>
    /// After chips were bought: the money shown is refreshed and the chip animation played.
    /// </summary>
    public void ShowPurchasedChipAni()
    {
        UpdateMoney();
        if (PurchasedChipAni != null)
        {
            // The object is activated before its Animation plays its default clip; without an
            // Animation component it is only shown.
            PurchasedChipAni.SetActive(true);
            Animation anim = PurchasedChipAni.GetComponent<Animation>();
            if (anim != null)
                anim.Play();
        }
    }
}
