/*
 * Shows one sprite for each bet area (player, player pair, tie, banker, banker pair) only while
 * that area's amount is positive. After each update it asks the UITablePositioned on the same
 * object to lay the visible icons out again. Start hides all five sprites.
 */
using UnityEngine;
using BACCARAT;

public class BaccaratPlayerBettingNotification : MonoBehaviour
{
    [SerializeField] private UISprite player;
    [SerializeField] private UISprite playerpair;
    [SerializeField] private UISprite tie;
    [SerializeField] private UISprite banker;
    [SerializeField] private UISprite bankerpair;
    private UITablePositioned table;

    /// <summary>
    /// Holds the most recent amounts passed to the struct overload.
    /// </summary>
    public BACCARAT.BETAMOUNT betting = default(BACCARAT.BETAMOUNT);

    private void Start()
    {
        table = GetComponent<UITablePositioned>();
        UpdateBettingNtf(0,0,0,0,0);
    }

    public void UpdateBettingNtf(BETAMOUNT _betting)
    {
        betting = _betting;
        UpdateBettingNtf(betting.Player, betting.PlayerPair, betting.Tie, betting.Banker, betting.BankerPair);
    }

    /// <summary>
    /// Example: the amounts 100, 0, 0, 50, 0 show only the player and banker sprites.
    /// </summary>
    public void UpdateBettingNtf(long _player, long _playerpair, long _tie, long _banker, long _bankerpair)
    {
        CommonTools.SetActive(player.gameObject, _player > 0);
        CommonTools.SetActive(playerpair.gameObject, _playerpair > 0);
        CommonTools.SetActive(tie.gameObject, _tie > 0);
        CommonTools.SetActive(banker.gameObject, _banker > 0);
        CommonTools.SetActive(bankerpair.gameObject, _bankerpair > 0);
        if (table != null)
        {
            table.repositionNow = true;
        }
    }

    /// <summary>
    /// Toggles only the tie sprite and does not trigger a relayout.
    /// </summary>
    public void SetTie(bool data)
    {
        CommonTools.SetActive(tie.gameObject, data);
    }
}
