/*
 * Exposes the casino scene's audio clips through static properties backed by one registered
 * component. Awake registers the component and switches SoundSystem to the Casino stage. OnDestroy
 * stops the background music source, if one was assigned, and clears the registration. Before
 * Awake runs or after OnDestroy, every static getter returns null and the BgmPlayer setter does
 * nothing, so callers must handle a null clip or source.
 */
using UnityEngine;

public class BaccaratSound : MonoBehaviour
{
  /// <summary>
  /// This field is not serialized; in this class it is set only through the static BgmPlayer
  /// setter.
  /// </summary>
  AudioSource bgmPlayer;

  [SerializeField] AudioClip around_room;

  [SerializeField] AudioClip win_player;
  [SerializeField] AudioClip win_banker;
  [SerializeField] AudioClip win_tie;
  [SerializeField] AudioClip win_pair;

  [SerializeField] AudioClip opencard1;
  [SerializeField] AudioClip opencard2;

  [SerializeField] AudioClip betting0;
  [SerializeField] AudioClip betting1;
  [SerializeField] AudioClip stuff_low;
  [SerializeField] AudioClip stuff_middle;
  [SerializeField] AudioClip stuff_high;
  [SerializeField] AudioClip player_sit;
  [SerializeField] AudioClip chipDrop01;
  [SerializeField] AudioClip chipDrop02;
  [SerializeField] AudioClip chipDrop03;
  [SerializeField] AudioClip chipStackMove;
  [SerializeField] AudioClip card_deal;
  [SerializeField] AudioClip card_flip;

  /// <summary>
  /// Each Awake overwrites this, so if several components exist, the one that woke last is used.
  /// </summary>
  static BaccaratSound instance = null;
  public static BaccaratSound Instance
  {
    get { return instance; }
  }

  /// <summary>
  /// Reads and writes the music source on the registered component; with none registered, the
  /// getter returns null and the value to set is dropped.
  /// </summary>
  public static AudioSource BgmPlayer
  {
    get { return Instance != null ? Instance.bgmPlayer : null; }
    set { if (Instance != null) Instance.bgmPlayer = value; }
  }
  public static AudioClip Around_room
  {
    get { return Instance != null ? Instance.around_room : null; }
  }
  public static AudioClip WinPlayer
  {
    get { return Instance != null ? Instance.win_player : null; }
  }
  public static AudioClip WinBanker
  {
    get { return Instance != null ? Instance.win_banker : null; }
  }
  public static AudioClip WinTie
  {
    get { return Instance != null ? Instance.win_tie : null; }
  }
  public static AudioClip WinPair
  {
    get { return Instance != null ? Instance.win_pair : null; }
  }
  public static AudioClip OpenCard1
  {
    get { return Instance != null ? Instance.opencard1 : null; }
  }
  public static AudioClip OpenCard2
  {
    get { return Instance != null ? Instance.opencard2 : null; }
  }

  public static AudioClip Betting0
  {
    get { return Instance != null ? Instance.betting0 : null; }
  }
  public static AudioClip Betting1
  {
    get { return Instance != null ? Instance.betting1 : null; }
  }
  public static AudioClip PlayerSit
  {
    get { return Instance != null ? Instance.player_sit : null; }
  }
  public static AudioClip StuffLow
  {
    get { return Instance != null ? Instance.stuff_low : null; }
  }
  public static AudioClip StuffMiddle
  {
    get { return Instance != null ? Instance.stuff_middle : null; }
  }
  public static AudioClip StuffHigh
  {
    get { return Instance != null ? Instance.stuff_high : null; }
  }
  public static AudioClip ChipDrop01
  {
    get { return Instance != null ? Instance.chipDrop01 : null; }
  }
  public static AudioClip ChipDrop02
  {
    get { return Instance != null ? Instance.chipDrop02 : null; }
  }
  public static AudioClip ChipDrop03
  {
    get { return Instance != null ? Instance.chipDrop03 : null; }
  }
  public static AudioClip ChipStackMove
  {
    get { return Instance != null ? Instance.chipStackMove : null; }
  }

  public static AudioClip CardDeal
  {
    get { return Instance != null ? Instance.card_deal : null; }
  }
  public static AudioClip CardFlip
  {
    get { return Instance != null ? Instance.card_flip : null; }
  }

  void Awake()
  {
    instance = this;

    // Switches the shared sound system to the casino stage as soon as this component comes up.
    SoundSystem.Instance.State = SoundSystem.StageState.Casino;
  }

  void OnDestroy()
  {
    // Stops the source handed in through BgmPlayer before the registration is cleared, after which
    // nothing here can reach it.
    if (bgmPlayer != null)
      bgmPlayer.Stop();

    instance = null;
  }
}
