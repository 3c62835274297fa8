/*
 * Drives a popup list of slot machine entries. On Start it checks the entry that matches the
 * current room, then fills every matching entry's level limit and bet range from ClientInfo's
 * channel list. It refreshes that data whenever the player's level or the channel list changes. A
 * click on an entry reaches OnClickMachine, which either routes to the tournament lobby or
 * downloads the machine's scene bundle, after which OnSelectMachine moves the player into that
 * room. Before leaving, the chosen machine is written into the shared room ID and
 * SlotMachineTools.Launcher is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using DrareVo.Common;
using DataPool;

namespace SlotMachine.Common
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/Common/SlotMachineSelector")]
    public class SlotMachineSelector : PopupBase<SlotMachineSelector>
    {
        /// <summary>
        /// Entries are matched to channels by their SSN and Category pair, and an entry with no
        /// matching channel keeps whatever it showed before.
        /// </summary>
        [SerializeField] private SlotMachineSelectorItem[] machines;

        [SerializeField] protected UIDraggablePanel dragPanelContainer;
        [SerializeField] private UIButton scrollLeft;
        [SerializeField] private UIButton scrollRight;
        /// <summary>
        /// Step passed to the drag panel's Scroll, negated for the left button.
        /// </summary>
        [SerializeField] private float scrollAmount = 1f;
        /// <summary>
        /// Dragging and both scroll buttons turn on once the entry count reaches this value. With
        /// the default 5, five entries show them and four do not.
        /// </summary>
        [SerializeField] private int scrollButtonShowListCount = 5;

        public void Reset()
        {
            // Unity calls Reset in the editor when the component is added or reset, so adding this
            // component hides its object.
            gameObject.SetActive(false);
        }

        protected override void Awake()
        {
            base.Awake();
            // Both handlers are removed in OnDestroy, and each one rebuilds entry data through
            // OnUpdateMachines.
            MyInfo.Instance.onLevel += OnUpdateLevel;
            ClientInfo.Instance.onUpdateChannelInfoList += OnUpdateChannel;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // IsActive is checked before Instance is touched, so teardown only unsubscribes from a
            // singleton that is still active.
            if (MyInfo.IsActive)
            {
                MyInfo.Instance.onLevel -= OnUpdateLevel;
            }
            if (ClientInfo.IsActive)
            {
                ClientInfo.Instance.onUpdateChannelInfoList -= OnUpdateChannel;
            }
        }

        protected override void Start()
        {
            OnUpdateSelection();
            OnUpdateMachines();
            base.Start();
        }

        protected void OnUpdateSelection()
        {
            // The room ID holds the machine SSN in Width and the category in Height, the same
            // layout OnSelectMachine writes.
            App.Models.Size3D roomID = GameDataMan.Instance.GetRoomID(false);
            SlotMachineSelectorItem curItem = FindMachine(roomID.Width, roomID.Height);
            if (curItem != null)
            {
                curItem.SetCheck();
            }
        }

        /// <summary>
        /// Linear search over the serialized entries that returns the first one whose SSN and
        /// Category both match, or null if none does.
        /// </summary>
        private SlotMachineSelectorItem FindMachine(uint ssn, uint category)
        {
            for (int i = 0; i < machines.Length; ++i)
            {
                if (machines[i].SSN == ssn)
                {
                    if (machines[i].Category == category)
                    {
                        return machines[i];
                    }
                }
            }
            return null;
        }

        protected void OnUpdateMachines()
        {
            // Channels without a matching entry are skipped, so the channel list may name more
            // machines than the popup holds.
            var enumerator = ClientInfo.Instance.ChannelInfoList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                App.Models.Entry2 channelInfo = enumerator.Current;
                SlotMachineSelectorItem machineItem = FindMachine(channelInfo.Id, channelInfo.Flags);
                if (machineItem != null)
                {
                    machineItem.MinLevel = channelInfo.Level;
                    // Offset and Size are passed as the minimum and maximum bet, cast to int for
                    // the label formatter.
                    machineItem.SetBetMoney((int)channelInfo.Offset, (int)channelInfo.Size);
                }
            }

            bool show = machines.Length >= scrollButtonShowListCount;
            if (dragPanelContainer != null)
            {
                dragPanelContainer.enabled = show;
            }

            CommonTools.SetActive(scrollLeft, show);
            CommonTools.SetActive(scrollRight, show);
        }

        // MyInfo 이벤트리스너 등록
        private void OnUpdateLevel(int level)
        {
            // Re-running OnUpdateMachines re-checks every entry's level lock against the new
            // level.
            OnUpdateMachines();
        }

        // ClientInfo 이벤트리스너 등록
        private void OnUpdateChannel(LinkedList<App.Models.Entry2> channelList)
        {
            OnUpdateMachines();
        }

        // 외부 접근 권한이 필요해 퍼블릭으로 바꿈.
        public void OnClickMachine(uint ssn, uint category)
        {
            // Tournament machines skip the scene download and go straight to the tournament lobby.
            if (SlotMachineCommon.IsTournament((zalderen.GALVELIOGameSSN)ssn))
            {
                OnSelectLuckyTournament();
                return;
            }

            string sceneName = GameModule.GetGameSceneName((zalderen.GALVELIOGameSSN)ssn, category);

            // 데이터 지정
            Hashtable data = new Hashtable();
            // Values are stored as boxed uint and OnSelectMachine unboxes them with (uint), so
            // storing any other type here would throw InvalidCastException there.
            data["ssn"] = ssn;
            data["category"] = category;

            // OnSelectMachine runs as the download callback and reads back this Hashtable.
            AssetBundleSystem.Instance.Download(sceneName, data, OnSelectMachine);
        }

        private void OnSelectMachine(object data)
        {
            Hashtable data1 = data as Hashtable;
            uint ssn = (uint)data1["ssn"];
            uint category = (uint)data1["category"];

            App.Models.Size3D roomID = GameDataMan.Instance.GetRoomID(false);
            // Picking the machine that is already the current room just closes the popup.
            if (ssn != roomID.Width || category != roomID.Height)
            {
                PopupTools.ShowLoading(true, 0.0f, null);

                // Records that the game was launched from this selector; the lobby's own handler
                // leaves this value unchanged.
                SlotMachineTools.Launcher = SlotMachineTools.LauncherMode.MachineSelector;
                roomID.Width = ssn;
                roomID.Height = category;
                roomID.Depth = 0;
                GameDataMan.Instance.SetRoomJoinOption(GameRoomJoinOption.Prority.ByPlayer);

                // Inside a game, the move goes through GameMain's exit with a reserve-create-room
                // request carrying the new room ID. Outside a game, the room is matched directly.
                if (DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.GameIn && GameModule.GameMain != null)
                {
                    GameModule.GameMain.OnClickExitGame(MSG_DEF.RESERVE_CREATE_ROOM, roomID, 0, 0);
                }
                else if (DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.GameIn)
                {
                    DrareVo.Network.NmZalderenMonoSingleton<SequenceGame>.Instance.MatchedRoom(roomID.Width, roomID.Height);
                }
            }
            else
            {
                OnClose();
            }
        }

        private void OnSelectLuckyTournament()
        {
            // Uses the same split as OnSelectMachine: it exits a running game with a tournament
            // lobby reservation, or loads that lobby directly, and then logs the button press.
            if (DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.GameIn)
            {
                if (GameModule.GameMain != null)
                {
                    GameModule.GameMain.OnClickExitGame(MSG_DEF.RESERVE_TOURNAMENT_LOBBY, null, 0, 0);
                }
            }
            else if (DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.GameIn)
            {
                DrareVo.Network.NmZalderenMonoSingleton<SequenceLobby>.Instance.LoadTournamentLobby();
            }
            UserTracking.Instance.OneGroupEvent("슬롯 로비", "Slot Tournament 버튼");
        }

        public void OnScrollLeft()
        {
            if (dragPanelContainer != null)
            {
                dragPanelContainer.Scroll(-scrollAmount);
            }
        }

        public void OnScrollRight()
        {
            if (dragPanelContainer != null)
            {
                dragPanelContainer.Scroll(scrollAmount);
            }
        }
    }
}
