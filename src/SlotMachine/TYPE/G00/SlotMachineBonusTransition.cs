/*
 * Runs the on-screen transition into and out of a bonus game. PlaySetup plays the entry
 * animations, swaps the reels for the bonus game, starts it and then resets the object.
 * PlaySummary multiplies loot by multiplier, picks a win tier from that reward, plays the matching
 * sound and exit animation, and swaps the reels back. The onHideReels and onShowReels flags make
 * sure each swap runs once, whether animation events trigger it first or the coroutine does.
 * OnPlayNow, the Space key and OnClickClose cut animations short, which ends the coroutines'
 * polling loops early.
 */
using UnityEngine;
using SlotMachine.Common;
using App.Models;
using System.Collections;
using System.Collections.Generic;

namespace SlotMachine.TYPE.G00
{
  public class SlotMachineBonusTransition : MonoBehaviour
  {
#region Serialize Fields
    [SerializeField] protected UIMoneySpriteText lootText;
    [SerializeField] protected UILabel multiplierText;

    [SerializeField] protected GameObject startButton;

    // these animation for slotmachine main background.
    [SerializeField] protected Animation showingFx;

    [SerializeField] protected Animation characterFx;

    /// <summary>
    /// Indexed by the integer value of SlotMachineLogic.WinTableIndex; the chosen entry becomes
    /// lootText.UpdateCount in PlaySummary.
    /// </summary>
    [SerializeField] protected List<int> rewardUpdateCount;
    /// <summary>
    /// Passed as the loop flag for the summary sound, which PlaySummary stops explicitly at its
    /// end.
    /// </summary>
    [SerializeField] protected bool loopSound;
#endregion

    protected SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
    protected SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }
    private SlotMachineSound Sound { get { return SlotMachineSound.Instance; } }

    /// <summary>
    /// These two flags are set by OnHideReels and OnShowReels and cleared by Reset, so the
    /// coroutines skip a swap an animation event already did.
    /// </summary>
    bool onHideReels = false;
    bool onShowReels = false;
    
    long loot;
    long Loot
    {
      get { return loot; }
      set { loot = value; }
    }
    
    long multiplier;
    long Multiplier
    {
      get { return multiplier; }
      set { multiplier = value; }
    }

    /// <summary>
    /// Example: loot 500 and multiplier 3 give a reward of 1500.
    /// </summary>
    long Reward { get { return Loot * Multiplier; } }

    /// <summary>
    /// An index outside the list returns 1; with three entries, index 5 gives 1 and index 2 gives
    /// the third entry.
    /// </summary>
    public int RewardUpdateCount(SlotMachineLogic.WinTableIndex index)
    {
      var i = (int)index;
      if (i < 0 || rewardUpdateCount.Count <= i)
      {
        return 1;
      }
      else
      {
        return (rewardUpdateCount != null && rewardUpdateCount.Count > i) ? rewardUpdateCount[i] : 100;
      }
    }

    /// <summary>
    /// Returns the transition to its idle state: flags cleared, start button enabled, texts emptied
    /// and the object deactivated.
    /// </summary>
    public void Reset()
    {
      onHideReels = false;
      onShowReels = false;

      if (startButton != null)
        startButton.EnableButton(true);
      if (lootText != null)
        lootText.Reset();
      if (multiplierText != null)
        multiplierText.text = string.Empty;
      gameObject.SetActive(false);
    }

  #region Setup
    /// <summary>
    /// Each showingFx clip is polled every frame until it stops, so OnPlayNow or OnClickClose can
    /// shorten the wait.
    /// </summary>
    public virtual IEnumerator PlaySetup(SlotMachine.PlayMode playmode)
    {
      gameObject.SetActive(true);

      if (showingFx != null)
      {
        showingFx.Play("BONUS.TRANSITION.Setup");
        do
          yield return null;
        while (showingFx.isPlaying);
      }

      Machine.PlayBGM(BgmTrack.BONUS_TRANSITION);

      if (showingFx != null)
      {
        showingFx.Play("BONUS.TRANSITION.Enter");
        do
          yield return null;
        while (showingFx.isPlaying);
      }

      // Hides the reels here only if no animation event already did it during the clips above.
      if (!onHideReels)
        OnHideReels();

      Machine.BonusGame.PlayGame(playmode);
      yield return null;

      // Runs one frame after the bonus game starts, deactivating this transition object.
      Reset();
    }
  #endregion

  #region Summary
    public virtual IEnumerator PlaySummary(long loot, long multiplier, bool jackpot)
    {
      gameObject.SetActive(true);

      Loot = loot;
      Multiplier = multiplier;

      bool enableFX = false;
      string exitAnim = string.Empty;
      AudioSource summarySound = null;
      var lootTextFX = lootText as UIMoneySpriteTextFx;
      var winTableIndex = SlotMachineLogic.WinTableIndex.BigWin;
      // Tiers are tested from highest to lowest, so a reward matching several tiers gets only the
      // highest.
      if (Logic.IsMegaWin(Machine.TotalBetMoney, Reward))
      {
        enableFX = true;
        exitAnim = "BONUS.TRANSITION.Exit.MegaWin";
        winTableIndex = SlotMachineLogic.WinTableIndex.MegaWin;
        summarySound = SoundSystem.Instance.PlaySound(Sound.MegaWinSound.clip, 0.0f, loopSound);
      }
      else if (Logic.IsSuperWin(Machine.TotalBetMoney, Reward))
      {
        enableFX = true;
        exitAnim = "BONUS.TRANSITION.Exit.SuperWin";
        winTableIndex = SlotMachineLogic.WinTableIndex.SuperWin;
        summarySound = SoundSystem.Instance.PlaySound(Sound.SuperWinSound.clip, 0.0f, loopSound);
      }
      else if (Logic.IsBigWin(Machine.TotalBetMoney, Reward))
      {
        enableFX = false;
        exitAnim = "BONUS.TRANSITION.Exit.BigWin";
        winTableIndex = SlotMachineLogic.WinTableIndex.BigWin;
        summarySound = SoundSystem.Instance.PlaySound(Sound.BigWinSound.clip, 0.0f, loopSound);
      }
      else if (Reward > Machine.TotalBetMoney)
      {
        enableFX = false;
        exitAnim = "BONUS.TRANSITION.Exit";
        winTableIndex = SlotMachineLogic.WinTableIndex.Nothing;
        summarySound = SoundSystem.Instance.PlaySound(Sound.BigWinSound.clip, 0.0f, loopSound);
      }
      else
      {
        // A reward equal to or below the total bet skips every animation and sound and restores
        // the reels at once.
        OnShowReels();
        Reset();
        yield break;
      }

      if (lootText)
        lootText.UpdateCount = RewardUpdateCount(winTableIndex);

      if (lootTextFX)
        lootTextFX.EnableFx = enableFX;

      // start summary show.
      if (showingFx != null)
      {
        showingFx.Play(jackpot ? "BONUS.TRANSITION.Jackpot" :"BONUS.TRANSITION.Summary");

        do
          yield return null;
        while (showingFx.isPlaying);
      }

      if (lootText != null)
      {
        // Waits for the loot counter to finish before playing the exit animation.
        do
          yield return null;
        while (lootText.IsPlaying);
      }

      if (showingFx != null)
      {
        showingFx.Play(exitAnim);

        do
          yield return null;
        while (showingFx.isPlaying);
      }

      if (!onShowReels)
      {
        OnShowReels();
      }

      if (summarySound != null)
      {
        // Stopped here because the sound may have been started looping.
        SoundSystem.Instance.StopSound(summarySound, true);
      }

      Reset();
    }

    /// <summary>
    /// Shows the base loot and the multiplier, such as "3x"; UpdateReward later replaces the loot
    /// text with their product.
    /// </summary>
    public void UpdateSummary()
    {
      if (lootText != null)
        lootText.Money = Loot;

      if (multiplierText != null)
        multiplierText.text = Multiplier + "x";
    }

    public virtual void UpdateReward()
    {
      if (lootText != null)
        lootText.Text = CommonTools.MoneyFormat(Reward, lootText.MoneyCurrency, lootText.MoneyType, true, false);
    }
  #endregion

  #region Button Callback
    public virtual void OnPlayNow()
    {
      // Ignored unless the machine state is the bonus transition.
      if (Machine.State != BgmTrack.BONUS_TRANSITION)
        return;

      if (startButton != null)
        startButton.EnableButton(false);
        
      if (showingFx != null)
        showingFx.Stop();
    }

    void Update()
    {
      if (Input.GetKeyUp(KeyCode.Space))
      {
        OnPlayNow();
      }
    }
  #endregion

  #region Call back for animation events
    /// <summary>
    /// Hides the spin UI and reels, shows the bonus game and its UI, and marks the swap done.
    /// </summary>
    void OnHideReels()
    {
      onHideReels = true;

      if (Machine.UISpin != null)
        Machine.UISpin.Show(false);

      if (Machine.ReelPlayer != null)
        Machine.ReelPlayer.Show(false);

      if (Machine.BonusGame != null)
        Machine.BonusGame.Show(true);

      if (Machine.UIBonusGame != null)
        Machine.UIBonusGame.Show(true);

      if (characterFx != null)
        characterFx.Play("BONUS.TRANSITION.Start");

      Machine.PlayMachineFx(BgmTrack.BONUS_TRANSITION);
    }

    /// <summary>
    /// Mirrors OnHideReels: reels and spin UI come back, the bonus game hides and the result
    /// effects play.
    /// </summary>
    void OnShowReels()
    {
      onShowReels = true;

      if (Machine.UISpin != null)
        Machine.UISpin.Show(true);

      if (Machine.ReelPlayer != null)
        Machine.ReelPlayer.Show(true);

      if (Machine.BonusGame != null)
        Machine.BonusGame.Show(false);

      if (Machine.UIBonusGame != null)
        Machine.UIBonusGame.Show(false);

      if (characterFx != null)
        characterFx.Play("BONUS.TRANSITION.Result");

      Machine.PlayMachineFx(BgmTrack.BONUS_RESULT);
    }

    protected virtual IEnumerator HideReels()
    {
      // The swap waits until the end of the current frame.
      yield return new WaitForEndOfFrame();

      OnHideReels();
    }

    protected virtual IEnumerator ShowReels()
    {
      yield return new WaitForEndOfFrame();

      OnShowReels();
    }

    public virtual void PlaySoundFX(AudioClip sound)
    {
      SoundSystem.Instance.PlaySound(sound);
    }

    // 캐릭터 애니메이션 시작
    public virtual void TriggerCharacterAnimation(string clip)
    {
      if (characterFx != null)
        characterFx.Play(clip); 
    }

    // 그릇, 같은 에셋이 트리거하는 애니메이션 시작 : 릴 숨기기
    public virtual void TriggerHideReels()
    {
      StartCoroutine(HideReels());
    }

    // 그릇, 같은 에셋이 트리거하는 애니메이션 시작 : 릴 나타내기
    public virtual void TriggerShowReels()
    {
      StartCoroutine(ShowReels());
    }

    // 그릇, 같은 에셋이 트리거하는 사운드 시작
    public virtual void TriggerPlaySound(AudioClip sound)
    {
      PlaySoundFX(sound);
    }
  #endregion

    void OnClickClose()
    {
      if(showingFx != null && showingFx.isPlaying)
      {
        // Only the first playing state is jumped to its end, so that animation finishes on its
        // next update.
        foreach(AnimationState state in showingFx)
        {
          if(showingFx.IsPlaying(state.name))
          {
            state.time = state.length;
            break;
          }
        }
      }

      if (lootText != null && lootText.IsPlaying)
      {
        // Ends the loot counting, which releases PlaySummary's wait on lootText.IsPlaying.
        lootText.StopPlaying(true);
      }
    }
  }
}
