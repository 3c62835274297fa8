/*
 * Runs the slot machine lobby screen. It shows a list of items built from ClientInfo's slot lobby
 * info, sorted by Attempts and each keyed by a Size2D of SSN and category. Level limits and bet
 * ranges come from the channel list and are reapplied whenever the level, the channel list or the
 * lobby list changes. Choosing a machine downloads its scene bundle and then joins or reserves
 * that room, much as SlotMachineSelector does. The screen also loads a shared top menu, plays BGM
 * while enabled, resizes the list's clip area on ratio changes and answers emergency notices with
 * a popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using App.Models;
using DataPool;
using COMMUNITY;
using DrareVo.Common;
using SlotMachine.Lobby;
using SlotMachine.Common;
using DrareVo.Network;

namespace SlotMachine.Lobby
{
    public class SlotMachineLobby : PopupBaseItemList<SlotMachineLobby, SlotMachineLobbyItem, Size2D>
    {
        [SerializeField] private UIPanel listPanel;
        [SerializeField] private AudioClip[] bgms;
        [SerializeField] private UIRatioRoot uiRatioRoot;
        [SerializeField] private UIRatioPosition uiRatioPosition;

        /// <summary>
        /// Holds the sources SoundSystem returned for the clips now playing; an empty list means
        /// nothing is playing.
        /// </summary>
        private List<AudioSource> bgmPlayers = new List<AudioSource>();

        protected override void Awake()
        {
            base.Awake();

            // All four registrations made here are undone in OnDestroy.
            MyInfo.Instance.onLevel += OnUpdateLevel;
            ClientInfo.Instance.onUpdateChannelInfoList += OnUpdateChannel;
            ClientInfo.Instance.onUpdateSlotLobbyInfoList += OnUpdateSlotLobbyInfo;

            EmergencyNotice mtNotice = EmergencyNotice.Instance;
            // Registered by method name, so renaming OnEmergencyNotice means changing this string
            // and the one in OnDestroy.
            mtNotice.AddAnswerCallback(this, "OnEmergencyNotice");

            if(grid == null)
            {
                // grid must be set before LoadItemInfo runs, because LoadItemInfo searches and
                // repositions it.
                grid = list.GetComponent<UIGrid>();
            }

            if(uiRatioRoot != null)
            {
                uiRatioRoot.EventListener = gameObject;
            }
            if (uiRatioPosition != null)
            {
                uiRatioPosition.EventListener = gameObject;
            }

            // Items are built here in Awake, before Start runs OnUpdateMachines to fill in their
            // level and bet data.
            LoadItemInfo();
            LoadPrefabs();
        }

        private void LoadItemInfo()
        {
            // Clears the tracked items, then also destroys every SlotMachineLobbyItem still under
            // the grid, inactive ones included, so no old item survives a rebuild.
            if(itemList.Count > 0)
            {
                Clear();
            }

            // 기존 리스트에 있는 아이템들 삭제하기
            SlotMachineLobbyItem[] items = grid.GetComponentsInChildren<SlotMachineLobbyItem>(true);
            if(items != null)
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    NGUITools.Destroy(items[i].gameObject);
                }
            }

            // Sorted ascending by Attempts. OrderBy keeps equal values in their original list
            // order, and each new item receives its Transfer through ItemInfo.
            List<Transfer> itemInfos = ClientInfo.Instance.SlotLobbyInfoList.OrderBy(info => info.Attempts).ToList();
            if (itemInfos != null)
            {
                for (int i = 0; i < itemInfos.Count; ++i)
                {
                    SlotMachineLobbyItem item = AddItem();
                    item.ItemInfo = itemInfos[i];
                }
            }

            if (grid != null)
            {
                grid.Reposition();
            }
        }

        public override SlotMachineLobbyItem FindItem(Size2D itemKey)
        {
            // Matches through CommonTools.RoomPrefixEquals rather than plain equality, and returns
            // the first item that passes, or null.
            return itemList.Find(item => CommonTools.RoomPrefixEquals(item.ItemKey, itemKey));
        }

        // 공용메뉴 로드
        protected virtual void LoadPrefabs()
        {
            MenuInitialize menuInit = gameObject.GetComponentInChildren<MenuInitialize>();
            if (menuInit == null) { return; }

            // CurrentSSN holds the menu's SSN only while LoadMenu runs, so anything reading it
            // during that call sees this SSN. It is reset to NGSSN_MAX afterwards.
            MenuSetting.CurrentSSN = menuInit.SSN;
            LoadMenu(menuInit);
            MenuSetting.CurrentSSN = zalderen.GALVELIOGameSSN.NGSSN_MAX;
        }

        protected virtual void LoadMenu(MenuInitialize menuInit)
        {
            // The color list and money type are assigned before the top menu is cloned, so they
            // are already in place when each MenuSetting on the clone runs ApplySettings.
            MenuSetting.ColorInfoList = menuInit.ColorInfoList;
            GameCommon.MyChipsInfo.MoneyType = menuInit.MoneyType;

            GameObject menuTopObj = null;
            bool isValidMenuTopObj;
            menuTopObj = CommonTools.LoadResourceClone<GameRoomBar>(@"Prefabs/Window - GameTopMenu", menuInit.AnchorMenuTop, out isValidMenuTopObj);
            if (menuTopObj == null || isValidMenuTopObj) { return; }

            MenuSetting[] menuTopSettingAry = menuTopObj.GetComponents<MenuSetting>();

            foreach (MenuSetting ms in menuTopSettingAry)
            {
                ms.ApplySettings();
            }
        }

        protected override void Start()
        {
            OnUpdateMachines();

            // Paired with EndGroupEvent in OnDestroy under the same group name.
            UserTracking.Instance.BeginGroupEvent("슬롯 로비");
        }

        protected override void OnEnable()
        {
            PlayBGM();
        }

        protected override void OnDisable()
        {
            StopBGM();
        }

        protected override void OnDestroy()
        {
            // Each IsActive check keeps teardown from touching a singleton that is no longer
            // active.
            if (UserTracking.IsActive) { UserTracking.Instance.EndGroupEvent("슬롯 로비", false); }

            if (MyInfo.IsActive)
            {
                MyInfo.Instance.onLevel -= OnUpdateLevel;
            }
            if (ClientInfo.IsActive)
            {
                ClientInfo.Instance.onUpdateChannelInfoList -= OnUpdateChannel;
                ClientInfo.Instance.onUpdateSlotLobbyInfoList -= OnUpdateSlotLobbyInfo;
            }

            if (EmergencyNotice.IsActive) { EmergencyNotice.Instance.RemoveAnswerCallback(this, "OnEmergencyNotice"); }
            base.OnDestroy();
        }

        private void OnUpdateLevel(int level)
        {
            OnUpdateMachines();
        }

        // ClientInfo 이벤트리스너 등록
        private void OnUpdateChannel(LinkedList<Entry2> channelList)
        {
            OnUpdateMachines();
        }

        // ClientInfo 이벤트리스너 등록
        private void OnUpdateSlotLobbyInfo(LinkedList<Transfer> slotLobbyInfoList)
        {
            // A changed lobby list rebuilds every item, then reapplies level and bet data, since
            // new items start without it.
            Clear();
            LoadItemInfo();
            OnUpdateMachines();
        }

        /// <summary>
        /// Latest height reported by the ratio root; InitRatio uses it as the reference height for
        /// the clip width.
        /// </summary>
        int manualHeight = 0;
        /// <summary>
        /// Toggles on each ratio notification. The first notification sets it, and the next one
        /// runs InitRatio, which clears it, so the clip is recomputed once per pair of
        /// notifications.
        /// </summary>
        bool initOtherRatioElement = false;

        private void OnChangeRatioRoot(int manualHeight)
        {
            this.manualHeight = manualHeight;

            if (initOtherRatioElement)
            {
                InitRatio();
            }
            else
            {
                // 비율초기화 함수가 같은 오브젝트내의 다른 Ratio컴포넌트 보다 먼저 실행된경우 비율재조정 문제가 발생해서 분기
                initOtherRatioElement = true;
            }
        }

        private void OnChangeRatioPosition(Vector3 pos)
        {
            if (initOtherRatioElement)
            {
                InitRatio();
            }
            else
            {
                // 비율초기화 함수가 같은 오브젝트내의 다른 Ratio컴포넌트 보다 먼저 실행된경우 비율재조정 문제가 발생해서 분기
                initOtherRatioElement = true;
            }
        }

        private void InitRatio()
        {
            // Example: a 1920x1080 screen with manualHeight 720 gives 1.777 × 720, floored to
            // 1280. With both x positions at 0, the clip width is 1280 and its center x is 640.
            float calAspectRatio = (float)Screen.width / (float)Screen.height;
            float newBgWidthScreenRatio = manualHeight;
            float newBgWidthRatio = Mathf.FloorToInt(calAspectRatio * newBgWidthScreenRatio);
            
            float parentPosx = listPanel.transform.parent.localPosition.x;
            float posx = listPanel.transform.localPosition.x;

            Vector4 curClip = listPanel.clipRange;
            // The clip width is reduced by the parent's x offset, and the center sits at half that
            // width shifted back by the panel's own x.
            curClip.z = newBgWidthRatio - parentPosx;
            curClip.x = (curClip.z * 0.5f) - posx;
            listPanel.clipRange = curClip;

            initOtherRatioElement = false;
        }

        private SlotMachineLobbyItem FindMachine(uint ssn, uint category)
        {
            // This key layout matches the item keys: Width is the SSN and Height is the category.
            Size2D key = new Size2D();
            key.Width = ssn;
            key.Height = category;
            return FindItem(key);
        }

        protected void OnUpdateMachines()
        {
            var enumerator = ClientInfo.Instance.ChannelInfoList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Entry2 channelInfo = enumerator.Current;
                SlotMachineLobbyItem machineItem = FindMachine(channelInfo.Id, channelInfo.Flags);
                if (machineItem != null)
                {
                    machineItem.MinLevel = channelInfo.Level;
                    // Offset and Size go in as the minimum and maximum bet.
                    machineItem.SetBetMoney(channelInfo.Offset, channelInfo.Size);
                }
            }
        }

        // 외부 접근 권한이 필요해 퍼블릭으로 바꿈.
        public void OnClickMachine(uint ssn, uint category)
        {
            // Unlike the selector, this handler does not special-case tournament machines.
            string sceneName = GameModule.GetGameSceneName((zalderen.GALVELIOGameSSN)ssn, category);

            // 데이터 지정
            Hashtable data = new Hashtable();
            data["ssn"] = ssn;
            data["category"] = category;

            // OnSelectMachine reads this Hashtable back, so both keys must keep uint values for
            // its unboxing casts.
            AssetBundleSystem.Instance.Download(sceneName, data, OnSelectMachine);
        }

        private void OnSelectMachine(object data)
        {
            Hashtable data1 = data as Hashtable;
            uint ssn = (uint)data1["ssn"];
            uint category = (uint)data1["category"];

            Size3D roomID = GameDataMan.Instance.GetRoomID(false);
            // Unlike the selector's handler, choosing the current room does nothing here, and
            // SlotMachineTools.Launcher keeps its value.
            if (ssn != roomID.Width || category != roomID.Height)
            {
                PopupTools.ShowLoading(true, 0.0f, null);

                roomID.Width = ssn;
                roomID.Height = category;
                roomID.Depth = 0;
                GameDataMan.Instance.SetRoomJoinOption(GameRoomJoinOption.Prority.ByPlayer);

                // Inside a game, the move goes through GameMain's exit with a reserve-create-room
                // request; outside a game, the room is matched directly.
                if (NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.GameIn && GameModule.GameMain != null)
                {
                    GameModule.GameMain.OnClickExitGame(MSG_DEF.RESERVE_CREATE_ROOM, roomID, 0, 0);
                }
                else if (NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.GameIn)
                {
                    NmZalderenMonoSingleton<SequenceGame>.Instance.MatchedRoom(roomID.Width, roomID.Height);
                }
            }
        }

        private void OnSelectLuckyTournament()
        {
            // Exits a running game toward the tournament lobby or loads that lobby directly, then
            // logs the button press.
            if (NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.GameIn)
            {
                if (GameModule.GameMain != null)
                {
                    GameModule.GameMain.OnClickExitGame(MSG_DEF.RESERVE_TOURNAMENT_LOBBY, null, 0, 0);
                }
            }
            else if (NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.GameIn)
            {
                NmZalderenMonoSingleton<SequenceLobby>.Instance.LoadTournamentLobby();
            }

            UserTracking.Instance.OneGroupEvent("슬롯 로비", "Slot Tournament 버튼");
        }

        #region BGM

        private void PlayBGM()
        {
            // This check stops repeated enables from starting the clips a second time. StopBGM
            // empties the list, so the next enable plays them again.
            if (bgmPlayers.Count == 0)
            {
                if (bgms != null)
                {
                    for (int i = 0; i < bgms.Length; ++i)
                    {
                        if (bgms[i] != null)
                        {
                            // Every non-null clip is started, so several BGM tracks can play at
                            // once.
                            bgmPlayers.Add(SoundSystem.Instance.PlayBGM(bgms[i]));
                        }
                    }
                }
            }
        }

        private void StopBGM()
        {
            for (int i = 0; i < bgmPlayers.Count; ++i)
            {
                if (bgmPlayers[i] != null)
                {
                    SoundSystem.Instance.StopBGM(bgmPlayers[i]);
                }
            }
            bgmPlayers.Clear();
        }

        #endregion

        // 로비로 돌아가기 버튼 OnClick
        public void ReturnTo()
        {
            // The loading popup is shown before the sequence switches screens.
            PopupTools.ShowLoading(true, 0f, null);
            SequenceGame.Instance.ReturnTo();
        }

        private void OnEmergencyNotice(object message)
        {
            Ticket2 notice = message as Ticket2;
            // Only Ticket2 messages are handled; anything else is ignored.
            if (notice == null) { return; }

            if (notice.Subject != ClientInfo.Instance.Platform && notice.Subject != "T") { return; }

            // A notice with Body "S" counts only when its Status is a tournament machine SSN, and
            // any other notice must have Body "L", "A" or "G". For example, Body "S" with a
            // non-tournament Status is dropped before any popup.
            if (notice.Body == "S" && !SlotMachineCommon.IsTournament((zalderen.GALVELIOGameSSN)notice.Status)) { return; }
            if (notice.Body != "S" && notice.Body != "L" && notice.Body != "A" && notice.Body != "G") { return; }

            if (notice.Body == "S")
            {
                // The "S" popup names the game taken from Status and passes ReturnTo as its
                // callback. The other bodies show a popup for All Game with no callback.
                PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), CommonTools.GameName((uint)notice.Status)), 5f, ReturnTo);
            }
            else
            {
                PopupMessage popup = PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), "All Game"), 5f, null);
            }
        }

        public void OnKeyUpEscape()
        {
            // 로비로 돌아가기
            ReturnTo();
        }

        // 서버점검 타이머 끝날 경우, 로비 UI리시브로 보내는 함수
        public void OnReconnect()
        {
            // 팝업을 지우는 단순한 내용만 들어있으면 되므로 비워둠
        }
    }

}
