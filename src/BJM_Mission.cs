/*
 * Drives the mission board's on-screen sequence: reset hides everything, then the intro plays, the
 * reward is revealed on the looping board, and the round ends with either a fail animation or a
 * success display followed by chip gathering. The coroutines yield waits through JOB.Manager, so a
 * caller can run them one after another. ShowSuccess, ShowChips and GetChips light up only the
 * seats named by each settlement record's PlayerSeatId. ShowOpenReward sets rewardString and
 * labelSize, and UpdateRewardString copies them onto every reward label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Models;



public class BJM_Mission : MonoBehaviour {
	[SerializeField] GameObject introAni;
	[SerializeField] GameObject loopAni;
	[SerializeField] UILabel loopAniLabel;
	[SerializeField] GameObject failAni;
	[SerializeField] UILabel failAniLabel;
	[SerializeField] GameObject successAni;
	[SerializeField] UILabel successAniLabel;
	[SerializeField] GameObject successResult;
	[SerializeField] GameObject successEffect;
	[SerializeField] GameObject chipEffect;
	[SerializeField] AnimationClip chipPlayerShowAni;
	[SerializeField] AnimationClip chipPlayerGetAni;
	/// <summary>
	/// successPlayers and successPlayers2 are parallel per-seat arrays indexed by seat id; one seat
	/// shows its entry in both, and the animation length of successPlayers2[0] times ShowSuccess.
	/// </summary>
	[SerializeField] SuccessPlayer[] successPlayers = new SuccessPlayer[5];
	[SerializeField] SuccessPlayer[] successPlayers2 = new SuccessPlayer[5];
	[SerializeField] GameObject[] chipPlayers = new GameObject[5];
	/// <summary>
	/// Seconds ShowChips waits after starting the chip animations; the default works out to about
	/// 3.33.
	/// </summary>
	[SerializeField] float showChipTime = (10f/3f);
	[SerializeField] int showChipSoundRepeat = 3;
	[SerializeField] float showChipSoundDelay = 1f;
	/// <summary>
	/// Cleared only by ShowFail, so a second ShowFail in the same round exits at once; ResetNewGame
	/// sets it back to true.
	/// </summary>
	private bool isSucceeded = true;
	private string rewardString = string.Empty;
	/// <summary>
	/// Multiplier rewards use BIG_SIZE and money or empty rewards use SMALL_SIZE; the chosen value
	/// becomes the x and y localScale of every reward label.
	/// </summary>
	private float BIG_SIZE = 58;
	private float SMALL_SIZE = 35;
	private float labelSize = 58;

	[System.Serializable]
	private class SuccessPlayer
	{
		public GameObject player;			
		public UILabel rewardLabel;
	}
	

	public bool IsSucceed
	{
		set { isSucceeded = value; }
		get { return isSucceeded; }
	}

	void Start () 
	{
		ResetNewGame();
	}
	/// <summary>
	/// Also called from Start, so the board begins idle with every animation and seat object
	/// inactive.
	/// </summary>
	public void ResetNewGame()
	{
		CommonTools.SetActive(introAni, false);
		CommonTools.SetActive(loopAni, false);
		CommonTools.SetActive(failAni, false);
		CommonTools.SetActive(successAni, false);
		
		CommonTools.SetActive(successResult, false);
		CommonTools.SetActive(successEffect, false);
		CommonTools.SetActive(chipEffect, false);

		for(int i=0; i<successPlayers.Length; ++i)
		{
			CommonTools.SetActive(successPlayers[i].player, false);
		}
		for(int i=0; i<successPlayers2.Length; ++i)
		{
			CommonTools.SetActive(successPlayers2[i].player, false);
		}
		for(int i=0; i<chipPlayers.Length; ++i)
		{
			CommonTools.SetActive(chipPlayers[i], false);
		}
		isSucceeded = true;
		rewardString = string.Empty;
		// Only the fields are reset here; the labels keep their old text and scale until the next
		// ShowOpenReward calls UpdateRewardString.
		labelSize = SMALL_SIZE;
	}
	/// <summary>
	/// Writes the same text and uniform scale to the loop, fail and success labels and to every
	/// per-seat reward label, skipping null entries, so whichever animation is visible shows the
	/// current reward.
	/// </summary>
	void UpdateRewardString()
	{
		if (loopAniLabel != null)
		{
			loopAniLabel.text = rewardString;
			loopAniLabel.transform.localScale = new Vector3(labelSize, labelSize, 1f);
		}
		if (failAniLabel != null)
		{
			failAniLabel.text = rewardString;
			failAniLabel.transform.localScale = new Vector3(labelSize,labelSize, 1f);

		}
		if (successAniLabel != null)
		{
			successAniLabel.text = rewardString;
			successAniLabel.transform.localScale = new Vector3(labelSize, labelSize, 1f);

		}
		for(int i=0; i<successPlayers.Length; ++i)
		{
			if (successPlayers[i] != null)
			{
				if (successPlayers[i].rewardLabel != null)
				{
					successPlayers[i].rewardLabel.text = rewardString;
					successPlayers[i].rewardLabel.transform.localScale = new Vector3(labelSize, labelSize, 1f);
				}
			}
		}
		for(int i=0; i<successPlayers2.Length; ++i)
		{
			if (successPlayers2[i] != null)
			{
				if (successPlayers2[i].rewardLabel != null)
				{
					successPlayers2[i].rewardLabel.text = rewardString;
					successPlayers2[i].rewardLabel.transform.localScale = new Vector3(labelSize, labelSize, 1f);
				}
			}
		}
	}
	public IEnumerator ShowIntro()
	{
		CommonTools.SetActive(introAni, true);

		AudioSource introSnd = SoundSystem.Instance.PlaySound(BJM_Sound.MissionIntro);
		// The wait for the intro clip's length happens only when the intro object has an
		// Animation; otherwise the coroutine ends right after starting the sound.
		if ((introAni != null) && (introAni.GetComponent<Animation>() != null))
			yield return JOB.Manager.Instance.WaitForSeconds(introAni.GetComponent<Animation>().clip.length);
	}
	public IEnumerator ShowOpenReward(int rewardType, long reward)
	{
		// rewardType 0 clears the text, 1 formats money, and 2 shows a multiplier, so reward 3
		// gives "X3" at BIG_SIZE; any other value keeps the previous string and size.
		if (rewardType == 0)
		{
			rewardString = string.Empty;
			labelSize = SMALL_SIZE;
		}
		else if (rewardType == 1)
		{
			rewardString = CommonTools.MoneyFormat(reward);
			labelSize = SMALL_SIZE;
		}
		else if (rewardType == 2)
		{
			rewardString = "X" + reward;
			labelSize = BIG_SIZE;
		}
		UpdateRewardString();
		
		AudioSource cardSnd = SoundSystem.Instance.PlaySound(BJM_Sound.MissionCard);
		
		CommonTools.SetActive(loopAni, true);
		
		// The loop board is turned on one frame before the intro is turned off, so the two never
		// both disappear at once.
		yield return null;
		
		CommonTools.SetActive(introAni, false);
	}
	/// <summary>
	/// Joining during a mission round: the mission board shows with the reward revealed so far
	/// (Rank the reward type, Total the reward), as ShowOpenReward shows it.
	/// </summary>
	public void OnRcvSnapshot(ToggleRecord mission)
	{
		JOB.Manager.Instance.StartJob(ShowOpenReward(mission.Rank, mission.Total));
	}
	public IEnumerator ShowFail()
	{
		// The fail animation plays only on the first call of a round; later calls yield break
		// without touching any object.
		if (isSucceeded == true)
		{
			isSucceeded = false;

			CommonTools.SetActive(failAni, true);
			
			AudioSource failSnd = SoundSystem.Instance.PlaySound(BJM_Sound.MissionFail);

			yield return null;
		}
		else
			yield break;
		
		// The loop board is hidden one frame after the fail animation is shown; the fail object is
		// hidden again once its clip length has passed.
		CommonTools.SetActive(loopAni, false);
		
		if ((failAni != null) && (failAni.GetComponent<Animation>() != null))
			yield return JOB.Manager.Instance.WaitForSeconds(failAni.GetComponent<Animation>().clip.length);

		CommonTools.SetActive(failAni, false);
	}
	/// <summary>
	/// The seat index is checked against each array on its own, so an id that is out of range for
	/// one array still shows the other.
	/// </summary>
	public void ShowSuccessPlayer(int playerIdx)
	{
		if (playerIdx >= 0 && playerIdx < successPlayers.Length)
		{
			CommonTools.SetActive(successPlayers[playerIdx].player, true);
		}
		if (playerIdx >= 0 && playerIdx < successPlayers2.Length)
		{
			CommonTools.SetActive(successPlayers2[playerIdx].player, true);
		}
	}
	/// <summary>
	/// The show clip is assigned before playing, and PlayChipPlayer later swaps in the get clip on
	/// the same Animation component.
	/// </summary>
	void ShowChipPlayer(int playerIdx)
	{
		if (playerIdx >= 0 && playerIdx < chipPlayers.Length)
		{
			if (chipPlayers[playerIdx] != null)
			{
				if (chipPlayers[playerIdx].GetComponent<Animation>() != null)
				{
					chipPlayers[playerIdx].GetComponent<Animation>().clip = chipPlayerShowAni;
					CommonTools.PlayAnimation(chipPlayers[playerIdx].GetComponent<Animation>());
				}
			}
		}
	}
	void PlayChipPlayer(int playerIdx)
	{
		if (playerIdx >= 0 && playerIdx < chipPlayers.Length)
		{
			if (chipPlayers[playerIdx] != null)
			{
				if (chipPlayers[playerIdx].GetComponent<Animation>() != null)
				{
					chipPlayers[playerIdx].GetComponent<Animation>().clip = chipPlayerGetAni;
					CommonTools.PlayAnimation(chipPlayers[playerIdx].GetComponent<Animation>());
				}
			}
		}
	}
	public IEnumerator ShowSuccess(List<SampleRecord> settlements)
	{
		CommonTools.SetActive(successAni, true);
		CommonTools.SetActive(successResult, true);
		CommonTools.SetActive(successEffect, true);
		for (int i = 0; i < settlements.Count; ++i)
			ShowSuccessPlayer(settlements[i].Core.PlayerSeatId);

		AudioSource successSnd = SoundSystem.Instance.PlaySound(BJM_Sound.MissionSuccess);

		yield return null;

		CommonTools.SetActive(loopAni, false);	
		// Four seconds is the fallback when successPlayers2[0].player is null; otherwise the wait
		// matches that object's clip length.
		float playTime = 4f;
		if (successPlayers2[0].player != null)
		{
			playTime = successPlayers2[0].player.GetComponent<Animation>().clip.length;
		}
		yield return JOB.Manager.Instance.WaitForSeconds(playTime);
	}
	public IEnumerator ShowChips(List<SampleRecord> settlements)
	{
		CommonTools.SetActive(chipEffect, true);

		for(int i=0; i<settlements.Count; ++i)
			ShowChipPlayer(settlements[i].Core.PlayerSeatId);

		// Schedules the sound once per repeat, at a delay of i times showChipSoundDelay; with the
		// defaults 3 and 1 it plays at 0, 1 and 2 seconds.
		for (int i = 0; i < showChipSoundRepeat; ++i)
		{
			AudioSource chipSnd = SoundSystem.Instance.PlaySound(BJM_Sound.GatherChip, showChipSoundDelay * i);	
		}

		yield return JOB.Manager.Instance.WaitForSeconds(showChipTime);
	}
	public IEnumerator GetChips(List<SampleRecord> settlements)
	{
		for(int i=0; i<settlements.Count; ++i)
			PlayChipPlayer(settlements[i].Core.PlayerSeatId);

		AudioSource chipsSnd = SoundSystem.Instance.PlaySound(BJM_Sound.GatherChips);

		// GetChips always waits a fixed one second after starting the get animations.
		float showTime = 1f;
		yield return JOB.Manager.Instance.WaitForSeconds(showTime);
	}
}
