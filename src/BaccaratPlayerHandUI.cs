/*
 * Controls one card slot. The slot has a face, a back and a copy of the card that animates out of
 * the shoe. Init returns the slot to a back-facing, uncoloured state with no card. Dealing runs
 * PlayAnimationFromShoe as a delayed job, and flipping runs this object's own Animation together
 * with a flip sound. StopAnimationFromShoe and ShowAnimationLastState jump straight to final
 * poses. ShowUpNumber and ShowNumberBG invoke the public callbacks when they are set.
 */
using UnityEngine;
using System.Collections;
using JOB;
using System;

public partial class BaccaratPlayerHandUI : MonoBehaviour
{
    [SerializeField]
    private BaccaratCards card;
    [SerializeField]
    private BaccaratCards back;
    [SerializeField]
    private GameObject movingCardFromShoe;
    [SerializeField]
    private Animation ani;
    [SerializeField]
    private AnimationClip aniClip;
    [SerializeField]
    private AudioClip cardFlipSound;
    public Action onShowUpNumber;
    public Action onShowNumberBG;
    private UISprite cardSprite;
    /// <summary>
    /// Stores the face sprite's colour from Awake, so Init and SetCard can restore the original
    /// tint later.
    /// </summary>
    private Color cardColor = Color.white;
    /// <summary>
    /// A value of -1 means the slot holds no card; Reset sets this value.
    /// </summary>
    private int CardIndex = -1;
    /// <summary>
    /// Handle to the pending delayed deal job; StopAnimationFromShoe stops it by ref.
    /// </summary>
    public Coroutine playAnimationFromShoeCoroutine;

    private void Awake()
    {
        if (card != null)
        {
            cardSprite = card.GetComponent<UISprite>();
            cardColor = cardSprite.color;
        }
    }

    /// <summary>
    /// Init this.
    /// </summary>
    public void Init()
    {
        Reset();
        if (cardSprite != null)
        {
            cardSprite.color = cardColor;
        }
        CommonTools.SetActive(back.gameObject, true);
        CommonTools.SetActive(card.gameObject, false);
        CommonTools.SetActive(movingCardFromShoe, false);
        // Places the back one unit lower on z than the face, at -1 against 0, with both rotations
        // cleared.
        back.transform.localPosition = new Vector3(0f, 0f, -1f);
        card.transform.localPosition = Vector3.zero;
        back.transform.localRotation = Quaternion.Euler(0, 0, 0);
        card.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    /// <summary>
    /// Sets the card.
    /// </summary>
    /// <param name='cardIndex'>
    /// Card index.
    /// </param>
    [ExecuteInEditMode]
    public void SetCard(int cardIndex)
    {
        if (card == null)
        {
            return;
        }

        // Reapplies the stored tint to both faces, which undoes any colour change from an earlier
        // round.
        card.SetCardColor(cardColor);
        back.SetCardColor(cardColor);
        CardIndex = cardIndex;
        card.SetIndex(cardIndex);
    }

    public void ShowFrontCard(bool showFront)
    {
        CommonTools.SetActive(card.gameObject, showFront);
        CommonTools.SetActive(back.gameObject, !showFront);
    }

    /// <summary>
    /// Gets the index of the card.
    /// </summary>
    /// <returns>
    /// The card index.
    /// </returns>
    public int GetCardIndex()
    {
        return CardIndex;
    }

    /// <summary>
    /// Optionally waits, then restores the back-visible pose and hides the shoe copy before the
    /// flip animation plays.
    /// </summary>
    public IEnumerator CardFlipAnimation(float delay = 0f)
    {
        if (delay > 0)
        {
            yield return Manager.Instance.WaitForSeconds(delay);
        }

        CommonTools.SetActive(back.gameObject, true);
        CommonTools.SetActive(card.gameObject, false);
        CommonTools.SetActive(movingCardFromShoe, false);
        PlayAnimation();
    }

    /// <summary>
    /// Returns the clip length straight away, without adding the delay. For example, with sec 0.5
    /// and a 0.3 clip it returns 0.3, and the deal ends about 0.8 seconds from now.
    /// </summary>
    public float PlayAnimationFromShoeWithDelay(float sec)
    {
        playAnimationFromShoeCoroutine = Manager.Instance.StartJob(PlayAnimationFromShoe(sec));
        return GetAnimationTime();
    }

    /// <summary>
    /// Length of the deal clip from the shoe; 0 when no clip is set.
    /// </summary>
    public float GetAnimationTime()
    {
        return aniClip != null ? aniClip.length : 0f;
    }

    /// <summary>
    /// After the optional wait, the shoe copy is shown. Its animation restarts from the beginning
    /// and the deal sound plays, but only when the animation has clips.
    /// </summary>
    public IEnumerator PlayAnimationFromShoe(float delay = 0f)
    {
        if (delay > 0)
        {
            yield return Manager.Instance.WaitForSeconds(delay);
        }

        CommonTools.SetActive(movingCardFromShoe, true);
        if (movingCardFromShoe != null)
        {
            Animation animation = movingCardFromShoe.GetComponent<Animation>();
            if (animation != null)
            {
                if (animation.GetClipCount() > 0)
                {
                    animation.Stop();
                    animation.Play();

                    Coroutine cor = Manager.Instance.StartJob(animation);

                    AudioSource audioSource = SoundSystem.Instance.PlaySound(BaccaratSound.CardDeal);
                }
            }
        }
    }

    /// <summary>
    /// Cancels a pending delayed deal, then shows the shoe copy and forces its animation to the
    /// last frame, so the card rests where a full deal would leave it.
    /// </summary>
    public void StopAnimationFromShoe()
    {
        Manager.Instance.StopJob(ref playAnimationFromShoeCoroutine);
        CommonTools.SetActive(movingCardFromShoe, true);
        if (movingCardFromShoe != null)
        {
            Animation animation = movingCardFromShoe.GetComponent<Animation>();
            if (animation != null)
            {
                if (animation.GetClipCount() > 0)
                {
                    bool isPlaying = animation.Play();
                    CommonTools.ShowAnimationLastState(animation);
                }
            }
        }
    }

    /// <summary>
    /// Returns without doing anything when there is no face card, no Animation component or no
    /// clips. The flip sound plays only when a clip has been assigned.
    /// </summary>
    public void PlayAnimation()
    {
        if (card == null)
        {
            return;
        }

        Animation animation = gameObject.GetComponent<Animation>();
        if (animation == null)
        {
            return;
        }

        int clipCount = animation.GetClipCount();
        if (clipCount > 0)
        {
            bool isPlaying = animation.Play();
            Coroutine cor = Manager.Instance.StartJob(animation);
            if (cardFlipSound != null)
            {
                AudioSource audioSource = SoundSystem.Instance.PlaySound(cardFlipSound);
            }
        }
    }

    /// <summary>
    /// Hides the shoe copy and jumps this object's animation to its final state without playing it
    /// through.
    /// </summary>
    public void ShowAnimationLastState()
    {
        if (GetComponent<Animation>() == null)
        {
            return;
        }
        CommonTools.SetActive(movingCardFromShoe, false);
        CommonTools.PlayAnimation(GetComponent<Animation>());
        CommonTools.ShowAnimationLastState(GetComponent<Animation>());
    }

    public void ShowUpNumber()
    {
        if (onShowUpNumber != null)
        {
            onShowUpNumber.Invoke();
        }
    }

    public void ShowNumberBG()
    {
        if (onShowNumberBG != null)
        {
            onShowNumberBG.Invoke();
        }
    }

    public bool IsBack()
    {
        return card.IsBack();
    }

    /// <summary>
    /// Clears the card by calling SetCard(-1), which also reapplies the stored tint.
    /// </summary>
    public void Reset()
    {
        SetCard(-1);
    }
}
