/*
 * Shows one tournament ranking entry by switching among TNMTPlayerItem layouts, one per UIStatus
 * value, so that only the layout matching the player's rank is visible. SetPlayerInfo stores a
 * clone of the record and chooses a layout from the rank. SetUIStatus activates that layout and
 * hands over labels and animation state from the previous one. UpdatePlayerInfo and UpdateRank
 * refresh the active layout and play win effects, rank animations and, for the local player,
 * sounds.
 */
using System.Collections;
using System.Collections.Generic;

using App.Models;
using UnityEngine;

namespace TOURNAMENT
{
	[ExecuteInEditMode]
	public class TNMTPlayer : MonoBehaviour
	{
		private const string LP = "[TNMTPlayer.";

		/// <summary>
		/// Each value is used as an index into players, so the array order must match; Max means no
		/// layout.
		/// </summary>
		public enum UIStatus
		{
			_1st,
			Left,
			Right,
			LeftMe,
			RightMe,
			Max
		}

		[SerializeField]
		private TNMTPlayerItem[] players;

		[SerializeField]
		private UIStatus uiStatus = UIStatus.Max;

		/// <summary>
		/// A cloned record whose Priority is compared with GameDefine.MyUSN to identify the local
		/// player.
		/// </summary>
		private TagRecord2 playerInfo;
		public int rank;

		private TNMTPlayerItem current;

		#region Unity methods

		private void Update()
		{
			
		}
		
		#endregion


		/// <summary>
		/// Returns 0 until a record is stored.
		/// </summary>
		public int USN
		{
			get
			{
				if (playerInfo == null)
				{
					return 0;
				}

				return playerInfo.Priority;
			}
		}
		/// <summary>
		/// Indices at or past players.Length are ignored; for example, Max is ignored with five
		/// layouts. Code before the yield runs inside StartCoroutine, so current is already
		/// switched when StartCoroutine returns. The other layouts are hidden a frame later, and
		/// only if the layout changed.
		/// </summary>
		public IEnumerator SetUIStatus(UIStatus uiStatus)
		{
			if (players != null && uiStatus < (UIStatus)players.Length)
			{
				TNMTPlayerItem before = current;
				current = null;
				for (int i = 0; i < players.Length; ++i)
				{
					if (i == (int)uiStatus)
					{
						CommonTools.SetActive(players[i], true);
						current = players[i];
					}
				}

				this.uiStatus = uiStatus;

				if (before != current)
				{
					if (current != null && playerInfo != null)
					{
						// Carries labels and running icon animations over, so switching layouts
						// does not reset what is shown.
						current.CopyUIStatus(playerInfo.Caption, before);
					}

					if (before != null )
					{
						before.Clear();
					}
					yield return null;

					for (int i = 0; i < players.Length; ++i)
					{
						if (i != (int)this.uiStatus)
						{
							CommonTools.SetActive(players[i], false);
						}
					}
				}
				else
				{
					// 동일 유아이 들어오면 스킵
				}
			}
		}

		public void SetPlayerInfo(TagRecord2 playerInfo, int rank)
		{
			SetPlayerInfo(playerInfo);
			this.rank = rank;

			// RankToUIStatus reads playerInfo, so the record must be stored first. Because current
			// is switched synchronously, SetData below fills the new layout.
			StartCoroutine(SetUIStatus(RankToUIStatus(rank)));

			// 랭킹 데이터 설정
			if (current != null)
			{
				current.SetData(playerInfo, rank);
			}
		}

		public void SetPlayerInfo(TagRecord2 playerInfo)
		{
			if (players == null)
			{
				return;
			}

			this.playerInfo = playerInfo.Clone() as TagRecord2;
		}

		/// <summary>
		/// Rank 1 maps to _1st, ranks 2–5 to Left, and rank 6 or higher to Right, using the Me
		/// variants for the local player; rank 0 or below gives Max. Example: the local player at
		/// rank 3 gets LeftMe.
		/// </summary>
		private UIStatus RankToUIStatus(int rank)
		{
			UIStatus uiStatus = UIStatus.Max;

			bool isMe = GameDefine.MyUSN == playerInfo.Priority;
			
			if (rank == 1)
			{
				uiStatus = UIStatus._1st;
			}
			else if (rank >= 2 && rank <= 5)
			{
				uiStatus = (isMe == true ? UIStatus.LeftMe : UIStatus.Left);
			}
			else if (rank >= 6)
			{
				uiStatus = (isMe == true ? UIStatus.RightMe : UIStatus.Right);
			}

			return uiStatus;
		}

		public void Show()
		{
			if (current == null)
			{
				return;
			}

			if (uiStatus == UIStatus.Max)
			{
				return;
			}

			if (uiStatus == UIStatus._1st || uiStatus == UIStatus.Left || uiStatus == UIStatus.LeftMe)
				CommonTools.PlayAnimation(current.GetComponent<Animation>(), "Ranking.Left.In");
			else
				CommonTools.PlayAnimation(current.GetComponent<Animation>(), "Ranking.Right.In");
		}

		public void MoveStart()
		{
		}

		public void MoveEnd()
		{
		}

		public void MoveDown(float moveTime, float offset, bool leftToRight
			, iTween.EaseType startEasyType = iTween.EaseType.linear
			, iTween.EaseType endEasyType = iTween.EaseType.linear)
		{
			for (int i = 0; i < players.Length; ++i)
			{
				StartCoroutine(_MoveDown(players[i], moveTime, offset, leftToRight, startEasyType, endEasyType));
			}
		}

		private IEnumerator _MoveDown(TNMTPlayerItem item, float moveTime, float offset, bool leftToRight
			, iTween.EaseType startEasyType = iTween.EaseType.linear
			, iTween.EaseType endEasyType = iTween.EaseType.linear)
		{
			if (item == null)
			{
				yield break;
			}

			// Example with moveTime 1 and offset 40: the item tweens to local x 40 over 0.5 s,
			// jumps to startX − 40 if leftToRight, then tweens back to its start over 0.5 s and is
			// snapped there.
			Vector3 startPos = item.transform.localPosition;
			float time = moveTime / 2f;
			iTween.MoveTo(item.gameObject, iTween.Hash("isLocal", true, "x", offset, "time", time, "easeType", startEasyType));

			yield return new WaitForSeconds(moveTime - time);

			// iTween update 중 파라미터 갱신이 블가능하여 삭제후 다시 이동
			iTween.Stop(item.gameObject);

			// 오른쪽으로 끌어내려지는 항목을 미리 이동시키기
			if (leftToRight)
			{
				item.transform.localPosition = new Vector3(startPos.x - offset, startPos.y, startPos.z);
			}

			iTween.MoveTo(item.gameObject, iTween.Hash("isLocal", true, "position", startPos, "time", time, "easeType", endEasyType));

			yield return new WaitForSeconds(time);

			item.transform.localPosition = startPos;
		}

		public float LeftDownStart()
		{
			if (current == null)
			{
				return 0;
			}

			CommonTools.PlayAnimation(current.GetComponent<Animation>(), "Ranking.Down.Left.Start");

			// Returns the Animation's clip length so callers can wait for it; returns 0 when no
			// layout is active.
			return current.GetComponent<Animation>().clip.length;
		}

		public float LeftDownEnd()
		{
			if (current == null)
			{
				return 0;
			}

			CommonTools.PlayAnimation(current.GetComponent<Animation>(), "Ranking.Down.Left.End");

			return current.GetComponent<Animation>().clip.length;
		}

		public float RightDownStart()
		{
			if (current == null)
			{
				return 0;
			}

			CommonTools.PlayAnimation(current.GetComponent<Animation>(), "Ranking.Down.Right.Start");

			return current.GetComponent<Animation>().clip.length;
		}

		public float RightDownEnd()
		{
			if (current == null)
			{
				return 0;
			}

			CommonTools.PlayAnimation(current.GetComponent<Animation>(), "Ranking.Down.Right.End");

			return current.GetComponent<Animation>().clip.length;
		}

		public void UpdatePlayerInfo(TagRecord2 playerInfo)
		{
			if (playerInfo == null)
			{
				return;
			}

			SetPlayerInfo(playerInfo);

			if (current != null)
			{
				current.UpdateData(playerInfo);
			}

			// Scans events from newest to oldest and plays only the most recent big, mega or super
			// win. The passed record's list is then cleared, leaving the stored clone untouched,
			// so those events are not replayed.
			LinkedListNode<int> evt = playerInfo.Indices.Last;
			while (evt != null)
			{
				TournamentEvent type = (TournamentEvent)evt.Value;
				
				if (type == TournamentEvent.TNMT_SLOT_BIG_WIN
					|| type == TournamentEvent.TNMT_SLOT_MEGA_WIN
					|| type == TournamentEvent.TNMT_SLOT_SUPER_WIN)
				{
					if (current != null)
					{
						StartCoroutine(current.ShowGameEvent(type));
						break;
					}
				}

				evt = evt.Previous;
			}

			playerInfo.Indices.Clear();
		}

		/// <summary>
		/// A lower number is a better rank. The labels are written before SetUIStatus so that
		/// CopyUIStatus carries the new numbers to the new layout.
		/// </summary>
		public void UpdateRank(int oldRank, int currentRank)
		{
			rank = currentRank;
			
			if (current != null)
			{
				current.UpdateRank(oldRank, currentRank);
			}

			StartCoroutine(SetUIStatus(RankToUIStatus(currentRank)));

			if (current != null)
			{
				// Plays only on entering first place, not while staying there.
				if (currentRank == 1 && oldRank != 1)
				{
					CommonTools.PlayAnimation(current.GetComponent<Animation>(), "Ranking.Top");
				}

				if (currentRank < oldRank)
				{
					current.RankUp();

					// Plays only for the local player and only while the tournament main screen is
					// active.
					if (GameDefine.MyUSN == playerInfo.Priority)
					{
						if (TNMTGameMain.IsActive)
						{
							var audioSource = SoundSystem.Instance.PlaySound(TNMTGameMain.Instance.rankUpSound, 0, false, false, 1.0f);
						}
					}
				}
				else if (currentRank > oldRank)
				{
					current.RankDown();

					if (GameDefine.MyUSN == playerInfo.Priority)
					{
						if (TNMTGameMain.IsActive)
						{
							var audioSource = SoundSystem.Instance.PlaySound(TNMTGameMain.Instance.rankDownSound, 0, false, false, 1.0f);
						}
					}
				}
			}
		}

		public void OnClickPlayer()
		{
			if (playerInfo == null)
			{
				return;
			}

			PopupProfile popup = PopupTools.CreateProfilePopup(PopupTools.Layer.INGAME, playerInfo.Priority);

			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("슬롯 토너먼트 게임", "아바타 클릭");
		}
	}
}
