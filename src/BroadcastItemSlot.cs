/*
 * Fills a broadcast list entry for a slot-game win from a Layout3 record and forwards clicks to
 * the first avatar. Layer is cast to GameType, and its enum name becomes the prefix of the
 * localization keys. Stamp is shown as the reward money. The first pair's Key is the nickname. The
 * pairs fill the avatar slots in order. Unlike the other broadcast items, the title is a format
 * string whose placeholder is filled from the Bounds of the base class's showInfo.
 */
using UnityEngine;

public class BroadcastItemSlot : BroadcastItem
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

        // A null record leaves every label and avatar as it was.
        if(bi == null)
        {
            return;
        }


        string modeName = ((App.Models.GameType)bi.Layer).ToString();
        if(gameName != null)
        {
            // The localized "<mode>.gameName" text must contain a {0} placeholder, which receives
            // the category name, or an empty string when there is no showInfo or Bounds.
            gameName.text = string.Format(SettingSystem.Instance.Localize(modeName + ".gameName"),GetCategoryName());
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
            // With no pairs the nickname label keeps its previous text.
            if(bi.Pairs.Count > 0)
            {
                nickname.text = bi.Pairs[0].Key;
            }

        }
        if(avatars != null)
        {
            // offset only advances when a pair is placed in a non-null slot. With 3 pairs and 5
            // slots, slots 0 to 2 are filled and shown and slots 3 and 4 are hidden by the loop
            // below.
            int offset = 0;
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
            // Hides every slot left after the pairs are placed, so a previous, longer broadcast
            // leaves no stale avatars.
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
            // Neither the avatar's click nor the base click runs unless the first avatar slot is
            // assigned.
            if(avatars[0] != null)
            {
                avatars[0].OnClick();
                base.OnClick ();
            }
            
        }
    }

    string GetCategoryName()
    {
        if(showInfo != null)
        {
            // CommonTools.GameName derives the name from Bounds.Width and Bounds.Height.
            // BroadcastTest's Slot button, for example, sends 502 and 1.
            if(showInfo.Bounds != null)
                return CommonTools.GameName(this.showInfo.Bounds.Width,this.showInfo.Bounds.Height);
        }

        return string.Empty;
    }
    
}
