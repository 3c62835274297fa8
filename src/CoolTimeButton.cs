/*
 * Drives the lobby's bonus-wheel button from the ClientInfo cool time, the MyInfo daily count and
 * the ContentsInfo limits. OnCoolTime picks one of three states. In the first, a free cool-time
 * spin is ready. In the second, the daily maximum is used up and a countdown runs to the next UTC
 * midnight. In the third, a countdown runs until the next cool time ends. A click opens the spin
 * game in the matching mode and stops the lobby music. When that game ends, the reward chips are
 * applied, a coin animation plays and the music resumes. SetActiveObj swaps the on and off visuals
 * and opens a tracking group event, which OnDisable closes.
 */
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using System;
using System.Collections;
using UnityEngine;

public class CoolTimeButton : MonoBehaviour
{
    [SerializeField]
    private CountDown countDown;
    [SerializeField]
    private GameObject on;
    [SerializeField]
    private GameObject off;
    [SerializeField]
    private GameObject goldCoins;
    [SerializeField]
    private AudioClip chipSound;
    [SerializeField]
    private float soundDelayTime;
    [SerializeField]
    private DailyBonus coolTimeSpinGame;
    [SerializeField]
    private LobbyUI lobbyUI;

    /// <summary>
    /// Handle of the chip sound started in CoolTimeAni, so OnClickCloseLeftBar can stop it early.
    /// </summary>
    private AudioSource chipPlayer;
    /// <summary>
    /// Snapshot of MyInfo.CoolTimeCount, taken when the button is clicked and used afterwards for
    /// the invite-friends check.
    /// </summary>
    private int coolTimeCount;
    /// <summary>
    /// Decides which spin-game mode the next click opens. OnCoolTime rewrites it on every refresh.
    /// </summary>
    private string spinGameType = SpinGameType.MEGASPIN;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        // Subscribes while enabled. Start and onEndCoolTimeGame also call the handler directly to
        // apply the current value.
        ZalbeZa<ClientInfo>.Instance.OnCoolTime += new Action<DateTime>(this.OnCoolTime);
        if (!((UnityEngine.Object)this.coolTimeSpinGame != (UnityEngine.Object)null))
            return;
        this.coolTimeSpinGame.onEndCoolTimeGame += new Action(this.onEndCoolTimeGame);
    }

    private void OnDisable()
    {
        // Each unsubscribe is guarded because the singleton or the spin game may already be gone
        // during teardown.
        if (ZalbeZa<ClientInfo>.IsActive)
            ZalbeZa<ClientInfo>.Instance.OnCoolTime -= new Action<DateTime>(this.OnCoolTime);
        if ((UnityEngine.Object)this.coolTimeSpinGame != (UnityEngine.Object)null)
            this.coolTimeSpinGame.onEndCoolTimeGame -= new Action(this.onEndCoolTimeGame);
        if (!ZalbeZaMono<UserTracking>.IsActive)
            return;
        ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("WHEEL 아이콘: 다음 무료 보너스 시간 카운트 상태_노출됨", false);
    }

    private void OnDestroy()
    {
    }

    private void Start()
    {
        this.OnCoolTime(ZalbeZa<ClientInfo>.Instance.CoolTime);
    }

    private void Update()
    {
    }

    private void OnCoolTime(DateTime coolTime)
    {
        // Ready state: more than CooltimeBonusTime minutes have passed since coolTime and today's
        // count is below the daily maximum. TargetTime 0 deactivates the countdown object.
        if (System.DateTime.UtcNow.Subtract(coolTime).TotalMinutes > (double)ZalbeZa<ContentsInfo>.Instance.CooltimeBonusTime && ZalbeZa<MyInfo>.Instance.CoolTimeCount < ZalbeZa<ContentsInfo>.Instance.CooltimeDailyMaxCount)
        {
            this.spinGameType = SpinGameType.COOLTIME;
            this.countDown.TargetTime = 0.0f;
            this.SetActiveObj(true);
        }
        else
        {
            // Daily limit reached. Example: at 22:30 UTC the countdown is set to 5400 seconds,
            // until the next UTC midnight.
            if (ZalbeZa<MyInfo>.Instance.CoolTimeCount >= ZalbeZa<ContentsInfo>.Instance.CooltimeDailyMaxCount)
            {
                this.spinGameType = SpinGameType.MEGASPIN;
                DateTime dateTime = System.DateTime.UtcNow.Date.AddDays(1);
                this.countDown.TargetTime = (float)dateTime.Subtract(System.DateTime.UtcNow).TotalSeconds;
                this.SetActiveObj(false);
            }
            else
            {
                this.spinGameType = SpinGameType.MEGASPIN;
                // Still cooling down. Example: coolTime 10:00, CooltimeBonusTime 60 and now 10:20
                // give a countdown of 2400 seconds.
                this.countDown.TargetTime = (float)coolTime.AddMinutes((double)ZalbeZa<ContentsInfo>.Instance.CooltimeBonusTime).Subtract(System.DateTime.UtcNow).TotalSeconds;
                this.SetActiveObj(false);
            }
        }
    }

    private void onEndCoolTimeGame()
    {
        // Chips are only applied when both the reward and the post-bonus total are positive.
        if (ZalbeZa<MyInfo>.Instance.CoolTimeBonusRewardChips > 0L)
        {
            if (ZalbeZa<MyInfo>.Instance.CoolTimeBonusAfterChips > 0L)
            {
                ZalbeZa<MyInfo>.Instance.PokerMoney = ZalbeZa<MyInfo>.Instance.CoolTimeBonusAfterChips;
                // Zeroing the stored total means a repeated end event cannot apply the same chips
                // twice.
                ZalbeZa<MyInfo>.Instance.CoolTimeBonusAfterChips = 0L;
                // Unity cannot start a coroutine on an inactive GameObject, so the coin animation
                // only runs while the button is visible in the hierarchy.
                if (this.gameObject.activeInHierarchy)
                    this.StartCoroutine("CoolTimeAni");
                if ((UnityEngine.Object)this.lobbyUI != (UnityEngine.Object)null)
                    this.lobbyUI.SpinGameChipAniPlay();
            }
        }
        // Refreshes the state after the game and restarts the music that OnClickCoolTimeBonus
        // stopped.
        this.OnCoolTime(ZalbeZa<ClientInfo>.Instance.CoolTime);
        if (!((UnityEngine.Object)this.lobbyUI != (UnityEngine.Object)null))
            return;
        this.lobbyUI.PlayBGM();
    }

    private void OnClickCoolTimeBonus()
    {
        // Records the count before the spin, so CoolTimeAni can test count + 1 afterwards.
        this.coolTimeCount = ZalbeZa<MyInfo>.Instance.CoolTimeCount;
        if (this.spinGameType == SpinGameType.COOLTIME)
        {
            this.coolTimeSpinGame.SetSpinGameType(SpinGameType.COOLTIME);
            this.coolTimeSpinGame.gameObject.SetActive(true);
        }
        else if (this.spinGameType == SpinGameType.MEGASPIN)
        {
            // Mega-spin mode first requests its ready info, then opens the same spin-game object
            // switched to MEGASPIN.
            NmZalderenMonoSingleton<SequenceContents>.Instance.GetMegaSpinReadyReqInfo();
            this.coolTimeSpinGame.SetSpinGameType(SpinGameType.MEGASPIN);
            this.coolTimeSpinGame.gameObject.SetActive(true);
            ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("WHEEL 아이콘: 다음 무료 보너스 시간 카운트 상태_노출됨", "WHEEL 아이콘: 다음 무료 보너스 시간 카운트 상태_클릭함");
        }
        if (!((UnityEngine.Object)this.lobbyUI != (UnityEngine.Object)null))
            return;
        this.lobbyUI.StopBGM();
    }

    private IEnumerator CoolTimeAni()
    {
        CoolTimeButton coolTimeButton = this;
        coolTimeButton.goldCoins.SetActive(true);
        coolTimeButton.chipPlayer = SoundSystem.Instance.PlaySound(coolTimeButton.chipSound, coolTimeButton.soundDelayTime, false, false, 1f);
        // Polls once per frame until the coin Animation has finished playing.
        while (coolTimeButton.goldCoins.GetComponent<Animation>().isPlaying)
            yield return (object)null;
        coolTimeButton.goldCoins.SetActive(false);
        // Once this spin reaches the daily maximum, the local count is set to the maximum, so the
        // next OnCoolTime picks the countdown to midnight.
        if (ZalbeZa<MyInfo>.Instance.CoolTimeCount + 1 >= ZalbeZa<ContentsInfo>.Instance.CooltimeDailyMaxCount)
            ZalbeZa<MyInfo>.Instance.CoolTimeCount = ZalbeZa<ContentsInfo>.Instance.CooltimeDailyMaxCount;
        if (ZalbeZa<MyInfo>.Instance.PokerMoney >= ZalbeZa<ContentsInfo>.Instance.LimitMoney)
            PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Lobby.ErrorMsg.MoneyExceed"), (object)CommonTools.MoneyFormat(ZalbeZa<ContentsInfo>.Instance.LimitMoney, MoneyType.Normal, true, false)), 5f, (Action)null);
        coolTimeButton.OnCoolTime(ZalbeZa<DataPool.ClientInfo>.Instance.CoolTime);
        // Shows the invite-friends popup on every fifth spin. For example, a snapshot of 4 gives 5
        // and shows it, while a snapshot of 5 gives 6 and does not.
        if ((coolTimeButton.coolTimeCount + 1) % 5 == 0 && coolTimeButton.coolTimeCount + 1 != 0)
            PopupTools.CreateInviteFriendsPopup(PopupTools.GetNextLayer(coolTimeButton.transform.localPosition));
    }

    private void OnFinishCoolDown()
    {
        // The forced SetActiveObj(true) afterwards overrides whichever visuals OnCoolTime chose.
        this.OnCoolTime(ZalbeZa<ClientInfo>.Instance.CoolTime);
        this.SetActiveObj(true);
    }

    private void SetActiveObj(bool on)
    {
        this.on.SetActive(on);
        this.off.SetActive(!on);
        // Only the off state begins the tracking group event, which OnDisable ends.
        if (on)
            return;
        ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("WHEEL 아이콘: 다음 무료 보너스 시간 카운트 상태_노출됨");
    }

    private void OnClickCloseLeftBar()
    {
        // Does nothing unless the coin animation is still playing. Otherwise it cuts the effect
        // short and restores the button state.
        if (!this.goldCoins.GetComponent<Animation>().isPlaying)
            return;
        if ((UnityEngine.Object)this.chipPlayer != (UnityEngine.Object)null)
            SoundSystem.Instance.StopSound(this.chipPlayer, false);
        this.goldCoins.SetActive(false);
        this.SetActiveObj(false);
        this.OnCoolTime(ZalbeZa<DataPool.ClientInfo>.Instance.CoolTime);
    }
}
