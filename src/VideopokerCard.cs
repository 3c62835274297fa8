/*
 * Drives one card slot on the table. Open, DrawOpen and SlowOpen store the card index, mark the
 * card shown and play an animation, returning its clip length so callers can wait. The face sprite
 * is set separately by OnOpenCard and turned back to the hidden back by OnDrawCard, OnHideCard and
 * Reset. The hold flag is kept only as the active state of holdObject, which clicks toggle and
 * report to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Models;

public class VideopokerCard : MonoBehaviour
{
	public int slotNumber;
	public UIMultiAtlasSprite cardSprite;
	public GameObject holdObject;
	public UISpriteColor cardColor;
	/// <summary>
	/// Keys that act as a shortcut for this card; when null or empty, ShortCut is always false.
	/// </summary>
	public KeyCode[] shortCut;

	private bool showCard = false;
	/// <summary>
	/// Holds the hidden back index until one of the open methods or the Index setter stores a real
	/// card.
	/// </summary>
	private int openIndex = VideopokerDefine.HIDDEN_CARDINDEX;

	public bool ShortCut
	{
		get
		{
			if(shortCut != null)
			{
				foreach(KeyCode eachCode in shortCut)
				{
					// Returns on the first key released this frame, so any one of the listed keys
					// is enough.
					if(Input.GetKeyUp(eachCode))
						return true;
				}
			}

			return false;
		}
	}

	public int Index
    {
        get { return openIndex; }
        set { openIndex = value; }
    }

	/// <summary>
	/// Hold has no field of its own: with holdObject null it reads false and writes are ignored.
	/// </summary>
	public bool Hold
	{
		get
		{
			if(holdObject != null)
			{
				return holdObject.activeSelf;
			}

			return false;
		}
		set
		{
			if(holdObject != null)
			{
				holdObject.SetActive(value);
			}
		}
	}

	public bool IsShown()
	{
		return showCard;
	}

	public void Reset()
	{
		Hold = false;
		showCard = false;

		OnDrawCard();

		gameObject.SetActive(false);
	}

	public void OnOpenCard()
	{
		// Reads openIndex, so it shows the right face only after a card has been stored by an open
		// method or Index.
		cardSprite.spriteName = VideopokerTools.CardSpriteName(openIndex);
	}

	public void OnDrawCard()
	{
		Hold = false;
		cardSprite.spriteName = VideopokerDefine.HIDDEN_CARDNAME;
	}

	public IEnumerator OnHideCard ()
	{
		// Waits until the end of the current frame before turning the card face down.
		yield return new WaitForEndOfFrame();
		Hold = false;
		cardSprite.spriteName = VideopokerDefine.HIDDEN_CARDNAME;
	}

	public float Open(int index)
	{
		showCard = true;
		openIndex = index;

		GetComponent <Animation> ().Play ("card_open");
		return GetComponent <Animation> ().GetClip ("card_open").length;
	}

	public float DrawOpen(int index)
	{
		showCard = true;
		openIndex = index;

		GetComponent <Animation> ().Play ("card_drawopen");
		return GetComponent <Animation> ().GetClip ("card_drawopen").length;
	}

	public float SlowOpen(int index)
	{
		showCard = true;
		openIndex = index;

		GetComponent <Animation> ().Play ("card_slowopen");
		return GetComponent <Animation> ().GetClip ("card_slowopen").length;
	}

	public void ShowCardWithNoAnimation(bool show)
	{
		if(cardColor != null)
		{
			showCard = show;

			// Alpha changes only when it is exactly 0 or 1, and a value in between is left alone;
			// with cardColor null, showCard also stays unchanged.
			if(show && cardColor.color.a == 0f)
				cardColor.color.a = 1f;

			if(!show && cardColor.color.a == 1f)
				cardColor.color.a = 0f;
		}
	}

	public float ShowCard(bool show)
	{
		if (showCard != show)
		{
			// Assigns show to showCard and branches on the new value; the object is activated
			// first so the show clip can play. A call that matches the current state returns 0, so
			// the caller waits for nothing.
			if(showCard = show)
			{
				gameObject.SetActive(true);
				GetComponent<Animation> ().Play ("card_show");
				return GetComponent <Animation> ().GetClip ("card_show").length;
			}

			GetComponent <Animation> ().Play ("card_hide");
			return GetComponent <Animation> ().GetClip ("card_hide").length;
		}
		return 0.0f;
	}

	public float Disable()
	{
		GetComponent<Animation> ().Play ("card_disable");
		return GetComponent <Animation> ().GetClip ("card_disable").length;
	}

	public void OnClick()
	{
		// Clicks are ignored outside the hold state.
		if(Videopoker.Instance.State != VideopokerState.VPS_Hold)
			return;

		// Toggles the hold, then sends the slot number and the new flag as 1 or 0.
		Hold = !Hold;

		SoundSystem.Instance.PlaySound(Videopoker.Instance.lockSound);

		// 홀드컴포넌트
		GameNetwork.Send(GroupId.GAME_VIDEOPOKER, 9u, slotNumber, System.Convert.ToInt32(Hold));
	}
}
