/*
 * Fills a broadcast list entry for a slot tournament from a Layout3 record. The GameType name of
 * Layer prefixes the ".gameName" and ".result" localization keys. Stamp becomes the formatted
 * reward money, the first pair's Key becomes the nickname, and each pair's Value and Ordinal go to
 * the next avatar slot. Unlike the slot item, the title is used as localized, without any category
 * name. A click is forwarded to the first avatar and then to the base class.
 */
using UnityEngine;

public class BroadcastItemSlotTournament : BroadcastItem
{
    [SerializeField]
    private UILabel gameName;
    [SerializeField]
    private UILabel result;
    [SerializeField]
    private UILabel rewardMoney;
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

        // The numeric Layer is interpreted as a GameType. Its enum name, not the number, forms the
        // key prefix.
        string modeName = ((App.Models.GameType)bi.Layer).ToString();
        if(gameName != null)
        {
            gameName.text = SettingSystem.Instance.Localize(modeName+".gameName");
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
            // The nickname label is only overwritten when at least one pair exists.
            if (bi.Pairs.Count > 0)
            {
                nickname.text = bi.Pairs[0].Key;
            }
        }
        if(avatars != null)
        {
            int offset = 0;
            // A null slot leaves offset unchanged, so the next pair tries that same index again
            // instead of skipping it.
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
            // Slots beyond the last placed pair are deactivated.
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
            // Both the avatar's click and base.OnClick depend on slot 0 being assigned.
            if(avatars[0] != null)
            {
                avatars[0].OnClick();
                base.OnClick ();
            }
            
        }
    }

}
