/*
 * Runs the double-up round that follows a win. Choice asks whether to try, and Question waits
 * until OnClickYesNo stores a pressed button. An accepted try bumps TryDoubleCount and notifies
 * the server; Deal then shows both cards and opens the left one from VideopokerDeck. A High, Swing
 * or Low click stores choiceHighLowSwing, sets the wait state and sends it. Result opens the right
 * card and treats any mismatch with that choice as a loss. The third try that wins leads to the
 * jackpot and restart path, a lower winning try leads back to another double start, and a loss
 * leads to restart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Models;

public class VideopokerGameDouble : MonoBehaviour
{
	// 출력되는 관련 UI
	public VideopokerResultDouble resultScript;
	public UIButton highButton;
	public UIButton swingButton;
	public UIButton lowButton;
	public VideopokerCard cardLeft;
	public VideopokerCard cardRight;
	public UILabel retryMsg;
	public UnityEngine.GameObject[] tryAura;
	public GameObject tryObject;
	public GameObject retryObject;
	public GameObject jackpotObject;

    /// <summary>
    /// Number of double tries accepted so far; it indexes tryAura and selects the button and
    /// jackpot branches.
    /// </summary>
    private int tryDoubleCount = 0;
	private int consecutiveDoubleWinCount = 0;
	private int doubleScore = 0;

    public int TryDoubleCount
    {
        get { return tryDoubleCount; }
        set { tryDoubleCount = value; }
    }

    public int ConsecutiveDoubleWinCount
    {
        get { return consecutiveDoubleWinCount; }
        set { consecutiveDoubleWinCount = value; }
    }

    public int DoubleScore
    {
        get { return doubleScore; }
        set { doubleScore = value; }
    }

    public void Reset()
	{
		TryDoubleCount = 0;
		DoubleScore = 0;

		ResetUI();
		ResetTryAura();

		gameObject.SetActive (false);
	}

	public void ResetUI()
	{
		tryObject.gameObject.SetActive(false);
		retryObject.gameObject.SetActive(false);
		jackpotObject.SetActive(false);

        resultScript.gameObject.SetActive(false);
        highButton.gameObject.SetActive(false);
        swingButton.gameObject.SetActive(false);
        lowButton.gameObject.SetActive(false);
        cardLeft.Reset();
        cardRight.Reset();
    }

	public void ResetTryAura()
	{
		for (int i = 0; i < tryAura.Length; ++i)
		{
			tryAura[i].SetActive(false);
		}
	}

	/// <summary>
	/// Clears the last button and polls each frame; any button passed to OnClickYesNo ends the
	/// wait.
	/// </summary>
	public IEnumerator Question ()
	{
        yesNoButton = null;
		while (yesNoButton == null)
		{
			yield return null;
		}
	}

	public IEnumerator Choice ()
	{
		gameObject.SetActive(true);

		// The first offer shows the try panel. A later one lights aura TryDoubleCount - 1 and
		// shows the next try number; for example, a count of 1 lights tryAura[0] and prints 2.
		if (TryDoubleCount == 0)
		{
			tryObject.gameObject.SetActive(true);
			tryObject.GetComponent <UITweener> ().Play (true);
		}
		else
		{
			ResetTryAura();
			tryAura[TryDoubleCount - 1].SetActive(true);
			retryObject.gameObject.SetActive(true);
			retryObject.GetComponent <UITweener> ().Play (true);

			retryMsg.text = string.Format(SettingSystem.Instance.Localize("Videopoker.RetryMsg"), TryDoubleCount + 1);

			Videopoker.Instance.MG.resultScript.Show (true);
		}

		yield return StartCoroutine(Question());

		// Only the double bonus or next round button accepts the try; any other button slides the
		// panels back out.
		if (yesNoButton == Videopoker.Instance.MG.doubleBonusButton.gameObject || yesNoButton == Videopoker.Instance.MG.nextRoundButton.gameObject)
		{
			// The double BGM starts only on the first accepted try.
			if (TryDoubleCount == 0)
			{
                        Videopoker.Instance.PlayBGM(VideopokerState.VPS_DoubleTry);
			}

			// The count is raised before the server is told, so the following Deal and Result
			// already see the new try number.
			TryDoubleCount++;
			Videopoker.Instance.MG.resultScript.Show (false);
			Videopoker.Instance.HP.StartDoubleGame(VideopokerDefine.JACKPOT_DELAY);

			Videopoker.Instance.State = VideopokerState.VPS_Wait;
			GameNetwork.Send(GroupId.GAME_VIDEOPOKER, 12u);
		}
		else
		{
			tryObject.GetComponent <UITweener> ().Play (false);
			retryObject.GetComponent <UITweener> ().Play (false);
		}
	}

	public IEnumerator Deal ()
	{
		ResetUI();

		// Both cards start their show animation together, and the wait uses the right card's clip
		// length; the left card is then opened with the next card from the deck.
		float delay = Videopoker.Instance.MG.ShowCards(false);

        cardLeft.ShowCard (true);
		yield return new WaitForSeconds ((delay = cardRight.ShowCard (true)));

		int Card = VideopokerDeck.Pop();
		yield return new WaitForSeconds ((delay = cardLeft.Open (Card)));

		highButton.gameObject.SetActive(true);
		swingButton.gameObject.SetActive(true);
		lowButton.gameObject.SetActive(true);
	}

	public IEnumerator Result (bool onReconnect = false)
	{
		// After a reconnect the button tween for the current try count is replayed, and
		// DoubleScore below is not recomputed.
		if (onReconnect)
		{
			if (TryDoubleCount == 1)
			{
				Videopoker.Instance.MG.doubleBonusButton.GetComponent <UITweener> ().Play (true);
			}

			if (TryDoubleCount == 2)
			{
				Videopoker.Instance.MG.nextRoundButton.GetComponent <UITweener> ().Play (true);
			}

			if (TryDoubleCount == 3)
			{
				Videopoker.Instance.MG.nextRoundButton.GetComponent <UITweener> ().Play (true);
			}
		}

		int Card = VideopokerDeck.Pop();
		yield return new WaitForSeconds (cardRight.SlowOpen (Card));

		VideopokerLogic.RankDouble Result = VideopokerLogic.ResultDouble (cardLeft.Index, cardRight.Index);

        // Any rank that differs from the player's pick counts as a loss; for example, a pick of
        // High against a Low result becomes Lost.
        if (Result != choiceHighLowSwing)
        {
            ResetTryAura();

            Result = VideopokerLogic.RankDouble.Lost;
        }

		if (!onReconnect)
		{
			DoubleScore = VideopokerLogic.DoubleScore(Result, DoubleScore);
		}

		if (Result == VideopokerLogic.RankDouble.Lost)
		{
			Videopoker.Instance.MG.doubleBonusButton.GetComponent <UITweener> ().Play (false);
			Videopoker.Instance.MG.nextRoundButton.GetComponent <UITweener> ().Play (false);
			Videopoker.Instance.MG.payoutButton.GetComponent <UITweener> ().Play (false);

			float resultAnimationTime = resultScript.Result(Result);

            Videopoker.Instance.OnResult(true, true);

			Videopoker.Instance.MG.resetButton.GetComponent <UITweener> ().Play (false);
			Videopoker.Instance.MG.dealButton.GetComponent <UITweener> ().Play (false);

			// A loss clears the win streak. The state moves to restart after the animation only if
			// it is still the double result state.
			consecutiveDoubleWinCount = 0;

			yield return new WaitForSeconds (resultAnimationTime);

			if (Videopoker.Instance.State == VideopokerState.VPS_ResultDouble)
			{
				Videopoker.Instance.State = VideopokerState.VPS_Restart;
			}
		}
		else
		{
			consecutiveDoubleWinCount++;

			// A win on the third or later try shows the result, plays the pot win and schedules a
			// restart after JACKPOT_DELAY (6 seconds). The reset and deal buttons are hidden after
			// the next round button's tween duration.
			if(TryDoubleCount >= 3)
			{
				float resultAnimationTime = resultScript.Result(Result);

                Videopoker.Instance.OnResult(true, true);

				yield return new WaitForSeconds (resultAnimationTime);

				jackpotObject.SetActive(true);
				float delay = Videopoker.Instance.MG.potScript.Win();

				float delay2 = Videopoker.Instance.MG.nextRoundButton.GetComponent<UITweener>().duration;

				Videopoker.Instance.MG.nextRoundButton.GetComponent <UITweener> ().Play (false);
				Videopoker.Instance.MG.payoutButton.GetComponent <UITweener> ().Play (false);
				StartCoroutine(Videopoker.Instance.NextState(VideopokerState.VPS_Restart, VideopokerDefine.JACKPOT_DELAY));

				yield return new WaitForSeconds (delay2);

				Videopoker.Instance.MG.resetButton.GetComponent <UITweener> ().Play (false);
				Videopoker.Instance.MG.dealButton.GetComponent <UITweener> ().Play (false);
			}
			else
			{
                SoundSystem.Instance.PlaySound(Videopoker.Instance.winSound);

                yield return new WaitForSeconds (resultScript.Result(Result));

				// The wait before showing the next round and payout buttons is the duration of the
				// tween played for this try: the double bonus tween on try 1, the reset tween on
				// try 2, and none otherwise.
				float delay = 0.0f;

				if (TryDoubleCount == 1)
				{
					delay = Videopoker.Instance.MG.doubleBonusButton.GetComponent <UITweener> ().duration;

					Videopoker.Instance.MG.doubleBonusButton.GetComponent <UITweener> ().Play (false);
					Videopoker.Instance.MG.resetButton.GetComponent <UITweener> ().Play (true);
				}

				if (TryDoubleCount == 2)
				{
					delay = Videopoker.Instance.MG.resetButton.GetComponent <UITweener> ().duration;

					Videopoker.Instance.MG.resetButton.GetComponent <UITweener> ().Play (true);
				}

				// The next double start is scheduled after DOUBLEGAME_DELAY (0.2 seconds), while
				// the button tweens continue in this coroutine.
				StartCoroutine(Videopoker.Instance.NextState(VideopokerState.VPS_DoubleStart, VideopokerDefine.DOUBLEGAME_DELAY));

				yield return new WaitForSeconds (delay);

				Videopoker.Instance.MG.nextRoundButton.GetComponent <UITweener> ().Play (true);

				Videopoker.Instance.MG.payoutButton.GetComponent <UITweener> ().Play (true);
			}
		}
	}

	/// <summary>
	/// Same card comparison as Result, but it leaves DoubleScore and the win streak untouched. A
	/// win below three tries returns to the double try state and offers Choice again.
	/// </summary>
	public IEnumerator ResultOnDoubleTryState()
	{
		int Card = VideopokerDeck.Pop();
		yield return new WaitForSeconds (cardRight.SlowOpen (Card));

		VideopokerLogic.RankDouble Result = VideopokerLogic.ResultDouble (cardLeft.Index, cardRight.Index);

        if (Result != choiceHighLowSwing)
        {
            ResetTryAura();
            Result = VideopokerLogic.RankDouble.Lost;
        }

		if (Result == VideopokerLogic.RankDouble.Lost)
		{
            float resultAnimationTime = resultScript.Result(Result);

            Videopoker.Instance.OnResult(true, true);

            yield return new WaitForSeconds (resultAnimationTime);

			if (Videopoker.Instance.State == VideopokerState.VPS_ResultDouble)
			{
				Videopoker.Instance.State = VideopokerState.VPS_Restart;
			}
		}
		else
		{
			if(TryDoubleCount >= 3)
			{
				float resultAnimationTime = resultScript.Result(Result);

                Videopoker.Instance.OnResult(true, true);

                yield return new WaitForSeconds (resultAnimationTime);

				jackpotObject.SetActive(true);
				float delay1 = Videopoker.Instance.MG.potScript.Win();

				StartCoroutine(Videopoker.Instance.NextState(VideopokerState.VPS_Restart, VideopokerDefine.JACKPOT_DELAY));
			}
			else
			{
                Videopoker.Instance.MG.resultScript.gameObject.SetActive(true);
                Videopoker.Instance.MG.resultScript.resultAnimation.gameObject.SetActive(false);
                Videopoker.Instance.MG.resultScript.Show(true);
                
                SoundSystem.Instance.PlaySound(Videopoker.Instance.winSound);

                yield return new WaitForSeconds (resultScript.Result(Result));

				Videopoker.Instance.State = VideopokerState.VPS_DoubleTry;
				StartCoroutine(Choice());
			}
		}
	}

	/// <summary>
	/// Activates the try panel before Choice, which with a count above 0 also shows the retry
	/// panel.
	/// </summary>
	public void ReconnectOnDoubleTryState()
	{
		gameObject.SetActive (true);
		tryObject.gameObject.SetActive(true);

		StartCoroutine(Choice());
	}

	private GameObject yesNoButton = null;

    public void OnClickYesNo(GameObject button)
	{
		yesNoButton = button;
	}

	/// <summary>
	/// Set by the High, Swing and Low handlers and compared against the computed rank in both
	/// result methods.
	/// </summary>
	public VideopokerLogic.RankDouble choiceHighLowSwing;

	public void OnClickHigh()
	{
        choiceHighLowSwing = VideopokerLogic.RankDouble.High;
		Videopoker.Instance.State = VideopokerState.VPS_Wait;
		// Sends the pick as its integer value and waits for the server, which is why the state is
		// set to wait first.
		GameNetwork.Send(GroupId.GAME_VIDEOPOKER, 14u, (int)choiceHighLowSwing);
	}

	public void OnClickSwing()
	{
        choiceHighLowSwing = VideopokerLogic.RankDouble.Swing;
		Videopoker.Instance.State = VideopokerState.VPS_Wait;
		GameNetwork.Send(GroupId.GAME_VIDEOPOKER, 14u, (int)choiceHighLowSwing);
	}

	public void OnClickLow()
	{
        choiceHighLowSwing = VideopokerLogic.RankDouble.Low;
        Videopoker.Instance.State = VideopokerState.VPS_Wait;
		GameNetwork.Send(GroupId.GAME_VIDEOPOKER, 14u, (int)choiceHighLowSwing);
	}

	/// <summary>
	/// Keyboard shortcuts fire only when the matching button is active and its collider is enabled.
	/// Because of the else-if chain, at most one pick is made per frame, with Space checked first.
	/// </summary>
	protected void Update()
	{
		// Test Input
		if(Input.GetKeyUp(KeyCode.Space))
		{
			if(swingButton.gameObject.activeSelf)
			{
				if(swingButton.GetComponent <Collider>().enabled)
				{
					OnClickSwing();
				}
			}
		}
		else if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			if(highButton.gameObject.activeSelf)
			{
				if(highButton.GetComponent <Collider>().enabled)
				{
					OnClickHigh();
				}
			}
		}
		else if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			if(lowButton.gameObject.activeSelf)
			{
				if(lowButton.GetComponent <Collider>().enabled)
				{
					OnClickLow();
				}
			}
		}
	}
}
