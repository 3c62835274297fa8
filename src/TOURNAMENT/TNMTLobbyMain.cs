/*
 * Runs the tournament lobby screen. Awake resets the channel list, popups and jackpot, registers
 * answer callbacks for lobby info, channel checks, board, money and emergency notices, and
 * subscribes to the pool's unread-board count. Start shows the jackpot and requests lobby info,
 * and the answer fills the channel list, collection table and pool values. Clicking a channel
 * checks chips, downloads the game scene, then asks SequenceGame to enter the room. The static
 * Instance and IsActive let other code open this lobby's popups. OnDestroy undoes every
 * registration, stops music and clears the static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using DrareVo.Common;
using DataPool;

namespace TOURNAMENT
{
    public class TNMTLobbyMain : DrareVo.Network.NmZalderenMono
    {
        private const string LP = "[TNMTLobbyMain.";

        [SerializeField] private TNMTChannel channel;
        [SerializeField] private TNMTJackpot jackpot;
        [SerializeField] private TNMTCollection collection;
        [SerializeField] private GameObject unreadBoardCount;  
        [SerializeField] private UILabel unreadBoardCountLabel;
        [SerializeField] private PopupTNMTBoard popupTNMTBoard;
        [SerializeField] private PopupTNMTBoardDetail popupTNMTBoardDetail;
        [SerializeField] private PopupMessage popupErrorMessage;
        [SerializeField] private PopupTNMTNotEnoughChips popupTNMTNotEnoughChips;
        [SerializeField] private PopupMessage popupLimitMoney;
        [SerializeField] private AudioClip[] bgms;
        
        [SerializeField] private GameObject debugUI;
        [SerializeField] private GameObject debugMsg;
        [SerializeField] private UITextListEx debugTextList;

        /// <summary>
        /// Set by OnClickChannelItem and read by OnSelectChannel after the download finishes, so a
        /// later accepted click before then changes which room is joined.
        /// </summary>
        private App.Models.DetailRecord selectedChannelInfo;

        private static TNMTLobbyMain instance = null;
        /// <summary>
        /// Returns the stored instance, otherwise finds one in the scene, otherwise creates a new
        /// GameObject carrying this component; the static Show helpers check IsActive first so they
        /// never create one.
        /// </summary>
        public static TNMTLobbyMain Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(TNMTLobbyMain)) as TNMTLobbyMain;
                    if (instance == null)
                    {
                        GameObject go = new GameObject("TNMTLobbyMain");
                        instance = go.AddComponent<TNMTLobbyMain>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Only reports whether the static field is set and never searches or creates.
        /// </summary>
        public static bool IsActive
        {
            get { return instance != null; }
        }

        private List<AudioSource> bgmPlayers = new List<AudioSource>();

        /// <summary>
        /// True while lobby info is outstanding; cleared only in OnTNMTLobbyInfo and used by
        /// OnReconnect to retry.
        /// </summary>
        private bool waitingTNMTLobbyInfo;

        #region Override Functions
        private void Awake()
        {
            // The first component to wake claims the static instance; a later one keeps the
            // existing instance but still runs the rest of Awake.
            if (instance == null)
            {
                instance = this;
            }

            // Puts the UI in its closed state before any server answer arrives; the jackpot stays
            // hidden until Start.
            channel.OnClose();
            CommonTools.SetActive(jackpot, false);
            collection.Visible(true);
            CommonTools.SetActive(unreadBoardCount, false);

            if (popupTNMTBoard != null)
                popupTNMTBoard.OnClose();
            if (popupTNMTBoardDetail != null)
                popupTNMTBoardDetail.OnClose();
            if (popupErrorMessage != null)
                popupErrorMessage.OnClose();
            if (popupTNMTNotEnoughChips != null)
                popupTNMTNotEnoughChips.OnClose();
            if (popupLimitMoney != null)
                popupLimitMoney.OnClose();

            ZalbeZa<TNMTLobbyInfo>.Instance.AddAnswerCallback(this, "OnTNMTLobbyInfo");
            ZalbeZa<CheckTNMTChoice>.Instance.AddAnswerCallback(this, "OnCheckTNMTChoice");
            ZalbeZa<GetBoard>.Instance.AddAnswerCallback(this, "OnGetBoard");
            ZalbeZa<GetMoney>.Instance.AddAnswerCallback(this, "OnGetMoney");
            
            ZalbeZa<COMMUNITY.EmergencyNotice>.Instance.AddAnswerCallback(this, "OnEmergencyNotice");

            ZalbeZa<TNMTDataPool>.Instance.onUnreadBoardCount += OnUnreadBoardCount;

            LoadPrefabs();

            CommonTools.SetActive(debugUI, false);
        }

        protected virtual void LoadPrefabs()
        {
            MenuInitialize menuInit = gameObject.GetComponentInChildren<MenuInitialize>();
            if (menuInit == null)
                return;

            // CurrentSSN holds the menu's SSN only while LoadMenu runs and is then set back to
            // NGSSN_MAX, so code reached from LoadMenu sees the menu's value.
            MenuSetting.CurrentSSN = menuInit.SSN;
            LoadMenu(menuInit);
            MenuSetting.CurrentSSN = zalderen.GALVELIOGameSSN.NGSSN_MAX;
        }

        protected virtual void LoadMenu(MenuInitialize menuInit)
        {
            MenuSetting.ColorInfoList = menuInit.ColorInfoList;
            GameCommon.MyChipsInfo.MoneyType = menuInit.MoneyType;

            GameObject clone = null;
            bool isNew;
            clone = CommonTools.LoadResourceClone<GameRoomBar>("Prefabs/Window - GameTopMenu", menuInit.AnchorMenuTop, out isNew);

            // Only a reused clone (isNew false) has its MenuSetting components applied again; a
            // newly created clone is left as loaded.
            if (clone && !isNew)
            {
                foreach (MenuSetting setting in clone.GetComponents<MenuSetting>())
                {
                    setting.ApplySettings();
                }
            }
        }

        private void OnEnable()
        {
            // Music follows the enabled state: it starts here and stops in OnDisable.
            PlayBGM();
        }

        private void OnDisable()
        {
            StopBGM();
        }

        private void Start()
        {
            CommonTools.SetActive(jackpot, true);
            RequestLobbyInfo();
        }

        private void RequestLobbyInfo()
        {
            if (ZalbeZa<CONNECTION.NCSLink>.Instance.IsConnected())
            {
                // The callback given to ShowLoading with the server answer timeout opens a
                // 5-second server-error popup whose close handler is OnErrorTNMTLobbyInfo.
                PopupTools.ShowLoading(true, CommonDefine.ServerAnswerTimeOut,
                    () => {
                        PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.ServerError"), 5f, OnErrorTNMTLobbyInfo);
                    });

                ZalbeZa<TNMTLobbyInfo>.Instance.Request();

                if (channel != null)
                    channel.Clear();
            }

            // Set even when not connected, so OnReconnect sends the request once the link returns.
            waitingTNMTLobbyInfo = true;
        }

        private void OnDestroy()
        {
            if (ZalbeZa<TNMTLobbyInfo>.IsActive)
            {
                ZalbeZa<TNMTLobbyInfo>.Instance.RemoveAnswerCallback(this, "OnTNMTLobbyInfo");
            }

            if (ZalbeZa<CheckTNMTChoice>.IsActive)
            {
                ZalbeZa<CheckTNMTChoice>.Instance.RemoveAnswerCallback(this, "OnCheckTNMTChoice");
            }

            if (ZalbeZa<GetBoard>.IsActive)
            {
                ZalbeZa<GetBoard>.Instance.RemoveAnswerCallback(this, "OnGetBoard");
            }

            if (ZalbeZa<GetMoney>.IsActive)
            {
                ZalbeZa<GetMoney>.Instance.RemoveAnswerCallback(this, "OnGetMoney");
            }

            if (ZalbeZa<COMMUNITY.EmergencyNotice>.IsActive)
            {
                ZalbeZa<COMMUNITY.EmergencyNotice>.Instance.RemoveAnswerCallback(this, "OnEmergencyNotice");
            }

            if (ZalbeZa<TNMTDataPool>.IsActive)
            {
                ZalbeZa<TNMTDataPool>.Instance.onUnreadBoardCount -= OnUnreadBoardCount;
            }


            // Players are stopped directly here; the list is not cleared because the object is
            // going away.
            for (int i = 0; i < bgmPlayers.Count; ++i)
            {
                if (bgmPlayers[i] != null)
                {
                    bgmPlayers[i].Stop();
                }
            }

            // Clears the static field only if it points at this object, so destroying a duplicate
            // leaves the real instance in place.
            if (instance == this)
                instance = null;
        }
        #endregion

        public System.Action onReconnect;
        public void OnReconnect()
        {
            // Asks for lobby info again only if the earlier request never got an answer, then
            // informs onReconnect subscribers.
            if (waitingTNMTLobbyInfo)
            {
                RequestLobbyInfo();
            }

            if (onReconnect != null)
            {
                onReconnect();
            }
        }

        private void OnTNMTLobbyInfo(object message)
        {
            // Loading is hidden and the wait flag cleared before the type check, so an answer of
            // the wrong type still ends the wait.
            PopupTools.ShowLoading(false);

            waitingTNMTLobbyInfo = false;

            App.Models.ScoreTable answer = message as App.Models.ScoreTable;
            if (answer == null)
                return;

            channel.Visible(true);
            // Rows become the channel list, Weights the collection table, Total the jackpot
            // amount, Height the collection and Width the unread board count.
            channel.SetTournamentChannelInfoList(answer.Rows);
            collection.SetCollectionPaymentTable(answer.Weights);
            ZalbeZa<TNMTDataPool>.Instance.JackpotMoney = answer.Total;
            ZalbeZa<TNMTDataPool>.Instance.SetCollection(answer.Height);
            CommonTools.SetActive(jackpot, true);

            ZalbeZa<TNMTDataPool>.Instance.UnreadBoardCount = answer.Width;

            if (PushServiceInfo.HaveTournamentPush)
            {
                // The push flag is cleared before the board opens, so it opens only once.
                PushServiceInfo.HaveTournamentPush = false;
                OnClickBoard();
            }
        }

        private void OnErrorTNMTLobbyInfo()
        {
            // On error the push flag is dropped and the lobby is left through ReturnTo.
            PushServiceInfo.HaveTournamentPush = false;
            if (IsActive)
                Instance.ReturnTo();
        }

        private void OnGetBoard(object message)
        {
            popupTNMTBoard.OnGetBoard(message);
        }

        private void OnGetMoney(object message)
        {
            popupTNMTBoard.OnGetMoney(message);
        }

        /// <summary>
        /// 채널 선택
        /// </summary>
        public void OnClickChannelItem(App.Models.DetailRecord channelInfo)
        {
            if (channelInfo == null)
                return;

            // Chips below the entry amount open the not-enough-chips popup and store nothing; for
            // example PokerMoney 900 against Offset 1000 is refused, while an equal amount passes.
            if (ZalbeZa<MyInfo>.Instance.PokerMoney < channelInfo.Offset)
            {
                ShowpNotEnoughChipsPopup();
                return;
            }

            selectedChannelInfo = channelInfo;

            // Comment is turned into a room prefix whose Width is cast to the game SSN and whose
            // Height is passed along to pick the scene; OnSelectChannel runs when the download
            // finishes.
            App.Models.Size2D ssn = CommonTools.ToRoomPrefix(channelInfo.Comment);
            string sceneName = GameModule.GetGameSceneName((zalderen.GALVELIOGameSSN)ssn.Width, ssn.Height);
            AssetBundleSystem.Instance.Download(sceneName, null, OnSelectChannel);
        }

        private void OnSelectChannel(object data)
        {
            // Joins only if the client is still in the LobbyIn state when the download ends;
            // otherwise the choice is dropped.
            if (DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.LobbyIn)
            {
                return;
            }
            if (selectedChannelInfo != null)
                DrareVo.Network.NmZalderenMonoSingleton<SequenceGame>.Instance.MatchedTNMTRoom(selectedChannelInfo.Code, selectedChannelInfo.Comment);
        }

        /// <summary>
        /// 게시판 클릭
        /// </summary>
        public void OnClickBoard()
        {
            if (popupTNMTBoard != null)
            {
                popupTNMTBoard.Visible(true);
                popupTNMTBoard.Initialize();
            }
        }

        private void OnUnreadBoardCount(int count)
        {
            // Negative counts are treated as zero and hide the badge; for example 42 shows "42"
            // and 150 shows "99+".
            count = Mathf.Max(0, count);
            if (count > 0)
            {
                CommonTools.SetActive(unreadBoardCount, true);
                if (unreadBoardCountLabel != null)
                {
                    if (count <= 99)
                        unreadBoardCountLabel.text = count.ToString();
                    else
                        unreadBoardCountLabel.text = "99+";

                }
            }
            else
            {
                CommonTools.SetActive(unreadBoardCount, false);
            }
        }

        /// <summary>
        /// Does nothing when no lobby instance exists or the popup is not assigned, and the same
        /// holds for the other static popup helpers.
        /// </summary>
        public static void ShowErrorMessagePopup(string msg, float timeout = 0f, System.Action onClose = null)
        {
            if (!IsActive)
                return;

            if (Instance.popupErrorMessage != null)
            {
                Instance.popupErrorMessage.Visible(true);
                Instance.popupErrorMessage.SetMessage(msg, timeout, onClose);
            }
        }
        public static void ShowpNotEnoughChipsPopup()
        {
            if (!IsActive)
                return;

            if (Instance.popupTNMTNotEnoughChips != null)
            {
                Instance.popupTNMTNotEnoughChips.Visible(true);
                // A tracking group event begins each time this popup is shown.
                ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("럭키토너먼트 참가비부족 팝업");
            }
        }

        public static void ShowLimitMoneyPopup(string msg, float timeout, System.Action onClose = null)
        {
            if (!IsActive)
                return;

            if (Instance.popupLimitMoney != null)
            {
                Instance.popupLimitMoney.Visible(true);
                Instance.popupLimitMoney.SetMessage(msg, timeout, onClose);
            }
        }

        /// <summary>
        /// 로비로 돌아가기
        /// </summary>
        public void ReturnTo()
        {
            // Shows the loading popup before handing the exit to SequenceGame.
            PopupTools.ShowLoading(true);
            DrareVo.Network.NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnTo();
        }

        private void OnCheckTNMTChoice(object message)
        {
            App.Models.ElementBatch answer = message as App.Models.ElementBatch;
            if (answer == null)
                return;

            // Count is read as a ResultCode; a success needs no action here.
            App.Models.ResultCode kind = (App.Models.ResultCode)answer.Count;
            if (kind != App.Models.ResultCode.SUCCESS)
            {
                PopupTools.ShowLoading(false);

                // A failure cancels any asset bundle download still running, so OnSelectChannel is
                // not reached for the refused channel.
                if (PopupAssetBundleDownloader.IsActive)
                {
                    PopupAssetBundleDownloader.Instance.Cancel();
                }

                // The message key is "SlotTNMT." plus the result code name; when the 3-second
                // popup closes, the channel list is refilled from answer.Elements.
                TNMTLobbyMain.ShowErrorMessagePopup(SettingSystem.Instance.Localize("SlotTNMT." + kind.ToString()), 3f,
                    () => {
                        if (channel != null)
                            channel.SetTournamentChannelInfoList(answer.Elements);
                    });

                // JoinLobby is called at once, without waiting for the popup to close.
                DrareVo.Network.NmZalderenMonoSingleton<SequenceLobby>.Instance.JoinLobby();
            }
        }

        #region 긴급 공지
        private void OnEmergencyNotice(object message)
        {
            App.Models.Ticket2 answer = message as App.Models.Ticket2;
            if (answer == null)
                return;

            // Notices are handled only when Subject equals this client's Platform or "T".
            if (answer.Subject != ZalbeZa<ClientInfo>.Instance.Platform && answer.Subject != "T")
                return;

            if (answer.Body == "S")
            {
                // A "S" notice also needs Status to be a tournament game, and any Body besides
                // "S", "L", "A" and "G" is ignored.
                if (!SlotMachineCommon.IsTournament((zalderen.GALVELIOGameSSN)answer.Status))
                    return;
            }

            if (answer.Body != "S" && answer.Body != "L" && answer.Body != "A" && answer.Body != "G")
                return;

            if (answer.Body == "S")
            {
                // A "S" notice names the game from Status and returns to the lobby on close; the
                // others say "All Game" and have no close action.
                PopupMessage popup = PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), CommonTools.GameName((uint)answer.Status)), 5f, ReturnTo);
            }
            else
                PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), "All Game"), 5f, null);
        }
        #endregion

        /// <summary>
        /// ESC 키 처리
        /// </summary>
        public void OnKeyUpEscape()
        {
            // Escape leaves the same way as the error path, through ReturnTo.
            ReturnTo();
        }

        public void PlayBGM()
        {
            // Players are created only when the list is empty, so enabling twice without disabling
            // does not start the music again; each non-null clip gets its own player.
            if (bgmPlayers.Count == 0)
            {
                if (bgms != null)
                {
                    for (int i = 0; i < bgms.Length; ++i)
                    {
                        if (bgms[i] != null)
                            bgmPlayers.Add(SoundSystem.Instance.PlayBGM(bgms[i], 0f, true, false, 1.0f));
                    }
                }
            }
        }

        public void StopBGM()
        {
            for (int i = 0; i < bgmPlayers.Count; ++i)
            {
                if (bgmPlayers[i] != null)
                    SoundSystem.Instance.StopBGM(bgmPlayers[i], true);
            }
            // Emptying the list lets the next PlayBGM start the music afresh.
            bgmPlayers.Clear();
        }
    }
}
