/*
 * Runs the slot tournament screen in a Unity scene. It keeps a ranked list of tournament players
 * built from server messages, shows that list in a fixed array of player slots, and animates slots
 * when rankings change. Awake registers network answer callbacks and data-pool events, and
 * OnDestroy removes them. Static entry points (Startup, the OnRcv* handlers and the result-popup
 * methods) act only when a live instance exists. Player list order is score descending, then the
 * record's Rank field ascending. The local user's record is refreshed from TNMTDataPool and
 * re-sorted through the same UpdatePlayers coroutine used for server updates.
 */
using UnityEngine;

using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DrareVo.Common;
using DrareVo.Network;
using zalderen;
using App.Models;
using DataPool;
using SlotMachine.Common;

namespace TOURNAMENT
{
    public class TNMTGameMain : NmZalderenMono
    {
        private const string LP = "[TNMTGameMain.";

        // PlayersObjs
        [SerializeField]
        private TNMTPlayer[] playerObjs = null;

        /// <summary>
        /// Parent for slots whose new rank is 1 to 5; UpdateRank reparents a moving slot here, and
        /// ranks 6 and above go under rightPlayersRoot.
        /// </summary>
        [SerializeField]
        private Transform leftPlayersRoot = null;

        [SerializeField]
        private Transform rightPlayersRoot = null;

        /// <summary>
        /// Total length of one rank-change animation in seconds. UpdateRank waits this long even
        /// when a rank does not change, so every slot's step takes the same time.
        /// </summary>
        [SerializeField]
        private float rankMoveTime = 1.0f;

        /// <summary>
        /// Delay inside a rank move before the slot's own UpdateRank is called. The remaining
        /// rankMoveTime - updateRankTime runs before MoveEnd, so with the defaults of 1.0 and 0.5
        /// each half lasts 0.5 seconds.
        /// </summary>
        [SerializeField]
        private float updateRankTime = 0.5f;

        /// <summary>
        /// Horizontal offset passed to TNMTPlayer.MoveDown during rank-down moves; RankDownLeft and
        /// RankDownLeftToRight pass it as is, and RankDownRight passes its negation.
        /// </summary>
        [SerializeField]
        private float rankDownOffstX = 45.0f;

        [SerializeField]
        private iTween.EaseType rankUpEasyType = iTween.EaseType.easeInOutBack;

        [SerializeField]
        private iTween.EaseType rankUpStartEasyType = iTween.EaseType.easeInBack;

        [SerializeField]
        private iTween.EaseType rankUpEndEasyType = iTween.EaseType.easeOutBack;

        [SerializeField]
        private iTween.EaseType rankDownEasyType = iTween.EaseType.easeInOutBack;

        [SerializeField]
        private iTween.EaseType rankDownStartEasyType = iTween.EaseType.easeInBack;

        [SerializeField]
        private iTween.EaseType rankDownEndEasyType = iTween.EaseType.easeOutBack;

        [SerializeField]
        private iTween.EaseType rankDownXStartEasyType = iTween.EaseType.easeInBack;

        [SerializeField]
        private iTween.EaseType rankDownXEndEasyType = iTween.EaseType.easeOutBack;

        [SerializeField]
        private TNMTTimer timer = null;

        [SerializeField]
        private PopupTNMTStart popupTNMTStart = null;

        [SerializeField]
        private GameConfirmPopup popupTNMTExitConfirm = null;

        [SerializeField]
        private PopupTNMTResult popupTNMTResult = null;

        [SerializeField]
        private PopupTNMTResult popupTNMTTimeOutResult = null;

        [SerializeField]
        private AudioClip addPlayerNtfSound = null;

        [SerializeField]
        public AudioClip resultSound = null;

        [SerializeField]
        public AudioClip rankUpSound = null;

        [SerializeField]
        public AudioClip rankDownSound = null;

        /// <summary>
        /// World-space anchor used by the column-crossing moves; RankUpRightToLeft teleports to it
        /// halfway, and RankDownLeftToRight tweens toward it first.
        /// </summary>
        [SerializeField]
        public GameObject leftRankMove = null;

        /// <summary>
        /// Counterpart anchor for the right column; RankUpRightToLeft tweens toward it first, and
        /// RankDownLeftToRight teleports to it halfway.
        /// </summary>
        [SerializeField]
        public GameObject rightRankMove = null;

        /// <summary>
        /// Cached tournament records in display order; index i corresponds to slot playerObjs[i]
        /// with rank i + 1. Stored entries are clones, so later changes to message objects do not
        /// reach this list.
        /// </summary>
        private List<TagRecord2> playerList = new List<TagRecord2>();

        /// <summary>
        /// Set by the first Awake and cleared in OnDestroy only by the instance that owns it.
        /// </summary>
        private static TNMTGameMain instance = null;
        /// <summary>
        /// Returns the registered instance. If there is none, it searches the scene, and if that
        /// fails it creates a new GameObject carrying this component. Callers that must not create
        /// one check IsActive first.
        /// </summary>
        public static TNMTGameMain Instance
        {
            get
            {
                if (instance == null)
                {
                    if (instance == null)
                    {
                        instance = GameObject.FindObjectOfType(typeof(TNMTGameMain)) as TNMTGameMain;
                        if (instance == null)
                        {
                            var gameObject = new GameObject("TNMTGameMain");
                            instance = gameObject.AddComponent<TNMTGameMain>();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Reports whether an instance is registered without creating one; every static entry point
        /// returns early when this is false.
        /// </summary>
        public static bool IsActive
        {
            get
            {
                return instance != null;
            }
        }

        /// <summary>
        /// Yields null instead of forcing a slot machine into existence when none is active, so
        /// callers null-check it.
        /// </summary>
        static SlotMachineBase Machine
        {
            get
            {
                if (SlotMachineBase.IsActive)
                {
                    return SlotMachineBase.Instance;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Any result other than NONE stored in the data pool counts as game over; IsNoCredit and
        /// IsTimeOut pick out the two results handled by the popups.
        /// </summary>
        public static bool IsGameOver
        {
            get
            {
                return TNMTDataPool.Instance.Result != EnTnResult.NONE;
            }
        }

        public static bool IsNoCredit
        {
            get
            {
                return TNMTDataPool.Instance.Result == EnTnResult.NOCREDIT;
            }
        }

        public static bool IsTimeOut
        {
            get
            {
                return TNMTDataPool.Instance.Result == EnTnResult.TIMEOVER;
            }
        }

        /// <summary>
        /// Receives the remaining tournament time whenever Startup or a join or reconnect message
        /// sets it.
        /// </summary>
        public Action<long> onSetRemainTime;

        

        public GameConfirmPopup PopupTNMTExitConfirm
        {
            get
            {
                return popupTNMTExitConfirm;
            }
        }

        /// <summary>
        /// True while UpdatePlayers is running its rank animations; an update that arrives during
        /// that time is dropped entirely, not queued.
        /// </summary>
        bool IsUpdatePlayers = false;

        /// <summary>
        /// Registers this object as the instance only if none exists, then clears the shared
        /// tournament data so that no previous tournament leaks into this one. Network answers are
        /// bound by method name strings, so renaming OnPlayersList, OnAddPlayerNtf or
        /// OnUpdatePlayersNtf requires changing these strings and the matching ones in OnDestroy.
        /// </summary>
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }

            TNMTDataPool.Instance.Clear();

            ResetPlayerObjs();
            Reset();

            PlayersList.Instance.AddAnswerCallback(this, "OnPlayersList");
            AddPlayerNtf.Instance.AddAnswerCallback(this, "OnAddPlayerNtf");
            UpdatePlayersNtf.Instance.AddAnswerCallback(this, "OnUpdatePlayersNtf");
            TNMTDataPool.Instance.onChangeScore += OnChangeScore;
            MyInfo.Instance.onProfileImage += OnChangeProfileImage;

            // The session number from GameDataMan is converted through int to the tutorial's
            // GALVELIOGameSSN type.
            GameTutorial.Instance.GameSSN = (zalderen.GALVELIOGameSSN)((int)GameDataMan.Instance.GetGSSN());
        }

        /// <summary>
        /// The tutorial hide hook is subscribed only if a tutorial exists now; without it, a start
        /// popup withheld by Startup while a tutorial plays would not be shown later.
        /// </summary>
        void Start()
        {
            if (GameTutorial.IsActive)
            {
                GameTutorial.Instance.onHide += OnHideGameTutorial;
            }

            // Opens a tracking group for the tournament game; OnDestroy closes it with the same
            // name.
            UserTracking.Instance.BeginGroupEvent("슬롯 토너먼트 게임");
        }

        void Update()
        {
            
        }

        /// <summary>
        /// Stops the timer and hides the start and result popups, skipping any serialized reference
        /// left unassigned. The result-popup methods call this first so that only the chosen result
        /// popup remains visible.
        /// </summary>
        public void Reset()
        {
            if (timer != null)
            {
                timer.StopTimer();
            }


            if (popupTNMTStart != null)
            {
                popupTNMTStart.OnClose();
            }

            if (popupTNMTResult != null)
            {
                popupTNMTResult.Visible(false);
            }

            if (popupTNMTTimeOutResult != null)
            {
                popupTNMTTimeOutResult.Visible(false);
            }
        }

        /// <summary>
        /// Hides every slot and gives it rank index + 1. FindRankPlayer looks slots up by this rank
        /// field, so it must be reset before a full player list is displayed.
        /// </summary>
        public void ResetPlayerObjs()
        {
            if (playerObjs != null)
            {
                for (var i = 0; i < playerObjs.Length; i++)
                {
                    if (playerObjs[i] != null)
                    {
                        CommonTools.SetActive(playerObjs[i], false);
                        playerObjs[i].rank = i + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the Awake registrations. Each removal is guarded by an IsActive check so that
        /// teardown does not go through a singleton accessor that is no longer active. The static
        /// reference is cleared only if it still points to this object.
        /// </summary>
        void OnDestroy()
        {
            if (UserTracking.IsActive)
            {
                UserTracking.Instance.EndGroupEvent("슬롯 토너먼트 게임");
            }

            if (TNMTDataPool.IsActive)
            {
                MyInfo.Instance.onProfileImage -= OnChangeProfileImage;
            }

            if (TNMTDataPool.IsActive)
            {
                TNMTDataPool.Instance.onChangeScore -= OnChangeScore;
            }

            if (TNMTDataPool.IsActive)
            {
                TNMTDataPool.Instance.Clear();
            }

            if (PlayersList.IsActive)
            {
                PlayersList.Instance.RemoveAnswerCallback(this, "OnPlayersList");
            }
            
            if (AddPlayerNtf.IsActive)
            {
                AddPlayerNtf.Instance.RemoveAnswerCallback(this, "OnAddPlayerNtf");
            }

            if (UpdatePlayersNtf.IsActive)
            {
                UpdatePlayersNtf.Instance.RemoveAnswerCallback(this, "OnUpdatePlayersNtf");
            }

            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Begins the tournament view unless there is no instance or GameDefine.MyInfo.nng is set.
        /// The start popup is initialized always but shown only when no tutorial is playing;
        /// otherwise OnHideGameTutorial shows it once the tutorial hides. Finally it pushes the
        /// stored remaining time to onSetRemainTime.
        /// </summary>
        public static void Startup()
        {
            if (!IsActive)
            {
                return;
            }

            if (GameDefine.MyInfo.nng)
            {
                return;
            }

            var show = GameTutorial.Instance.Show((int)GameTutorialDefine.TutorialType.TUTORIALTYPE_TNMT);

            if (Instance.popupTNMTStart != null)
            {
                Instance.popupTNMTStart.Initialize();

                if (!GameTutorial.IsActive || !GameTutorial.Instance.IsPlaying())
                {
                    Instance.popupTNMTStart.Visible(true);
                }
            }

            Instance.onSetRemainTime(TNMTDataPool.Instance.RemainTime);
        }

        /// <summary>
        /// Shows the popup that matches the stored result: NOCREDIT and TIMEOVER each have their
        /// own popup, and any other result shows nothing.
        /// </summary>
        public static void ShowResultPopup()
        {
            if (!IsActive)
            {
                return;
            }

            if (IsNoCredit)
            {
                ShowNoCreditResultPopup();
            }
            else if (IsTimeOut)
            {
                ShowTimeOutResultPopup();
            }
        }

        /// <summary>
        /// Runs only when the stored result is NOCREDIT. It resets the view, shows and initializes
        /// the result popup, plays the result sound, returns the slot machine to its default music,
        /// and opens the tracking group for the end of the tournament.
        /// </summary>
        public static void ShowNoCreditResultPopup()
        {
            if (!IsActive)
            {
                return;
            }

            if (!IsNoCredit)
            {
                return;
            }

            if (Instance.popupTNMTResult != null)
            {
                Instance.Reset();
                Instance.popupTNMTResult.Visible(true);
                Instance.popupTNMTResult.Initialize();
                SoundSystem.Instance.PlaySound(Instance.resultSound);
            }

            if (Machine != null)
            {
                Machine.PlayDefaultBGM();
            }

            UserTracking.Instance.BeginGroupEvent("슬롯 토너먼트 종료");
        }

        /// <summary>
        /// Time-out counterpart of ShowNoCreditResultPopup: it requires a TIMEOVER result, uses
        /// popupTNMTTimeOutResult and opens a separate tracking group.
        /// </summary>
        public static void ShowTimeOutResultPopup()
        {
            if (!IsActive)
            {
                return;
            }

            if (!IsTimeOut)
            {
                return;
            }

            if (Instance.popupTNMTTimeOutResult != null)
            {
                Instance.Reset();
                Instance.popupTNMTTimeOutResult.Visible(true);
                Instance.popupTNMTTimeOutResult.Initialize();
                var timeoutSound = SoundSystem.Instance.PlaySound(Instance.resultSound);
            }

            if (Machine != null)
            {
                Machine.PlayDefaultBGM();
            }

            UserTracking.Instance.BeginGroupEvent("슬롯 토너먼트 타임오버");
        }

        /// <summary>
        /// Tutorial hide callback; it shows the start popup that Startup kept hidden while the
        /// tutorial was playing.
        /// </summary>
        void OnHideGameTutorial(int step)
        {
            if (!IsActive)
            {
                return;
            }

            if (Instance.popupTNMTStart != null)
            {
                Instance.popupTNMTStart.Visible(true);
            }
        }

        /// <summary>
        /// Decodes the game info received on joining into the data pool. The fields map as follows:
        /// Modified is the remaining time, Window.Count is the result enum, Window.Start is the
        /// result score, Created is the prize money, Accessed is the starting credit, Version is
        /// the channel ID and Offset is the tournament ID. The two IDs are needed later by
        /// PlayerListRequst and by the tournament checks in the notification handlers.
        /// </summary>
        public static void OnRcvGameInfoOnJoin(MemoryStream stream)
        {
            if (!IsActive)
            {
                return;
            }

            TimingInfo ack = new TimingInfo();
            ack.Serialize(stream);

            TNMTDataPool.Instance.RemainTime = ack.Modified;
            Instance.onSetRemainTime(ack.Modified);

            TNMTDataPool.Instance.Result = (EnTnResult)ack.Window.Count;
            TNMTDataPool.Instance.ResultScore = ack.Window.Start;

            TNMTDataPool.Instance.PrizeMoney = ack.Created;
            TNMTDataPool.Instance.StartCredit = ack.Accessed;
            TNMTDataPool.Instance.TournamentChannelID = ack.Version;
            TNMTDataPool.Instance.TournamentID = ack.Offset;

            // A player who joins after the tournament has already timed out sees the time-out
            // result at once; a NOCREDIT result is only stored here.
            if (IsTimeOut)
            {
                ShowTimeOutResultPopup();
            }
        }

        /// <summary>
        /// On reconnect, Maximum becomes the score and Minimum the remaining time. The player list
        /// is then requested with the channel and tournament IDs already stored from the join info.
        /// </summary>
        public static void OnRcvReconnectGameInfo(MemoryStream stream)
        {
            if (!IsActive)
            {
                return;
            }

            RangeLimit ack = new RangeLimit();
            ack.Serialize(stream);

            TNMTDataPool.Instance.SetScore(ack.Maximum);
            TNMTDataPool.Instance.RemainTime = ack.Minimum;
            Instance.onSetRemainTime(ack.Minimum);

            PlayerListRequst();
        }

        /// <summary>
        /// Asks the server for the player list of the stored tournament; the answer arrives in
        /// OnPlayersList.
        /// </summary>
        public static void PlayerListRequst()
        {
            if (!IsActive)
            {
                return;
            }

            PlayersList.Instance.Request(TNMTDataPool.Instance.TournamentChannelID, TNMTDataPool.Instance.TournamentID);
        }

        /// <summary>
        /// Stores the final result (Count) and result score (Start). For TIMEOVER the slot machine
        /// is reset and the time-out popup is shown right away. For NOCREDIT the result is only
        /// recorded, and ShowNoCreditResultPopup or ShowResultPopup displays it when called.
        /// </summary>
        public static void OnRcvTournamentResult(MemoryStream stream)
        {
            if (!IsActive)
            {
                return;
            }

            Interval ack = new Interval();
            ack.Serialize(stream);

            var result = (EnTnResult)ack.Count;

            TNMTDataPool.Instance.Result = result;
            TNMTDataPool.Instance.ResultScore = ack.Start;

            if (result == EnTnResult.NOCREDIT)
            {
            }
            else if (result == EnTnResult.TIMEOVER)
            {
                if (Machine != null)
                {
                    Machine.Reset();
                }

                
                ShowTimeOutResultPopup();
            }
        }

        /// <summary>
        /// Rebuilds the whole board from a full player list, ignoring lists for any other
        /// tournament ID. Sorting is by score (Stamp) descending and then by Rank ascending. For
        /// example, 800, 500 with Rank 1 and 500 with Rank 3 sort in exactly that order. The local
        /// user's record is then refreshed from the pool before the slots are filled.
        /// </summary>
        void OnPlayersList(object message)
        {
            Workflow ack = message as Workflow;
            if (ack == null)
            {
                return;
            }

            if (ack.Deadline != TNMTDataPool.Instance.TournamentID)
            {
                return;
            }

            var node = ack.Steps.First;
            while (node != null)
            {
                var next = node.Next;

                node = next;
            }

            ResetPlayerObjs();

            playerList = ack.Steps.OrderByDescending(player => player.Stamp).ThenBy(player => player.Rank).ToList();
            if (playerList == null || playerList.Count == 0)
            {
                return;
            }

            UpdateMyInfo();

            // Only as many players as there are slots are shown; the rest remain in playerList and
            // still take part in later sorting.
            if (playerObjs != null)
            {
                for (var i = 0; i < playerList.Count; i++)
                {
                    if (i >= playerObjs.Length)
                    {
                        break;
                    }

                    if (playerObjs[i] != null)
                    {
                        CommonTools.SetActive(playerObjs[i], true);
                        playerObjs[i].SetPlayerInfo(playerList[i], i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Incremental additions are ignored until a full list has arrived, and also when they
        /// belong to another tournament.
        /// </summary>
        void OnAddPlayerNtf(object message)
        {
            if (playerList == null || playerList.Count == 0)
            {
                return;
            }

            DelayedAction ack = message as DelayedAction;
            if (ack == null)
            {
                return;
            }

            if (ack.Delay != TNMTDataPool.Instance.TournamentID)
            {
                return;
            }

            AddPlayer(ack.Action);
        }

        /// <summary>
        /// Adds a record unless one with the same Priority, which is matched against user numbers
        /// elsewhere in this class, already exists. The clone is placed in the next slot after the
        /// current last entry, with no re-sort. The slot pop-in effect and sound play only when
        /// showEffect is true; UpdatePlayers passes false so that players added during a batch
        /// appear silently.
        /// </summary>
        void AddPlayer(TagRecord2 player, bool showEffect = true)
        {
            if (player == null)
            {
                return;
            }

            if (playerList != null)
            {
                var find = playerList.FindIndex(item => item.Priority == player.Priority);
                if (find >= 0)
                {
                    return;
                }
            }

            playerList.Add(player.Clone() as TagRecord2);
            if (playerObjs != null)
            {
                var index = playerList.Count - 1;
                if (index < playerObjs.Length)
                {
                    if (playerObjs[index] != null)
                    {
                        CommonTools.SetActive(playerObjs[index], true);
                        playerObjs[index].SetPlayerInfo(playerList[index], index + 1);

                        if (showEffect)
                        {
                            playerObjs[index].Show();
                            SoundSystem.Instance.PlaySound(addPlayerNtfSound);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a partial player update for the current tournament once a full list exists.
        /// Entries for the local user are removed first, because UpdateMyInfo keeps that record in
        /// step with TNMTDataPool. The next node is read before Remove so that the walk can
        /// continue.
        /// </summary>
        void OnUpdatePlayersNtf(object message)
        {
            if (playerList == null || playerList.Count == 0)
            {
                return;
            }

            Schedule3 ack = message as Schedule3;
            if (ack == null)
            {
                return;
            }

            if (ack.Period != TNMTDataPool.Instance.TournamentID)
            {
                return;
            }

            {
                var node = ack.Actions.First;
                while (node != null)
                {
                    var next = node.Next;

                    if (node.Value.Priority == GameDefine.MyUSN)
                    {
                        ack.Actions.Remove(node);
                    }

                    node = next;
                }
            }

            var co = StartCoroutine(UpdatePlayers(ack.Actions));
        }

        /// <summary>
        /// Merges changed records into playerList and animates the resulting rank changes. It works
        /// in three passes: first it adds unknown players, then it snapshots the user numbers in
        /// the current order, and then it replaces the changed records with clones and re-sorts.
        /// After the first pass every incoming Priority is present in playerList, so the FindIndex
        /// in the replace loop finds a match.
        /// </summary>
        IEnumerator UpdatePlayers(LinkedList<TagRecord2> lstPlayers)
        {
            if (!IsUpdatePlayers)
            {
                // Add
                if (lstPlayers != null && lstPlayers.Count > 0)
                {
                    var node = lstPlayers.First;
                    while (node != null)
                    {
                        var find = playerList.FindIndex(item => item.Priority == node.Value.Priority);
                        if (find < 0)
                        {
                            AddPlayer(node.Value, false);
                        }

                        node= node.Next;
                    }

                    // lstCompareRank[i] is the user number that held rank i + 1 before the
                    // re-sort, which lets each old position be paired with its new one below.
                    List<int> lstCompareRank = new List<int>();
                    for(int i= 0; i < playerList.Count; i++)
                    {
                        lstCompareRank.Add(playerList[i].Priority);
                    }

                    {
                        var innerNode = lstPlayers.First;
                        while (innerNode != null)
                        {
                            var find = playerList.FindIndex(item => item.Priority == innerNode.Value.Priority);

                            playerList[find] = innerNode.Value.Clone() as TagRecord2;

                            innerNode = innerNode.Next;
                        }
                        playerList = playerList.OrderByDescending(player => player.Stamp).ThenBy(player => player.Rank).ToList();
                    }

                    if (playerObjs != null)
                    {
                        // While this flag is set, later calls skip all of their work. It is set
                        // only when slots exist.
                        IsUpdatePlayers = true;
                        for (var i = 0; i < playerList.Count; ++i)
                        {
                            if (i >= playerObjs.Length)
                            {
                                break;
                            }

                            if (playerObjs[i] != null)
                            {
                                // Each slot is refreshed with the new data of the user it
                                // currently shows, matched by the slot's USN instead of by list
                                // position.
                                var vRealPlayer = playerList.Find(item => item.Priority == playerObjs[i].USN);
                                if (vRealPlayer != null)
                                {
                                    playerObjs[i].UpdatePlayerInfo(vRealPlayer);
                                }
                            }
                            
                            // For example, with old order A, B, C and new order B, A, C: at i = 0,
                            // A moves from rank 1 to 2; at i = 1, B moves from 2 to 1; at i = 2, C
                            // stays at 3.
                            var oldRank = i + 1;
                            var currentRank = playerList.FindIndex(item => item.Priority == lstCompareRank[i]) + 1;
                            // The rank animations start in parallel, but the coroutine waits on
                            // the last one. Because every UpdateRank lasts about rankMoveTime,
                            // IsUpdatePlayers stays set until the moves finish.
                            if (i == playerList.Count - 1)
                            {

                                yield return StartCoroutine(UpdateRank(oldRank, currentRank));
                            }
                            else
                            {
                                var co = StartCoroutine(UpdateRank(oldRank, currentRank));
                            }
                        }

                        IsUpdatePlayers = false;
                    }
                }
                else
                {
                    yield return null;
                }
            }

            yield return null;
        }

        /// <summary>
        /// Returns the first slot whose rank field equals rank, or null if none does. Slots are
        /// searched by rank, not by array index, because ranks change as slots move.
        /// </summary>
        TNMTPlayer FindRankPlayer(int rank)
        {
            for (int i = 0; i < playerObjs.Length; i++)
            {
                if (playerObjs[i].rank == rank)
                {
                   return playerObjs[i];
                }
                    
            }

            return null;
        }

        /// <summary>
        /// Animates one slot from oldRank to currentRank; ranks 1 to 5 form the left column and 6
        /// and above the right. The mover is reparented to the column of its new rank and renamed.
        /// One of five moves is then chosen: 7→3 uses RankUpRightToLeft, 4→2 RankUp, 2→8
        /// RankDownLeftToRight, 2→4 RankDownLeft and 7→9 RankDownRight. Ranks are updated midway,
        /// after updateRankTime, and MoveEnd runs once the rest of rankMoveTime has passed.
        /// </summary>
        IEnumerator UpdateRank(int oldRank, int currentRank)
        {
            if (oldRank != currentRank)
            {
                var moveRankPlayer = FindRankPlayer(oldRank);
                var toRankPlayer = FindRankPlayer(currentRank);
                if (moveRankPlayer != null && toRankPlayer != null)
                {
                    moveRankPlayer.transform.parent = (currentRank <= 5) ? leftPlayersRoot : rightPlayersRoot;
                    moveRankPlayer.name = "TNMTPlayer" + currentRank.ToString();
                    moveRankPlayer.MoveStart();

                    {
                        if (oldRank > currentRank)
                        {
                            if ( (oldRank >= 6 ) && (currentRank <= 5))
                            {
                                var move = StartCoroutine(RankUpRightToLeft(moveRankPlayer, toRankPlayer));
                            }
                            else
                            {
                                var move = StartCoroutine(RankUp(moveRankPlayer, toRankPlayer));
                            }
                        }
                        else if (oldRank < currentRank)
                        {
                            if ( (oldRank <= 5) && (currentRank >= 6))
                            {
                                var move = StartCoroutine(RankDownLeftToRight(moveRankPlayer, toRankPlayer));
                            }
                            else if(oldRank <= 5)
                            {
                                var move = StartCoroutine(RankDownLeft(moveRankPlayer, toRankPlayer));
                            }
                            else if (oldRank >= 6)
                            {
                                var move = StartCoroutine(RankDownRight(moveRankPlayer, toRankPlayer));
                            }
                        }
                        
                        yield return new WaitForSeconds(updateRankTime);

                        moveRankPlayer.UpdateRank(oldRank, currentRank);
                    }

                    yield return new WaitForSeconds(rankMoveTime - updateRankTime);
                    moveRankPlayer.MoveEnd();
                }

            }
            else
            {
                // An unchanged rank still waits the full rankMoveTime, so that UpdatePlayers
                // waiting on the last slot takes the same time in every case.
                yield return new WaitForSeconds(rankMoveTime);
            }
        }

        /// <summary>
        /// Tweens the slot in world space to the position of the slot currently holding the target
        /// rank. After the wait it sets that exact position, so the tween's end point does not
        /// leave it slightly off.
        /// </summary>
        IEnumerator RankUp(TNMTPlayer moveRankPlayer, TNMTPlayer toRankPlayer)
        {
            var moveRankGameObject = moveRankPlayer.gameObject;
            var toRankGameObject = toRankPlayer.gameObject;
            if (moveRankGameObject == null || toRankGameObject == null)
            {
                yield break;
            }

            var toRankPos = toRankGameObject.transform.position;

            iTween.MoveTo(moveRankGameObject, iTween.Hash("isLocal", false,
                                                            "position", toRankPos,
                                                            "time", rankMoveTime,
                                                            "easeType", rankUpEasyType));



            yield return new WaitForSeconds(rankMoveTime);

            moveRankGameObject.transform.position = toRankPos;
        }

        /// <summary>
        /// Moves from the right column into the left in two halves. The slot tweens toward the
        /// rightRankMove anchor for half of rankMoveTime, then jumps to the leftRankMove anchor and
        /// tweens into the target slot's position. Either anchor being unassigned cancels the move.
        /// </summary>
        IEnumerator RankUpRightToLeft(TNMTPlayer moveRankPlayer, TNMTPlayer toRankPlayer)
        {
            var moveRankGameObject = moveRankPlayer.gameObject;
            var toRankGameObject = toRankPlayer.gameObject;
            if (moveRankGameObject == null || toRankGameObject == null)
            {
                yield break;
            }

            if (rightRankMove == null
                || leftRankMove == null)
            {
                yield break;
            }

            var originalPos = toRankGameObject.transform.position;
            var rankMovePos = rightRankMove.transform.position;
            var beLongPos = leftRankMove.transform.position;

            iTween.MoveTo(moveRankGameObject, iTween.Hash("isLocal", false,
                                                            "position", rankMovePos,
                                                            "time", rankMoveTime / (float)2,
                                                            "easeType", rankUpStartEasyType));



            yield return new WaitForSeconds(rankMoveTime / (float)2);

            moveRankGameObject.transform.position = beLongPos;

            iTween.MoveTo(moveRankGameObject, iTween.Hash("isLocal", false,
                                                            "position", originalPos,
                                                            "time", 0.5f,
                                                            "easeType", rankUpEndEasyType));

            yield return new WaitForSeconds(rankMoveTime / (float)2);

            moveRankGameObject.transform.position = originalPos;
        }

        /// <summary>
        /// A rank-down within the left column. The vertical tween to the target position runs
        /// alongside MoveDown with a positive rankDownOffstX over the same rankMoveTime.
        /// </summary>
        IEnumerator RankDownLeft(TNMTPlayer moveRankPlayer, TNMTPlayer toRankPlayer)
        {
            var moveRankGameObject = moveRankPlayer.gameObject;
            var toRankGameObject = toRankPlayer.gameObject;
            if (moveRankGameObject == null || toRankGameObject == null)
            {
                yield break;
            }

            var toRankPos = toRankGameObject.transform.position;

            iTween.MoveTo(moveRankGameObject, iTween.Hash("isLocal", false,
                                                            "position", toRankPos,
                                                            "time", rankMoveTime,
                                                            "easeType", rankDownEasyType));

            moveRankPlayer.MoveDown(rankMoveTime, rankDownOffstX, false, rankDownXStartEasyType, rankDownXEndEasyType);

            yield return new WaitForSeconds(rankMoveTime);

            moveRankGameObject.transform.position = toRankPos;
        }

        /// <summary>
        /// Same as RankDownLeft, but inside the right column, so MoveDown receives the negated
        /// offset.
        /// </summary>
        IEnumerator RankDownRight(TNMTPlayer moveRankPlayer, TNMTPlayer toRankPlayer)
        {
            var moveRankGameObject = moveRankPlayer.gameObject;
            var toRankGameObject = toRankPlayer.gameObject;
            if (moveRankGameObject == null || toRankGameObject == null)
            {
                yield break;
            }

            var toRankPos = toRankGameObject.transform.position;

            iTween.MoveTo(moveRankGameObject, iTween.Hash("isLocal", false,
                                                            "position", toRankPos,
                                                            "time", rankMoveTime,
                                                            "easeType", rankDownEasyType));

            moveRankPlayer.MoveDown(rankMoveTime, -rankDownOffstX, false, rankDownXStartEasyType, rankDownXEndEasyType);

            yield return new WaitForSeconds(rankMoveTime);

            moveRankGameObject.transform.position = toRankPos;
        }

        /// <summary>
        /// Mirror of RankUpRightToLeft for a drop from the left column into the right. The slot
        /// tweens toward leftRankMove for half the time, jumps to rightRankMove and tweens into
        /// place. MoveDown is called with its flag set to true for this case.
        /// </summary>
        IEnumerator RankDownLeftToRight(TNMTPlayer moveRankPlayer, TNMTPlayer toRankPlayer)
        {
            var moveRankGameObject = moveRankPlayer.gameObject;
            var toRankGameObject = toRankPlayer.gameObject;
            if (moveRankGameObject == null || toRankGameObject == null)
            {
                yield break;
            }

            var originalPos = toRankGameObject.transform.position;
            var rankMovePos = rightRankMove.transform.position;
            var beLongPos = leftRankMove.transform.position;
            float halfStartTime = rankMoveTime / (float)2;

            iTween.MoveTo(moveRankGameObject, iTween.Hash("isLocal", false,
                                                            "position", beLongPos,
                                                            "time", halfStartTime,
                                                            "easeType", rankDownStartEasyType));

            moveRankPlayer.MoveDown(rankMoveTime, rankDownOffstX, true, rankDownXStartEasyType, rankDownXEndEasyType);
            yield return new WaitForSeconds(halfStartTime);
            
            moveRankGameObject.transform.position = rankMovePos;

            iTween.MoveTo(moveRankGameObject, iTween.Hash("isLocal", false,
                                                            "position", originalPos,
                                                            "time", halfStartTime,
                                                            "easeType", rankDownEndEasyType));

            yield return new WaitForSeconds(halfStartTime);

            moveRankGameObject.transform.position = originalPos;
        }

        /// <summary>
        /// Formats a record for logging. Indices entries are cast to TournamentEvent and joined
        /// with '|'. Priority is labelled USN, Stamp Score, and Rank JoinSeq.
        /// </summary>
        string ToString(TagRecord2 player)
        {
            if (player == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            var node = player.Indices.First;
            while (node != null)
            {
                var next = node.Next;

                sb.Append(((TournamentEvent)node.Value).ToString());
                sb.Append("|");

                node = next;
            }
            return string.Format("USN({0}), Score({1}), State({2}), GameEvent({3}), GameState({4}), JoinSeq({5})",
                player.Priority, player.Stamp, ((EnPStatus)player.Lives).ToString(), sb.ToString(), ((GameCue)player.Bits).ToString(),
                player.Rank);
        }

        /// <summary>
        /// Any local score change re-sorts and animates the board immediately through UpdateMyInfo.
        /// </summary>
        void OnChangeScore(long score)
        {
            UpdateMyInfo(true);
        }

        /// <summary>
        /// A new profile image refreshes the local user's record immediately so that its slot shows
        /// the new image.
        /// </summary>
        void OnChangeProfileImage(string profileImage)
        {
            UpdateMyInfo(true);
        }

        /// <summary>
        /// Overwrites the local user's record in place: the pool score, Bits cleared to 0, the
        /// current profile image and an empty Indices list. With updateImmediate, a clone is also
        /// sent through UpdatePlayers so that the board re-sorts and animates. Without it, as
        /// called from OnPlayersList, only the list entry is patched before the slots are filled.
        /// </summary>
        void UpdateMyInfo(bool updateImmediate = false)
        {
            if (playerList != null)
            {
                var find = playerList.Find(item => item.Priority == GameDefine.MyUSN);
                if (find != null)
                {
                    find.Stamp = TNMTDataPool.Instance.Score;
                    find.Bits = 0;
                    find.Caption = MyInfo.Instance.ProfileImage;
                    find.Indices.Clear();
                    if (updateImmediate)
                    {
                        LinkedList<TagRecord2> lstPlayers = new LinkedList<TagRecord2>();
                        lstPlayers.AddLast(find.Clone() as TagRecord2);

                        var co = StartCoroutine(UpdatePlayers(lstPlayers));
                    }
                }
            }
        }
    }
}
