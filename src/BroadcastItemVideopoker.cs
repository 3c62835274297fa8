/*
 * Fills a broadcast list entry for a video poker win from a Layout3 record. The entry has the same
 * layout as the tournament item: localized title and result text keyed by the GameType name of
 * Layer, Stamp as formatted money, the first pair's Key as the nickname, and the pairs spread
 * across the avatar slots. Clicks go to the first avatar and then to the base class.
 */
using UnityEngine;

public class BroadcastItemVideopoker : BroadcastItem {

    [SerializeField]
    private UILabel gameName;
    [SerializeField]
    private UILabel rewardMoney;
    [SerializeField]
    private UILabel result;
    [SerializeField]
    private UILabel nickname;
    [SerializeField]
    private BroadcastAvatar[] avatars;
    
    public override void ChangeItem(App.Models.Layout3 bi)
    {
        
        if(bi == null)
        {
            return;
        }
        
        
        // For example, BroadcastTest's Videopoker button sends Layer 7. The keys then become
        // "<name of GameType 7>.gameName" and ".result".
        string modeName = ((App.Models.GameType)bi.Layer).ToString();
        if(gameName != null)
        {
            gameName.text = SettingSystem.Instance.Localize(modeName + ".gameName");
        }
        if(result != null)
        {
            result.text = SettingSystem.Instance.Localize(modeName + ".result");
        }
        if(rewardMoney != null)
        {
            rewardMoney.text = CommonTools.MoneyFormat(bi.Stamp, MoneyType.Normal, true, false);
        }
        if(nickname != null)
        {
            // An empty Pairs list keeps the old nickname text.
            if (bi.Pairs.Count > 0)
            {
                nickname.text = bi.Pairs[0].Key;
            }
        }
        if(avatars != null)
        {
            int offset = 0;
            // Each placed pair passes its Value and Ordinal to the avatar and activates it. Pairs
            // beyond the number of slots are ignored.
            foreach (App.Models.KeyValue iter in bi.Pairs)
            {
                if(offset < avatars.Length)
                {
                    if(avatars[offset] != null)
                    {
                        avatars[offset].SetItem(iter.Value,iter.Ordinal);
                        CommonTools.SetActive(avatars[offset].gameObject,true);
                        offset++;
                    }
                }
            }
            // Deactivates the unused tail of the avatar slots.
            for(;offset < avatars.Length;offset++)
            {
                CommonTools.SetActive(avatars[offset].gameObject,false);
            }
        }
    }
    
    public override void OnClick ()
    {
        if(avatars != null)
        {
            // Without an assigned first avatar the click is dropped entirely.
            if(avatars[0] != null)
            {
                avatars[0].OnClick();
                base.OnClick ();
            }
            
        }
    }
}
