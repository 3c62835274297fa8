/*
 * Detail popup for one tournament's entries. Initialize stores the tournament ID, clearing rows
 * when the ID changes, and sends a request if connected. The answer reaches OnGetBoardDetail
 * through a callback registered by method name while the popup is enabled. One row is built per
 * InfoRecord member, with the group's Size, Expiry and member count passed to each. A pending flag
 * lets OnReconnect repeat the request for the same ID.
 */
using System;
using UnityEngine;
using DrareVo.Common;
using CONNECTION;
using DataPool;
using App.Models;
using System.Collections.Generic;

namespace TOURNAMENT
{
    [ExecuteInEditMode]
    public class PopupTNMTBoardDetail : PopupBaseItemList<PopupTNMTBoardDetail, PopupTNMTBoardDetailItem>
    {
        const string LP = "[PopupTNMTBoardDetail.";

        Int64 tournamentID;

        bool waitingGetBoardDetail;

        protected override void Awake()
        {
            base.Awake();

            if(grid == null)
            {
                grid = list.GetComponent<UIGrid>();
            }

            if(grid != null)
            {
                // Same play-mode cleanup as the board list: child rows that FindItem does not
                // return for their key are destroyed.
                if(Application.isPlaying == true)
                {
                    var items = grid.GetComponentsInChildren<PopupTNMTBoardDetailItem>(true);

                    if(items != null)
                    {
                        for(int i=0; i<items.Length; i++)
                        {
                            if(FindItem(items[i].ItemKey) == null)
                            {
                                NGUITools.Destroy(items[i].gameObject);
                            }
                        }
                    }
                }
            }
        }

        private void Update()
        {
        }

        protected override void OnEnable()
        {
            // Registered by name, so this string must match the handler method's name.
            ZalbeZa<GetBoardDetail>.Instance.AddAnswerCallback(this, "OnGetBoardDetail");

            // 20140212 온라인 변경 : TNMTLobbyMain
            if(TNMTLobbyMain.IsActive == true)
            {
                TNMTLobbyMain.Instance.onReconnect += OnReconnect;
            }

            base.OnEnable();
        }

        protected override void OnDisable()
        {
            if(ZalbeZa<GetBoardDetail>.IsActive == true)
            {
                ZalbeZa<GetBoardDetail>.Instance.RemoveAnswerCallback(this, "OnGetBoardDetail");
            }

            // 20140212 온라인 변경 : TNMTLobbyMain
            if(TNMTLobbyMain.IsActive == true)
            {
                TNMTLobbyMain.Instance.onReconnect -= OnReconnect;
            }

            base.OnDisable();
        }

        public void Initialize(Int64 tournamentID)
        {
            // Rows are cleared only when the ID changes. Asking again for the same tournament
            // keeps the old rows until the answer replaces them.
            if(this.tournamentID != tournamentID)
            {
                Clear();
            }

            this.tournamentID = tournamentID;

            if(ZalbeZa<NCSLink>.Instance.IsConnected() == true)
            {
                ShowLoading(true);
                ZalbeZa<GetBoardDetail>.Instance.Request(tournamentID);
            }

            waitingGetBoardDetail = true;
        }

        private void OnReconnect()
        {
            if(waitingGetBoardDetail == true)
            {
                Initialize(tournamentID);
            }
        }

        private void OnGetBoardDetail(object message)
        {
            ShowLoading(false);
            // Cleared before the type check, so any answer, even one that is not a GroupRecord2,
            // ends the wait.
            waitingGetBoardDetail = false;

            GroupRecord2 ack = message as GroupRecord2;

            if(ack == null)
            {
                return;
            }

            Clear();

            LinkedListNode<InfoRecord> itor = ack.Members.First;
            while(itor != null)
            {
                PopupTNMTBoardDetailItem item = AddItem();
                // Size goes to SetInfo's progress status and Expiry to its expire date. Every row
                // gets the same total member count.
                item.SetInfo(ack.Size, ack.Expiry, ack.Members.Count, itor.Value);

                itor = itor.Next;
            }

            if(grid != null)
            {
                grid.repositionNow = true;
            }
        }

        public void OnClickClose()
        {
            OnClose();
        }
    }
}
