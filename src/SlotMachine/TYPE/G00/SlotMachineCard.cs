/*
 * Displays one card of the reel player and plays its animations. Kind picks the symbol sprite and
 * its draw depth. Each animation method returns the clip length so callers can time their waits.
 * Select, MadeScatter and MadeBonus also spawn a per-kind prefab that replaces the symbol sprite,
 * and Reset removes it again.
 */
using UnityEngine;
using SlotMachine.Common;

namespace SlotMachine.TYPE.G00
{
  public class SlotMachineCard : MonoBehaviour
  {
#region Serialize Fields
    [SerializeField] protected UISprite background;
    [SerializeField] protected UISprite symbol;

    [SerializeField] protected GameObject selectContainer;
    [SerializeField] protected GameObject feverContainer;
    [SerializeField] protected GameObject animationContainer;
#endregion

    protected SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
    protected SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

    GameObject cardAnimation;

    [SerializeField] protected string symbolPrefix = "card.";
    int kind = -1;

    public Vector2 Size { get { return new Vector2(
      background.relativeSize.x * background.cachedTransform.localScale.x,
      background.relativeSize.y * background.cachedTransform.localScale.y); } }

    public int Kind
    {
      get { return kind; }
      set
      {
        kind = value;
        // Kind 7 gives the sprite "card.07" with depth 8.
        symbol.spriteName = symbolPrefix + kind.ToString("00");
        symbol.depth = kind + 1;
        symbol.MakePixelPerfect();
      }
    }
    
    protected void Awake()
    {
    }
    
    public void Reset()
    {
      // Clears particles, including those on inactive children, and restores scale, rotation and
      // symbol visibility changed by earlier animations.
      ParticleSystem[] particle = GetComponentsInChildren<ParticleSystem>(true);
      foreach (ParticleSystem ps in particle)
      {
        ps.Clear();
      }
      GetComponent<Animation>().Stop();

      transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
      transform.localRotation = Quaternion.identity;

      symbol.enabled = true;

      if (selectContainer != null)
        selectContainer.SetActive(false);
      if (feverContainer != null)
        feverContainer.SetActive(false);

      if (cardAnimation != null)
      {
        Destroy(cardAnimation);
        cardAnimation = null;
      }
    }

	  public float ShowIntro() { return PlayDefaultAnimation("REELPLAYER.Card.Intro"); }
    public float Activate() { return PlayDefaultAnimation("REELPLAYER.Card.Activate"); }
    public float Select() { PlayCardAnimation(); return PlayDefaultAnimation("REELPLAYER.Card.Select"); }
    public float MadeScatter() { PlayCardAnimation(); return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2"); }
    public float MadeBonus() { PlayCardAnimation(); return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2"); }
    /// <summary>
    /// Plays suffix ".0" while count is below Logic.PayCount(11), otherwise ".1"; BonusFever works
    /// the same way with PayCount(12).
    /// </summary>
    public float ScatterFever(int count) { return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever." + (count < Logic.PayCount(11) ? 0 : 1)); }
    public float BonusFever(int count) { return PlayDefaultAnimation("REELPLAYER.Card.BonusFever." + (count < Logic.PayCount(12) ? 0 : 1)); }

    /// <summary>
    /// Returns 0 when the card has no Animation component or no clip of that name, so a caller's
    /// wait lasts no time.
    /// </summary>
    public float PlayDefaultAnimation(string name)
    {
      if (GetComponent<Animation>() == null)
        return 0;
      var clip = GetComponent<Animation>().GetClip(name);
      if (clip == null)
        return 0;

      GetComponent<Animation>().Play(name);
      return clip.length;
    }

    void PlayCardAnimation()
    {
      // Any earlier spawned animation is destroyed first, so a card holds at most one.
      if (cardAnimation != null)
      {
        Destroy(cardAnimation);
        cardAnimation = null;
      }

      // The prefab list is indexed by Kind; when its entry is null, the symbol sprite stays
      // visible.
      var prefabAnimation = Machine.ReelPlayer.PrefabCardAnimation[Kind];
      if (prefabAnimation != null)
      {
        var container = (animationContainer != null) ? animationContainer.gameObject : gameObject;
        symbol.enabled = false;
        cardAnimation = NGUITools.AddChild(container, prefabAnimation);
      }
    }
  }
}
