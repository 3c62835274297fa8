using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Models;

public class BJM_Player : GamePlayer
{
    /// <summary>
    /// Each value is an index into both the places and ui arrays, so slot 1 is always the player's
    /// own centre seat and 0 and 2 are the neighbouring seats it also holds.
    /// </summary>
    public enum LorR : int
    {
        Left = 0,
        Main = 1,
        Right = 2
    }

    [SerializeField]
    private BJM_PlayerUI[] ui = new BJM_PlayerUI[3];

    /// <summary>
    /// Filled only by OccupyPlace and emptied by VacatePlace, and kept in step with ui at the same
    /// index.
    /// </summary>
    private BJM_Place[] places = new BJM_Place[3];

    private BJM_BetControl betControl = new BJM_BetControl();

    public BJM_BetControl BetControl { get { return betControl; } }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The table-stuff methods below go through this, so they only ever act on the centre slot's
    /// UI.
    /// </summary>
    protected override GamePlayerUI GetUI()
    {
        return ui[1];
    }

    /// <summary>
    /// base.SetUI runs even for a null or non-blackjack UI; only a BJM_PlayerUI is stored, and
    /// always in the Main slot.
    /// </summary>
    public override void SetUI(GamePlayerUI ui, int uiPosition)
    {
        base.SetUI(ui, uiPosition);

        if(null == ui)
            return;

        if(!(ui is BJM_PlayerUI))
            return;

        //BlackjackMission 모드에서는 유저의 UI를 중앙에만 표시한다.
        this.ui[(int)LorR.Main] = ui as BJM_PlayerUI;

        Invalidate();
    }

    public override void ResetNewGame()
    {
        base.ResetNewGame();

        for(int i=0; i<3; ++i)
        {
            BJM_PlayerUI curUI = ui[i];
            if(null != curUI)
                curUI.ResetNewGame();
        }
    }

    public override void Clear()
    {
        base.Clear();

        //자리채우기 UI clear
        for(int i=0; i<3; ++i)
        {
            BJM_PlayerUI curUI = ui[i];
            if(null != curUI)
                curUI.HideChoiceTimer();
        }
    }

    /// <summary>
    /// Held places are released before base.StandUp, and bet state is cleared only for the local
    /// player.
    /// </summary>
    public override void StandUp()
    {
        for(int i=0; i<3; ++i)
        {
            BJM_Place curPlace = places[i];
            if(null != curPlace)
                VacatePlace(curPlace);
        }

        if(IsMe())
            BetControl.Clear();

        base.StandUp();
    }

    /// <summary>
    /// Standing up is allowed or refused solely by the centre place.
    /// </summary>
    public override bool IsEnableStandUp()
    {
        return GetMainPlace().IsEnableStandUp();
    }

    public BJM_Place GetMainPlace()
    {
        return places[(int)LorR.Main];
    }

    public BJM_Place GetPlace(int lorr)
    {
        return places[lorr];
    }

    /// <summary>
    /// Turns an absolute seat index into a slot relative to this player's own seat. With
    /// constSeatIDX 3, index 2 gives 0 (Left), 3 gives 1 (Main) and 4 gives 2 (Right); index 6
    /// gives val 3, which is out of range and falls back to Left.
    /// </summary>
    public int GetLorR(int placeIndex)
    {
        int val = placeIndex - constSeatIDX;
        if(val < -1 || val > 1)
            return (int)LorR.Left;

        return val + 1;
    }

    /// <summary>
    /// Does nothing if the place already has an occupant, the UI is null, or the slot is already
    /// filled. Otherwise it links place and player both ways, then initialises, shows and attaches
    /// the UI before choosing its mode.
    /// </summary>
    public void OccupyPlace(BJM_Place place, int lorr, BJM_PlayerUI playerUI, bool showOccupyEffect = false)
    {
        if(place.Occupant != null || playerUI == null)
            return;

        if(places[lorr] != null)
            return;

        places[lorr] = place;
        places[lorr].Occupant = this;

        ui[lorr] = playerUI;
        if(ui[lorr] != null)
            ui[lorr].InitializeUIStatus();
        CommonTools.SetActive(ui[lorr], true);
        AttachUI(playerUI);

        // Only the centre slot gets the Main layout; side slots use Multi.
        if(lorr == (int)LorR.Main)
            playerUI.ChangeMode(BJM_PlayerUI.UIMode.Main, IsMe());
        else
            playerUI.ChangeMode(BJM_PlayerUI.UIMode.Multi, IsMe());

        if(showOccupyEffect)
        {
            Coroutine coroutine = JOB.Manager.Instance.StartJob(playerUI.ShowSitDownEffect());
        }

        Invalidate();

        if(playerUI != null)            
            playerUI.OnUpdatePlayerInfo(CurrentPlayerInfo);

        // Betting is (re)started for the centre seat's index whichever slot was just filled, and
        // only once a centre place exists.
        if(GetMainPlace() == null)
            return;

        //메인유저 자리 배팅 설정
        bool ret = betControl.Start(GetUSN(), GetMainPlace().constSeatIDX);               
    }

    public void OccupyPlaceMain(BJM_Place place, BJM_PlayerUI playerUI, bool showOccupyEffect = false)
    {
        OccupyPlace(place, (int)LorR.Main, playerUI, showOccupyEffect);
    }

    /// <summary>
    /// Checks all three slots, so every slot holding this place is released. Its UI is detached and
    /// reset to Main and not-local mode before it is hidden and dropped.
    /// </summary>
    public void VacatePlace(BJM_Place place)
    {
        for(int i=0; i<3; ++i)
        {
            if(places[i] != place)
                continue;

            places[i].Occupant = null;
            places[i].Vacate();
            places[i] = null;

            if(ui[i] != null)
            {
                DeatchUI(ui[i]);
                ui[i].ChangeMode(BJM_PlayerUI.UIMode.Main, false);
                ui[i].ResetNewGame();
            }                

            CommonTools.SetActive(ui[i], false);

            ui[i] = null;
        }
    }

    /// <summary>
    /// Passed to the bet control as a callback. It changes no local state: when a held place has
    /// this seat index, it asks BJM_Main to vacate that seat for this player's USN.
    /// </summary>
    private void VacatePlace(int placeIndex)
    {
        for(int i=0; i<3; ++i)
        {
            if(places[i] == null)
                continue;

            if(places[i].constSeatIDX == placeIndex)
            {
                BJM_Main d_mode = GameModule.GameMain as BJM_Main;
                if(d_mode != null)
                    d_mode.VacatePlace(GetUSN(), placeIndex);
                break;
            }
        }
    }

    public void SetFirstInvitee(int placeIndex, int inviteeUSN)
    {
        int lorr = GetLorR(placeIndex);
        if(ui[lorr] != null)
            ui[lorr].SetFirstInvitee(inviteeUSN);
    }

    /// <summary>
    /// The wait runs for the full ShowChoiceTime even when there is no UI for that seat.
    /// </summary>
    public IEnumerator ShowChoice(BlackjackChoice choice, int placeIndex)
    {
        int lorr = GetLorR(placeIndex);

        if(ui[lorr] != null)
            ui[lorr].ShowChoice(choice);

        yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.ShowChoiceTime);
    }

    /// <summary>
    /// With no known elapsed time, the full time is used as the remaining time.
    /// </summary>
    public void ShowChoiceTimer(float time, int placeIndex)
    {
        ShowChoiceTimer(time, placeIndex, time);
    }

    //지난 턴 중에 들어왔을 경우 남은 시간을 알아두자
    public void ShowChoiceTimer(float time, int placeIndex, float remainTime)
    {
        int lorr = GetLorR(placeIndex);
        if(ui[lorr] != null)
            ui[lorr].ShowChoiceTimer(time, remainTime, IsMe());
    }

    public void HideChoiceTimer(int placeIndex)
    {
        int lorr = GetLorR(placeIndex);
        if(ui[lorr] != null)
            ui[lorr].HideChoiceTimer();
    }

    public void SetTurn(bool turn, int placeIndex)
    {
        int lorr = GetLorR(placeIndex);
        if(ui[lorr] != null)
            ui[lorr].SetTurn(turn);
    }

    public void ShowGetMoney(long money, int placeIndex)
    {
        int lorr = GetLorR(placeIndex);
        if(ui[lorr] != null)
        {
            Coroutine coroutine = JOB.Manager.Instance.StartJob(ui[lorr].ShowGetMoney(money));
        }
    }

    public void ShowAdvice(BlackjackChoice choice)
    {
        // The localisation key is "BlackjackMission." plus the enum name, for example
        // "BlackjackMission.Hit" if the choice is Hit, and the advice is shown as a chat message.
        OnRcvChatting(SettingSystem.Instance.Localize("BlackjackMission."+choice.ToString()));
        AudioSource sound = SoundSystem.Instance.PlaySound(BJM_Sound.Advice, 0f, false, false, 1f);
    }

    public void HideTableStuffs()
    {
        BJM_PlayerUI ui = GetUI() as BJM_PlayerUI;
        if(ui != null)
            ui.HideTableStuffs();
    }

    public void ShowTableStuffChoice(List<Snapshot> stuffs)
    {
        BJM_PlayerUI ui = GetUI() as BJM_PlayerUI;
        if(ui != null)
            ui.ShowTableStuffChoice(stuffs);
    }

    public void ThrowTableStuff(TableStuff tableStuff, Vector3 receivePos)
    {
        BJM_PlayerUI ui = GetUI() as BJM_PlayerUI;
        if(ui != null)
        {
            Coroutine coroutine = JOB.Manager.Instance.StartJob(ui.ThrowTableStuff(tableStuff, receivePos));
        }
    }

    /// <summary>
    /// Returns Vector3.zero when no centre UI is a BJM_PlayerUI.
    /// </summary>
    public Vector3 GetTableStuffReceivePos()
    {
        BJM_PlayerUI ui = GetUI() as BJM_PlayerUI;
        if(ui != null)
            return ui.GetTableStuffReceivePos();
        return Vector3.zero;
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if(!IsValid())
            return;
    }

    /// <summary>
    /// Connects the bet control to this player: table limits from game data, Money through a getter
    /// and a setter, two callbacks that copy bets between pbets and the places, and the private
    /// VacatePlace.
    /// </summary>
    public void InitBetControl(Action<ActiveState> NotifyBetChip, Action<FullState> NotifyBetButton, Action<FullState> NotifyAdjust)
    {
        betControl.Init(
            GameDataMan.Instance.Rule_TableMin, 
            GameDataMan.Instance.Rule_MaxBetMoney, 
            () => { return Money; }, 
            (money) => { Money = money; },             
            (pbets) =>
            {
                // Collects each held place's first-hand bet into pbets, keyed by its absolute seat
                // index; empty slots and places without a first hand are skipped.
                for(int i=0; i<places.Length; ++i)
                {
                    if(places[i] == null)
                        continue;

                    if(places[i].hands[0] != null)
                        pbets.Set(places[i].constSeatIDX, places[i].hands[0].betAmount);
                }
            },
            (pbets) =>
            {
                // The reverse of the collect step: writes pbets back into each held place's first
                // hand by seat index.
                for(int i=0; i<places.Length; ++i)
                {
                    if(places[i] == null)
                        continue;

                    if(places[i].hands[0] != null)
                        places[i].hands[0].betAmount = pbets[places[i].constSeatIDX];
                }
            },
            VacatePlace,
            NotifyBetChip,
            NotifyBetButton,
            NotifyAdjust);
    }

    /// <summary>
    /// Restarts betting for the centre seat when the betting phase begins, in the same way as the
    /// end of OccupyPlace.
    /// </summary>
    public void OnEnterBettingMain()
    {
        if(GetMainPlace() == null)
            return;

        //유저마다 자리가 맨 아래에 붙어있는 버튼이 메인이다.
        bool ret = betControl.Start(GetUSN(), GetMainPlace().constSeatIDX);
    }
};
