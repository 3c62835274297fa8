/*
 * Holds the blackjack table's audio clips, assigned in the Inspector, and exposes them through
 * static properties so other code can get a clip without a reference to this component. Awake
 * publishes the component as the static instance and switches SoundSystem to the Casino stage.
 * OnDestroy stops the background music source and clears the instance. Every static accessor
 * returns null while no instance exists, so callers such as the state timer can receive a null
 * clip before the component has awakened or after it is destroyed.
 */
using UnityEngine;

public class BJM_Sound : MonoBehaviour
{
    /// <summary>
    /// Not serialized; it is filled only through the static BgmPlayer setter, and OnDestroy stops
    /// whatever source it holds.
    /// </summary>
    AudioSource bgmPlayer;

    /// <summary>
    /// Table flow clips for seating, round start, the two timers and the local player's turn.
    /// </summary>
    [SerializeField]
    AudioClip bgm;
    [SerializeField]
    AudioClip sitDown;
    [SerializeField]
    AudioClip standUp;
    [SerializeField]
    AudioClip start;
    [SerializeField]
    AudioClip stateTimer;
    [SerializeField]
    AudioClip playerTimer;
    [SerializeField]
    AudioClip myTurn;

    /// <summary>
    /// Chip clips for single and multiple bets, chip collection and betting reset.
    /// </summary>
    [SerializeField]
    AudioClip bettingChip;
    [SerializeField]
    AudioClip bettingChips;
    [SerializeField]
    AudioClip gatherChip;
    [SerializeField]
    AudioClip gatherChips;
    [SerializeField]
    AudioClip resetBetting;

    /// <summary>
    /// Card and hand-action clips; blackjack has two separate clips.
    /// </summary>
    [SerializeField]
    AudioClip dealCard;
    [SerializeField]
    AudioClip openCard;
    [SerializeField]
    AudioClip doubledown;
    [SerializeField]
    AudioClip split;
    [SerializeField]
    AudioClip stand;
    [SerializeField]
    AudioClip hit;
    [SerializeField]
    AudioClip bust;
    [SerializeField]
    AudioClip blackjack;
    [SerializeField]
    AudioClip blackjack2;
    [SerializeField]
    AudioClip twentyone;

    [SerializeField]
    AudioClip win;
    [SerializeField]
    AudioClip lose;
    [SerializeField]
    AudioClip push;

    /// <summary>
    /// Mission clips for intro, card, success and failure.
    /// </summary>
    [SerializeField]
    AudioClip missionIntro;
    [SerializeField]
    AudioClip missionCard;
    [SerializeField]
    AudioClip missionSuccess;
    [SerializeField]
    AudioClip missionFail;
    
    [SerializeField]
    AudioClip shuffle;

    /// <summary>
    /// Advice and insurance popup clips.
    /// </summary>
    [SerializeField]
    AudioClip advice;
    [SerializeField]
    AudioClip insurancePopup;

    /// <summary>
    /// Static reference; the most recently awakened component replaces any earlier one.
    /// </summary>
    static BJM_Sound instance = null;
    public static BJM_Sound Instance { get { return instance; } }
    /// <summary>
    /// The setter does nothing while no instance exists, so a source assigned before Awake or after
    /// OnDestroy is lost.
    /// </summary>
    public static AudioSource BgmPlayer { get { return Instance != null ? Instance.bgmPlayer : null; } set { if (Instance != null) Instance.bgmPlayer = value; } }
    /// <summary>
    /// Each clip getter reads the live instance on every call and caches nothing, so destroying the
    /// component makes them all return null at once.
    /// </summary>
    public static AudioClip Bgm { get { return Instance != null ? Instance.bgm : null; } }
    public static AudioClip SitDown { get { return Instance != null ? Instance.sitDown : null; } }
    public static AudioClip StandUp { get { return Instance != null ? Instance.standUp : null; } }
    public static AudioClip Start { get { return Instance != null ? Instance.start : null; } }
    public static AudioClip StateTimer { get { return Instance != null ? Instance.stateTimer : null; } }
    public static AudioClip PlayerTimer { get { return Instance != null ? Instance.playerTimer : null; } }
    public static AudioClip MyTurn { get { return Instance != null ? Instance.myTurn : null; } }

    public static AudioClip BettingChip { get { return Instance != null ? Instance.bettingChip : null; } }
    public static AudioClip BettingChips { get { return Instance != null ? Instance.bettingChips : null; } }
    public static AudioClip GatherChip { get { return Instance != null ? Instance.gatherChip : null; } }
    public static AudioClip GatherChips { get { return Instance != null ? Instance.gatherChips : null; } }
    public static AudioClip ResetBetting { get { return Instance != null ? Instance.resetBetting : null; } }

    public static AudioClip DealCard { get { return Instance != null ? Instance.dealCard : null; } }
    public static AudioClip OpenCard { get { return Instance != null ? Instance.openCard : null; } }
    public static AudioClip Doubledown { get { return Instance != null ? Instance.doubledown : null; } }
    public static AudioClip Split { get { return Instance != null ? Instance.split : null; } }
    public static AudioClip Stand { get { return Instance != null ? Instance.stand : null; } }
    public static AudioClip Hit { get { return Instance != null ? Instance.hit : null; } }
    public static AudioClip Bust { get { return Instance != null ? Instance.bust : null; } }
    public static AudioClip Blackjack { get { return Instance != null ? Instance.blackjack : null; } }
    public static AudioClip Blackjack2 { get { return Instance != null ? Instance.blackjack2 : null; } }
    public static AudioClip Twentyone { get { return Instance != null ? Instance.twentyone : null; } }

    public static AudioClip Win { get { return Instance != null ? Instance.win : null; } }
    public static AudioClip Lose { get { return Instance != null ? Instance.lose : null; } }
    public static AudioClip Push { get { return Instance != null ? Instance.push : null; } }

    public static AudioClip MissionIntro { get { return Instance != null ? Instance.missionIntro : null; } }
    public static AudioClip MissionCard { get { return Instance != null ? Instance.missionCard : null; } }
    public static AudioClip MissionSuccess { get { return Instance != null ? Instance.missionSuccess : null; } }
    public static AudioClip MissionFail { get { return Instance != null ? Instance.missionFail : null; } }

    public static AudioClip Shuffle { get { return Instance != null ? Instance.shuffle : null; } }
    
    public static AudioClip Advice { get { return Instance != null ? Instance.advice : null; } }
    public static AudioClip InsurancePopup { get { return Instance != null ? Instance.insurancePopup : null; } }

    private void Awake()
    {
        instance = this;
        SoundSystem.Instance.State = SoundSystem.StageState.Casino;
    }

    private void OnDestroy() 
    {
        // The music source is null if BgmPlayer was never set.
        if (bgmPlayer != null)
            bgmPlayer.Stop();
        // Clearing the static reference makes every clip getter and BgmPlayer return null
        // afterward.
        instance = null;
    }

}
