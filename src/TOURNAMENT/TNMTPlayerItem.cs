/*
 * Displays one player's tournament entry: avatar, score, old and current rank, win effects, and
 * free-spin or bonus icons. TNMTPlayer fills it through SetData and UpdateData and triggers its
 * rank animations. When layouts switch, it calls CopyUIStatus on the new item with the old item as
 * source, so labels and running animations continue. Icons appear with a show clip and disappear
 * by playing a hide clip before being deactivated.
 */
using System.Collections;

using App.Models;
using UnityEngine;

namespace TOURNAMENT
{
	public class TNMTPlayerItem : MonoBehaviour
	{
		[SerializeField]
		private UserAvatar avatar;

		[SerializeField]
		private Animator rankAnimator;

		[SerializeField]
		private UILabel oldRankLabel;

		[SerializeField]
		private UILabel currentRankLabel;

		[SerializeField]
		private UILabel scoreLabel;

		[SerializeField]
		private Animation bigWinAni;
		[SerializeField]
		private Animation superWinAni;
		[SerializeField]
		private Animation megaWinAni;
		[SerializeField]
		private Animation bonusAni;
		[SerializeField]
		private Animation scatterAni;

		/// <summary>
		/// Captured in Awake so that ResetPosition can undo any movement.
		/// </summary>
		private Vector3 position = Vector3.zero;

		private string iconShowClipName = "EventGameIconIn";
		/// <summary>
		/// CopyAnimationStatus treats an icon that is playing this clip as already off.
		/// </summary>
		private string iconHideClipName = "EventGameIconOut";

		private void Awake()
		{
			position = transform.localPosition;
		}

		public void SetData(TagRecord2 playerInfo, int rank)
		{
			if (playerInfo == null)
			{
				return;
			}

			UpdateData(playerInfo);
			// Uses the same value for both labels, because a fresh entry has no earlier rank.
			UpdateRank(rank, rank);

			CommonTools.SetActive(bigWinAni, false);
			CommonTools.SetActive(superWinAni, false);
			CommonTools.SetActive(megaWinAni, false);
		}

		public void UpdateData(TagRecord2 playerInfo)
		{
			if (avatar != null)
			{
				avatar.SetAvatar(playerInfo.Caption);
			}

			UpdateScore(playerInfo.Stamp);
			// The record's Bits are read as the current game state, which drives the scatter and
			// bonus icons.
			UpdateFreeSpinBonusGameState((TournamentEvent)playerInfo.Bits);
		}

		public void Clear()
		{
			CommonTools.SetActive(bigWinAni, false);
			CommonTools.SetActive(superWinAni, false);
			CommonTools.SetActive(megaWinAni, false);
			CommonTools.SetActive(bonusAni, false);
			CommonTools.SetActive(scatterAni, false);
		}

		public void ResetPosition()
		{
			transform.localPosition = position;
		}
		
		public void CopyUIStatus(string profileImge, TNMTPlayerItem source)
		{
			if (source == null)
			{
				return;
			}
			
			if (avatar != null)
			{
				avatar.SetAvatar(profileImge);
			}
			
			if (oldRankLabel != null)
			{
				if (source.oldRankLabel != null)
				{
					oldRankLabel.text = source.oldRankLabel.text;
				}
			}
			
			if (currentRankLabel != null)
			{
				if (source.currentRankLabel != null)
				{
					currentRankLabel.text = source.currentRankLabel.text;
				}
			}
			
			if (scoreLabel != null && source.scoreLabel != null)
			{
				scoreLabel.text = source.scoreLabel.text;
			}
			
			CopyAnimationStatus(bigWinAni, source.bigWinAni);
			CopyAnimationStatus(superWinAni, source.superWinAni);
			CopyAnimationStatus(megaWinAni, source.megaWinAni);
			CopyAnimationStatus(bonusAni, source.bonusAni);
			CopyAnimationStatus(scatterAni, source.scatterAni);
		}

		/// <summary>
		/// When source is active and not fading out, plays the same clip on dest and moves it to
		/// the source's playback time; otherwise stops and hides dest. Does nothing if either
		/// argument is null.
		/// </summary>
		private void CopyAnimationStatus(Animation dest, Animation source)
		{
			if (dest != null)
			{
				if (source != null)
				{
					if (source.gameObject.activeSelf && source.clip.name != iconHideClipName)
					{
						var time = CommonTools.PlayAnimation(dest, source.clip.name);
						AnimationState destState = dest[dest.clip.name];
						AnimationState sourceState = source[source.clip.name];
						destState.time = sourceState.time;
					}
					else
					{
						dest.Stop();
						CommonTools.SetActive(dest, false);
					}
				}
			}
		}

		public void UpdateScore(long score)
		{
			MoneyType moneyType = MoneyType.Normal;

			if (scoreLabel != null)
			{
				scoreLabel.text = CommonTools.MoneyFormat(score, moneyType);
			}
		}

		public void UpdateRank(int oldRank, int currentRank)
		{
			if (oldRankLabel != null)
			{
				oldRankLabel.text = oldRank.ToString();
			}

			if (currentRankLabel != null)
			{
				currentRankLabel.text = currentRank.ToString();
			}
		}

		public void RankUp()
		{
			// An inactive item receives no trigger.
			if (!gameObject.activeSelf)
			{
				return;
			}

			if (rankAnimator != null)
			{
				rankAnimator.SetTrigger("Up");
			}
		}

		public void RankDown()
		{
			if (!gameObject.activeSelf)
			{
				return;
			}

			if (rankAnimator != null)
			{
				rankAnimator.SetTrigger("Down");
			}
		}

		/// <summary>
		/// Activates only the chosen win effect among the three, waits for the length returned by
		/// PlayAnimation, then hides it. Any other event plays nothing and waits zero seconds.
		/// </summary>
		public IEnumerator ShowGameEvent(TournamentEvent gameEvent)
		{
			float waitTime = 0;

			Animation ani = null;
			if (gameEvent == TournamentEvent.TNMT_SLOT_BIG_WIN)
			{
				ani = bigWinAni;
			}
			else if (gameEvent == TournamentEvent.TNMT_SLOT_MEGA_WIN)
			{
				ani = megaWinAni;
			}
			else if (gameEvent == TournamentEvent.TNMT_SLOT_SUPER_WIN)
			{
				ani = superWinAni;
			}

			if (ani != null)
			{
				StopCoroutine("ShowGameEvent");
				
				CommonTools.SetActive(bigWinAni, bigWinAni == ani);
				CommonTools.SetActive(superWinAni, superWinAni == ani);
				CommonTools.SetActive(megaWinAni, megaWinAni == ani);
			
				waitTime = CommonTools.PlayAnimation(ani);
			}

			yield return new WaitForSeconds(waitTime);

			CommonTools.SetActive(ani, false);
		}

		/// <summary>
		/// A free spin shows the scatter icon and a bonus game shows the bonus icon; any other
		/// state fades both out.
		/// </summary>
		public void UpdateFreeSpinBonusGameState(TournamentEvent state)
		{
			if (scatterAni != null)
			{
				if (state == TournamentEvent.TNMT_SLOT_FREE_SPIN)
				{
					ShowGameStateAni(scatterAni);
				}
				else
				{
					StartCoroutine(HideGameStateAni(scatterAni));
				}
			}

			if (bonusAni != null)
			{
				if (state == TournamentEvent.TNMT_SLOT_BONUS_GAME)
				{
					ShowGameStateAni(bonusAni);
				}
				else
				{
					StartCoroutine(HideGameStateAni(bonusAni));
				}
			}
		}

		private void ShowGameStateAni(Animation ani)
		{
			if (ani != null)
			{
				// 이미 보여주고 있는 중인지 확인 필요
				if (!ani.gameObject.activeSelf)
				{
					// Playing only from the inactive state keeps repeated updates from restarting
					// the show clip.
					var clipLength = CommonTools.PlayAnimation(ani, iconShowClipName);
				}
			}
		}

		/// <summary>
		/// The hide clip plays and is waited out only if the icon is visible; in every case the
		/// icon ends up inactive.
		/// </summary>
		IEnumerator HideGameStateAni(Animation ani)
		{
			if (ani != null)
			{
				// 이미 보여주고 있는 중인지 확인 필요
				if (ani.gameObject.activeSelf)
				{
					CommonTools.PlayAnimation(ani, iconHideClipName);
					yield return new WaitForSeconds(ani.clip.length);
				}
			}

			CommonTools.SetActive(ani, false);
		}
	}
}
