using System.Collections.Generic;
using UnityEngine;
using App.Models;

namespace TOURNAMENT
{
    /// <summary>
    /// The tournament channels of the lobby, one TNMTChannelItem per channel of the lobby info
    /// (TNMTLobbyInfo's Rows, or the list CheckTNMTChoice sends back). A click on an item enters
    /// that channel through TNMTLobbyMain.OnClickChannelItem.
    /// </summary>
    public class TNMTChannel : MonoBehaviour
    {
        [SerializeField] private GameObject list;
        [SerializeField] private GameObject itemPrefab;
        [SerializeField] private UIDraggablePanel dragPanel;

        private UIGrid grid;
        private List<TNMTChannelItem> itemList = new List<TNMTChannelItem>();

        public void Visible(bool show)
        {
            gameObject.SetActive(show);
        }

        public void OnClose()
        {
            Visible(false);
        }

        public void Clear()
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                if (itemList[i] != null)
                    NGUITools.Destroy(itemList[i].gameObject);
            }
            itemList.Clear();

            if (dragPanel != null)
                dragPanel.SetDragAmount(0f, 0f, false);
        }

        /// <summary>
        /// Rebuilds the list in the order the server sent the channels.
        /// </summary>
        public void SetTournamentChannelInfoList(LinkedList<DetailRecord> channelInfoList)
        {
            Clear();

            if (channelInfoList == null || list == null)
                return;

            foreach (DetailRecord channelInfo in channelInfoList)
            {
                GameObject go = NGUITools.AddChild(list, itemPrefab);
                TNMTChannelItem item = (go != null) ? go.GetComponent<TNMTChannelItem>() : null;
                if (item == null)
                    continue;

                item.Create(gameObject);
                item.ChannelInfo = channelInfo;
                itemList.Add(item);
            }

            if (grid == null)
                grid = list.GetComponent<UIGrid>();
            if (grid != null)
                grid.repositionNow = true;
        }
    }
}
