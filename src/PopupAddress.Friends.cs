using System.Collections.Generic;
using UnityEngine;

public partial class PopupAddress
{
    /// <summary>
    /// Rebuilds the address book from the friend list: one row per friend, keyed by usn. Friends
    /// already chosen as recipients in PopupSendMessage come back ticked.
    /// </summary>
    void OnAssignFriends(Dictionary<int, TorbetiaFriendInfo> friends)
    {
        Clear();

        if (friends != null)
        {
            foreach (KeyValuePair<int, TorbetiaFriendInfo> kv in friends)
            {
                PopupSendUserItem item = AddItem();
                if (item == null)
                    continue;

                item.ItemKey = kv.Key;
                item.NickName = kv.Value.Data.Name;

                if (PopupSendMessage.Instance.SelecorItemList.Exists(selected => selected.ItemKey == kv.Key))
                    item.Check = true;
            }
        }

        infoText.gameObject.SetActive(itemList.Count == 0);
        grid.Reposition();
    }
}
