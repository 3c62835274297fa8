/*
 * Tournament board popup, with one list row per board entry keyed by Int64. Initialize requests
 * the board when the link is connected and marks a pending wait. If the link is down, OnReconnect,
 * hooked while the popup is enabled, repeats the request. OnGetBoard rebuilds the rows, shows the
 * empty marker when there are none, and recounts unread rows. Prize collection goes through
 * prizeRequestConfirm. OnGetMoney applies the answer to the matching row and adds the amount to
 * the player's money, capped at the content limit.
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
    public class PopupTNMTBoard : PopupBaseItemList<PopupTNMTBoard, PopupTNMTBoardItem, Int64>
    {
        const string LP = "[PopupTNMTBoard.";

        [SerializeField]
        GameObject noItem = null;
        [SerializeField]
        PopupTNMTBoardDetail boardDetail = null;
        [SerializeField]
        PopupTNMTPrizeRequestConfirm prizeRequestConfirm = null;

        bool waitingGetBoard;
        bool alreadyShowLimitMoneyPopup;

        protected override void Awake()
        {
            base.Awake();

            if(grid == null)
            {
                grid = list.GetComponent<UIGrid>();
            }

            if(grid != null)
            {
                // Skipped in edit mode, where ExecuteInEditMode also runs Awake, so scene objects
                // are not destroyed while editing. In play, child rows whose key FindItem does not
                // return are destroyed.
                if(Application.isPlaying == true)
                {
                    var items = grid.GetComponentsInChildren<PopupTNMTBoardItem>(true);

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

        protected override void OnEnable()
        {
            // 20140212 온라인 변경 : TNMTLobbyMain
            if(TNMTLobbyMain.IsActive == true)
            {
                // The reconnect hook is added only when the lobby instance exists. OnDisable
                // removes it under the same check.
                TNMTLobbyMain.Instance.onReconnect += OnReconnect;
            }

            // Hides the empty marker and closes the detail view before the base enable runs.
            Reset();
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            // 20140212 온라인 변경 : TNMTLobbyMain
            if(TNMTLobbyMain.IsActive == true)
            {
                TNMTLobbyMain.Instance.onReconnect -= OnReconnect;
            }

            base.OnDisable();
        }

        public void Initialize()
        {
            if(ZalbeZa<NCSLink>.Instance.IsConnected() == true)
            {
                ShowLoading(true);
                ZalbeZa<GetBoard>.Instance.Request();
            }

            // Set even when no request was sent. OnReconnect reads it to retry, and OnGetBoard
            // clears it.
            waitingGetBoard = true;
        }

        private void OnReconnect()
        {
            if(waitingGetBoard == true)
            {
                Initialize();
            }
        }

        private void Reset()
        {
            CommonTools.SetActive(noItem, false);
            if(boardDetail != null)
            {
                boardDetail.OnClose();
            }
        }

        public void OnGetBoard(object message)
        {
            // The loading indicator and pending flag are cleared before the type check. A response
            // that is not a RecordList therefore still ends the wait, but it leaves the current
            // rows untouched.
            ShowLoading(false);
            waitingGetBoard = false;

            RecordList ack = message as RecordList;

            if(ack == null)
            {
                return;
            }

            // Old rows are removed first, so a repeated answer replaces the list instead of
            // appending to it.
            Clear();

            // An empty answer returns here, so the grid reposition and UpdateBoardCount are
            // skipped and the unread count keeps its previous value.
            if(ack.Entries.Count <= 0)
            {
                CommonTools.SetActive(noItem, true);
                return;
            }
            else
            {
                LinkedListNode<StatusRecord2> itor = ack.Entries.First;
                while(itor != null)
                {
                    PopupTNMTBoardItem item = AddItem();
                    item.BoardItemInfo = itor.Value;

                    itor = itor.Next;
                }
            }

            if(grid != null)
            {
                grid.repositionNow = true;
            }

            UpdateBoardCount();
        }

        public void OnErrorGetBoard()
        {
            OnClose();
        }

        public void GetMoney(PopupTNMTBoardItem boardItem)
        {
            prizeRequestConfirm.Show(boardItem);
        }

        public void OnGetMoney(object message)
        {
            CounterRecord2 ack = message as CounterRecord2;

            if(ack == null)
            {
                return;
            }

            // Ticks from the answer is used as the row key.
            PopupTNMTBoardItem item = FindItem(ack.Ticks);

            if(item != null)
            {
                item.OnGetMoney(ack);
            }

            // A Hits of zero takes the success path. Any other value is cast to ResultCode and
            // reported. For example, with a limit of 1000, money 900 and Span 200, the sum 1100
            // reaches the limit, so money is set to 1000 and the limit popup shows.
            if(ack.Hits == 0)
            {
                if(ack.Span > 0)
                {
                    if(CheckLimitMoney(ZalbeZa<MyInfo>.Instance.PokerMoney + ack.Span) == true)
                    {
                        ZalbeZa<MyInfo>.Instance.PokerMoney = ZalbeZa<ContentsInfo>.Instance.LimitMoney;
                    }
                    else
                    {
                        ZalbeZa<MyInfo>.Instance.PokerMoney += ack.Span;
                    }
                }
            }
            else
            {
                OnErrorGetMoney((ResultCode)ack.Hits);
            }

            // 20140430 게시판 새글 배지
            UpdateBoardCount();
        }

        /// <summary>
        /// Returns true when money is at or above the content limit. The warning shows at most once
        /// per instance, because alreadyShowLimitMoneyPopup is not cleared anywhere in this class.
        /// </summary>
        public bool CheckLimitMoney(Int64 money)
        {
            Int64 limitMoney = ZalbeZa<ContentsInfo>.Instance.LimitMoney;
            if(money >= limitMoney)
            {
                if(alreadyShowLimitMoneyPopup == false)
                {
                    TNMTLobbyMain.ShowLimitMoneyPopup(string.Format(SettingSystem.Instance.Localize("Game.MoneyExceed"),
                                                                    CommonTools.MoneyFormat(limitMoney, MoneyType.Normal)),
                                                      5.0f);
                    alreadyShowLimitMoneyPopup = true;
                }

                return true;
            }

            return false;
        }

        // 20140430 게시판 새글 배지
        private void UpdateBoardCount()
        {
            // Counts the rows whose IsUnread is true and stores the total in the data pool's
            // UnreadBoardCount.
            int count = 0;

            for(int i=0; i<itemList.Count; i++)
            {
                if(itemList[i].IsUnread() == true)
                {
                    count++;
                }
            }



            ZalbeZa<TNMTDataPool>.Instance.UnreadBoardCount = count;
        }

        private void OnErrorGetMoney(ResultCode errorCode)
        {
            TNMTLobbyMain.ShowErrorMessagePopup(SettingSystem.Instance.Localize("SlotTNMT." + errorCode.ToString()));

            // For this code, the whole board is requested again after the message.
            if(errorCode == ResultCode.TNM_ERR_GETMONEY_ALREADY)
            {
                Initialize();
            }
        }



        public void ShowBoardDetail(Int64 tournamentID)
        {
            if(boardDetail != null)
            {
                // The detail view registers its answer callback in its own OnEnable, so it must be
                // enabled by the time its request is answered.
                boardDetail.Visible(true);
                boardDetail.Initialize(tournamentID);
            }
        }











        private void ShowPrizeTimeOverPopup()
        {
            TNMTLobbyMain.ShowErrorMessagePopup("msg");


        }

    }
}
