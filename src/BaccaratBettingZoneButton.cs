/// <summary>
/// Drives the visuals of one baccarat betting zone: click and indicate animations, rebet and double
/// icons, multiplier labels, min and max bet-error popups, hover and edge light, and a
/// swipe-to-cancel gesture. Awake registers handlers on the shared BaccaratCallback hub. Entering
/// or leaving either betting state hides the error popups at once, bet-round messages refresh the
/// multiplier labels, bet errors raise popups for this zone, and result notices turn a visible
/// double icon back into the rebet icon. Which icon or label shows depends on
/// GameModule.GameMain.CurrentGameState and on the double-mode and chance-game flags in
/// BaccaratDataPool. Press time, release time and the drag panel's offset together decide whether a
/// release counts as a swipe.
/// </summary>
public class BaccaratBettingZoneButton : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Values run 0 to 4 in the order listed; ShowMultiply treats Player and Banker differently
    /// from the other three.
    /// </summary>
    public enum BettingZoneType : int {
        PlayerPair,
        Player,
        Tie,
        Banker,
        BankerPair,
    }
    private const string LP = "BaccaratBettingZoneButton ] ";
    [UnityEngine.SerializeField] private BaccaratBettingZone bettingZone;
    [UnityEngine.SerializeField] private string strClickEffectAni = "Floor_Click";
    [UnityEngine.SerializeField] private UnityEngine.GameObject goClickEffectRoot;
    [UnityEngine.SerializeField] private UnityEngine.GameObject goRebetIcon;
    [UnityEngine.SerializeField] private UnityEngine.GameObject goDoubleIcon;
    [UnityEngine.SerializeField] private UnityEngine.GameObject indication;
    [UnityEngine.SerializeField] private UnityEngine.GameObject betErrorMin;
    [UnityEngine.SerializeField] private UnityEngine.GameObject betErrorMax;
    /// <summary>
    /// Used as a string.Format pattern whose argument 0 is the formatted money amount.
    /// </summary>
    [UnityEngine.SerializeField] private string strBetErrorMin = string.Empty;
    [UnityEngine.SerializeField] private string strBetErrorMax = string.Empty;
    [UnityEngine.SerializeField] private UILabel betErrorMinLabel;
    [UnityEngine.SerializeField] private UILabel betErrorMaxLabel;
    /// <summary>
    /// Seconds before the max-bet popup starts its hide animation after being shown.
    /// </summary>
    [UnityEngine.SerializeField] private float flottingDuration = 2f;
    [UnityEngine.SerializeField] private UnityEngine.AnimationClip aniErrorShow;
    [UnityEngine.SerializeField] private UnityEngine.AnimationClip aniErrorHide;

    [UnityEngine.SerializeField] private UnityEngine.GameObject goEdgeLight;
    [UnityEngine.SerializeField] private UnityEngine.GameObject goHover;

    [UnityEngine.SerializeField] private UnityEngine.GameObject goIndicate;
    [UnityEngine.SerializeField] private UnityEngine.AnimationClip aniIndicate;

    [UnityEngine.SerializeField] private BettingZoneType zoneType;
    [UnityEngine.SerializeField] private UnityEngine.GameObject multiply1;
    [UnityEngine.SerializeField] private UnityEngine.GameObject multiply2;
    [UnityEngine.SerializeField] private UnityEngine.GameObject multiply0;
    [UnityEngine.SerializeField] private UnityEngine.GameObject multiply195;
    [UnityEngine.SerializeField] private UnityEngine.GameObject multiply190;

    /// <summary>
    /// Both hold Time.realtimeSinceStartup readings; OnRelease compares them to measure how long
    /// the zone was held.
    /// </summary>
    float timePress = 0f;
    float timeRelease = 0f;
    [UnityEngine.SerializeField] private UnityEngine.GameObject swipeEventTarget;
    [UnityEngine.SerializeField] private UIDraggablePanel swipePanel;
    /// <summary>
    /// A swipe needs a hold shorter than timeSwipe seconds and a panel offset greater than
    /// distanceSwipe from the origin.
    /// </summary>
    [UnityEngine.SerializeField] private float timeSwipe = 0.75f;
    [UnityEngine.SerializeField] private float distanceSwipe = 30f;
    [UnityEngine.SerializeField] private string swipeEventMethod = string.Empty;

    /// <summary>
    /// Handlers are registered in Awake, so they exist before Start runs; this class never removes
    /// them.
    /// </summary>
    void Awake() {
        DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetRound",
            OnRcvBetRound);
        DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetError", OnRcvBetError);
        DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterBetting0",
            OnEnterBetting0);
        DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterBetting1",
            OnEnterBetting1);
        DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveBetting0",
            OnLeaveBetting0);
        DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveBetting1",
            OnLeaveBetting1);
        DrareVo.Common.ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvResultNtf", OnRcvResultNtf);
    }

    void Start() {
        // Passing false hides both the rebet and double icons whatever the current state.
        ShowRebetIcon(false);
    }

    void OnEnable() {
        // Runs on every enable and shows the labels with their Animation components disabled.
        ShowMultiply(false);
    }

    /// <summary>
    /// 인디케이션(인터랙션 배팅 Zone 표시)
    /// </summary>
    public void ShowIndication(bool show) {
        CommonTools.SetActive(indication, show);
    }

    /// <summary>
    /// 클릭 시 연출
    /// </summary>
    public void PlayClickEffect() {
        var gameState = GameModule.GameMain.CurrentGameState;

        // The click effect plays only in GS_BETTING_0 and GS_BETTING_1; the RTT variants accepted
        // by OnRcvBetError are excluded here.
        if (gameState != GameState.GS_BETTING_0 &&
            gameState != GameState.GS_BETTING_1) {
            return;
        }

        // The returned job is not kept; the animation runs as a job on JOB.Manager.
        var job = JOB.Manager.Instance.StartJob(
            CommonTools.PlayAnimationAndReturnAni(
                goClickEffectRoot,
                strClickEffectAni,
                false
            ));
    }

    public void PlayIndicate() {
        // Nothing plays unless both the clip and its target object are assigned.
        if (aniIndicate != null) {
            if (goIndicate != null) {
                var job = JOB.Manager.Instance.StartJob(
                    CommonTools.PlayAnimationAndReturnAni(
                        goIndicate,
                        aniIndicate.name,
                        true
                    )
                );
            }
        }
    }

    /// <summary>
    /// GS_BETTING_0 uses the rebet icon and GS_BETTING_1 the double icon, hiding the other one; any
    /// other state hides both even when show is true. Example: show = true in GS_BETTING_1 shows
    /// only goDoubleIcon.
    /// </summary>
    public void ShowRebetIcon(bool show) {
        var gameState = GameModule.GameMain.CurrentGameState;

        if (gameState == GameState.GS_BETTING_0) {
            CommonTools.SetActive(goDoubleIcon, false);
            CommonTools.SetActive(goRebetIcon, show);
        } else if (gameState == GameState.GS_BETTING_1) {
            CommonTools.SetActive(goRebetIcon, false);
            CommonTools.SetActive(goDoubleIcon, show);
        } else {
            CommonTools.SetActive(goRebetIcon, false);
            CommonTools.SetActive(goDoubleIcon, false);
        }
    }

    public void ShowEdgeLight(bool show) {
        CommonTools.SetActive(goEdgeLight, show);
    }

    /// <summary>
    /// All five labels are hidden and their Animation enabled flag is set before one is chosen. In
    /// double mode, GS_BETTING_0 and GS_BETTING_0_RTT count as the first round and every other
    /// state, including non-betting ones, as the second. During the chance game, the Player or
    /// Banker zone matching chanceGamePB shows multiply195 (first round) or multiply190, the
    /// opposite side shows multiply0, and the other zones show multiply1 or multiply2. Example:
    /// double mode, chanceGamePB 2, Banker zone, GS_BETTING_1 shows multiply190.
    /// </summary>
    public void ShowMultiply(bool enableAni = true) {
        // Returns before touching any label when no game main exists, such as before the game
        // module is created.
        if (GameModule.GameMain == null) {
            return;
        }

        var gameState = GameModule.GameMain.CurrentGameState;

        CommonTools.SetActive(multiply1, false);
        CommonTools.SetActive(multiply2, false);
        CommonTools.SetActive(multiply0, false);
        CommonTools.SetActive(multiply195, false);
        CommonTools.SetActive(multiply190, false);

        if (multiply1 != null) {
            UnityEngine.Animation animation = multiply1.GetComponent<UnityEngine.Animation>();
            if (animation != null) {
                animation.enabled = enableAni;
            }
        }

        if (multiply2 != null) {
            UnityEngine.Animation animation = multiply2.GetComponent<UnityEngine.Animation>();
            if (animation != null) {
                animation.enabled = enableAni;
            }
        }

        if (multiply0 != null) {
            UnityEngine.Animation animation = multiply0.GetComponent<UnityEngine.Animation>();
            if (animation != null) {
                animation.enabled = enableAni;
            }
        }

        if (multiply195 != null) {
            UnityEngine.Animation animation = multiply195.GetComponent<UnityEngine.Animation>();
            if (animation != null) {
                animation.enabled = enableAni;
            }
        }

        if (multiply190 != null) {
            UnityEngine.Animation animation = multiply190.GetComponent<UnityEngine.Animation>();
            if (animation != null) {
                animation.enabled = enableAni;
            }
        }

        if (BaccaratDataPool.Instance.isDoubleMode == true) {
            bool firstRound = (gameState == GameState.GS_BETTING_0 ||
                               gameState == GameState.GS_BETTING_0_RTT);
            // If chanceGamePB is neither 1 nor 2, isChanceWin is false for both sides, so Player
            // and Banker both show multiply0.
            if (BaccaratDataPool.Instance.isChanceGamePlaying) {
                if (zoneType == BettingZoneType.Player || zoneType == BettingZoneType.Banker) {
                    bool isChanceWin = ((BaccaratDataPool.Instance.chanceGamePB == 1 &&
                                         zoneType == BettingZoneType.Player)
                                        || (BaccaratDataPool.Instance.chanceGamePB == 2 &&
                                            zoneType == BettingZoneType.Banker)
                                       );
                    if (isChanceWin) {
                        CommonTools.SetActive(multiply195, firstRound);
                        CommonTools.SetActive(multiply190, !firstRound);
                    } else {
                        CommonTools.SetActive(multiply0, true);
                    }
                } else {
                    CommonTools.SetActive(multiply1, firstRound);
                    CommonTools.SetActive(multiply2, !firstRound);
                }
            } else {
                CommonTools.SetActive(multiply1, firstRound);
                CommonTools.SetActive(multiply2, !firstRound);
            }
        } else {
            if (BaccaratDataPool.Instance.isChanceGamePlaying) {
                if (zoneType == BettingZoneType.Player || zoneType == BettingZoneType.Banker) {
                    bool isChanceWin = ((BaccaratDataPool.Instance.chanceGamePB == 1 &&
                                         zoneType == BettingZoneType.Player)
                                        || (BaccaratDataPool.Instance.chanceGamePB == 2 &&
                                            zoneType == BettingZoneType.Banker)
                                       );

                    if (isChanceWin) {
                        CommonTools.SetActive(multiply195, true);
                        CommonTools.SetActive(multiply190, false);
                    } else {
                        CommonTools.SetActive(multiply0, true);
                    }
                } else {
                    CommonTools.SetActive(multiply1, true);
                    CommonTools.SetActive(multiply2, false);
                }
            } else {
                CommonTools.SetActive(multiply1, true);
                CommonTools.SetActive(multiply2, false);
            }
        }
    }

    public void ShowBetErrorMin(long money) {
        // The popup is activated before its show animation starts and before its text is set;
        // aniErrorShow.name is read unconditionally, so the clip must be assigned.
        CommonTools.SetActive(betErrorMin, true);

        var job = JOB.Manager.Instance.StartJob(
            CommonTools.PlayAnimationAndReturnAni(betErrorMin, aniErrorShow.name, false));

        string strMoney = string.Format(strBetErrorMin,
            CommonTools.MoneyFormat(
                money,
                GameDefine.GameMoneyCurrency,
                MoneyType.Normal,
                true,
                false));

        betErrorMinLabel.text = strMoney;
    }

    public void ShowBetErrorMax(long money) {
        string strMoney = string.Format(strBetErrorMax,
            CommonTools.MoneyFormat(
                money,
                GameDefine.GameMoneyCurrency,
                MoneyType.Normal,
                true,
                false));

        betErrorMaxLabel.text = strMoney;

        // Switching off and then on re-enables the popup even when it is already showing, before
        // the show animation starts again.
        CommonTools.SetActive(betErrorMax, false);
        CommonTools.SetActive(betErrorMax, true);

        var job = JOB.Manager.Instance.StartJob(
            CommonTools.PlayAnimationAndReturnAni(betErrorMax, aniErrorShow.name, false));
    }

    /// <summary>
    /// With withAnimation false the popup is deactivated at once. Otherwise the hide clip plays
    /// only if the popup is active, and this method does not deactivate the object itself.
    /// </summary>
    public void HideBetErrorMin(bool withAnimation = true) {
        if (withAnimation == false) {
            CommonTools.SetActive(betErrorMin, false);
        } else {
            if (betErrorMin != null) {
                if (betErrorMin.activeSelf) {
                    JOB.Manager.Instance.StartJob(
                        CommonTools.PlayAnimationAndReturnAni(betErrorMin, aniErrorHide.name, false));
                }
            }
        }
    }

    public void HideBetErrorMax(bool withAnimation = true) {
        if (withAnimation == false) {
            CommonTools.SetActive(betErrorMax, false);
        } else {
            if (betErrorMax != null) {
                if (betErrorMax.activeSelf) {
                    var job = JOB.Manager.Instance.StartJob(
                        CommonTools.PlayAnimationAndReturnAni(betErrorMax, aniErrorHide.name, false));
                }
            }
        }
    }

    /// <summary>
    /// Parameterless wrapper so Invoke can call HideBetErrorMax by name with its default animated
    /// hide.
    /// </summary>
    void HideBetErrorMaxAnimated() { HideBetErrorMax(); }

    public void HoverOver() {
        CommonTools.SetActive(goHover, true);
    }

    public void HoverOut() {
        CommonTools.SetActive(goHover, false);
    }

    /// <summary>
    /// Every entry into and exit from either betting state hides both popups at once, without
    /// animation.
    /// </summary>
    void OnEnterBetting0(object param) {
        HideBetErrorMin(false);
        HideBetErrorMax(false);
    }

    void OnEnterBetting1(object param) {
        HideBetErrorMin(false);
        HideBetErrorMax(false);
    }

    void OnLeaveBetting0(object param) {
        HideBetErrorMin(false);
        HideBetErrorMax(false);
    }

    void OnLeaveBetting1(object param) {
        HideBetErrorMin(false);
        HideBetErrorMax(false);
    }

    void OnRcvBetRound(object param) {
        // Replays the label animations, since enableAni defaults to true.
        ShowMultiply();
    }

    public void OnRcvResultNtf(object param) {
        // A double icon that is still visible at result time is swapped for the rebet icon; if the
        // double icon is hidden, neither icon changes.
        if (goDoubleIcon != null) {
            if (goDoubleIcon.activeSelf) {
                CommonTools.SetActive(goRebetIcon, true);
                CommonTools.SetActive(goDoubleIcon, false);
            }
        }
    }

    /// <summary>
    /// Acts only in the four betting states, and only on a Toggle param whose BankIndex equals this
    /// zone or is 5, which matches every button with a bettingZone. Error type 7 shows the min
    /// popup, 8 swaps to the max popup with an automatic hide, 0 hides both at once, and any other
    /// type is ignored. Example: BankIndex 5, type 8, NeedMoney 1000 shows the max popup with 1000
    /// formatted on every zone.
    /// </summary>
    public void OnRcvBetError(object param) {
        var gameState = GameModule.GameMain.CurrentGameState;

        if (gameState != GameState.GS_BETTING_0 &&
            gameState != GameState.GS_BETTING_1 &&
            gameState != GameState.GS_BETTING_0_RTT &&
            gameState != GameState.GS_BETTING_1_RTT) {
            return;
        }

        App.Models.Toggle p = param as App.Models.Toggle;
        if (p == null) {
            return;
        }

        int typeError = p.Config.ErrorType;
        int bankIndex = p.Config.BankIndex;
        long needMoney = p.Config.NeedMoney;

        if (bettingZone != null) {
            if (bankIndex == (int)bettingZone.GetBettingZone() || bankIndex == 5) {
                switch (typeError) {
                    case 7:
                        ShowBetErrorMin(needMoney);
                        break;
                    case 8:
                        HideBetErrorMin();
                        ShowBetErrorMax(needMoney);
                        // Invoke calls only a method without parameters: the popup hides with the
                        // animation after flottingDuration seconds.
                        Invoke("HideBetErrorMaxAnimated", flottingDuration);
                        break;
                    case 0:
                        HideBetErrorMin(false);
                        HideBetErrorMax(false);
                        break;
                }
            }
        }
    }

    public void OnDragOver() {
    }

    public void OnDragOut() {
    }

    public void OnPress(object param) {
        // param must be a boxed bool: false is handled as a release, and true records the press
        // time.
        bool isPressed = (bool)param;
        if (isPressed == false) {
            OnRelease();
    
            return;
        }
    
        timePress = UnityEngine.Time.realtimeSinceStartup;
    }


    /// <summary>
    /// Example: press at 10.0 and release at 10.5 gives 0.5, which is under the default timeSwipe
    /// of 0.75; a panel at (40,0,0) is 40 from the origin, more than 30, so the betting is
    /// cancelled.
    /// </summary>
    public void OnRelease() {
        timeRelease = UnityEngine.Time.realtimeSinceStartup;

        // 스와이프 조건
        if (timeRelease - timePress > 0f && timeRelease - timePress < timeSwipe) {
            if (swipePanel != null) {
                var panelVector = swipePanel.transform.localPosition;
                float distance = UnityEngine.Vector3.Distance(UnityEngine.Vector3.zero, panelVector);
                if (distance > distanceSwipe) {
                    OnBettingCancel();
                }
            }
        }

        // Setting timePress to the release time makes a second release without a new press measure
        // 0, which fails the "> 0f" test and cannot count as a swipe.
        timePress = timeRelease;
    }

    public void OnBettingCancel() {
        if (swipeEventTarget != null) {
            // The target method is called by name with this button's GameObject;
            // DontRequireReceiver means no error is raised when no receiver has that method.
            swipeEventTarget.SendMessage(swipeEventMethod, gameObject, UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
    }
}
