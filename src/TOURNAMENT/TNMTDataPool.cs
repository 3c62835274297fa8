using DrareVo.Common;

namespace TOURNAMENT
{
	/// <summary>
	/// The data of the slot tournament being played. Credit is the tournament's own money, which
	/// slot play spends instead of poker money while a tournament runs (SlotMachineCommon.GameMoney).
	/// The room's eTnmt messages (TNMTGameMain) and the lobby answers (TNMTLobbyMain) fill it; the
	/// on* actions tell the screens of each change.
	/// </summary>
	public class TNMTDataPool : ZalbeZa<TNMTDataPool>
	{
		private long		score;
		private long		remainTime;
		private long		jackpotMoney;
		private int			unreadBoardCount;
		private int			collection;
		private long		startCredit;

		public System.Action<long>	onChangeScore;
		public System.Action<long>	onSetScore;
		public System.Action<long>	onChangeRemainTime;
		public System.Action<long>	onJackpotMoney;
		public System.Action<int>	onUnreadBoardCount;
		public System.Action<int>	onCollection;

		public long Credit { get; set; }

		public EnTnResult Result { get; set; }
		public long ResultScore { get; set; }
		public long PrizeMoney { get; set; }
		/// <summary>The credit on entering the room (the join info); the play starts from it.</summary>
		public long StartCredit { get { return startCredit; } set { startCredit = value; Credit = value; } }
		public int TournamentChannelID { get; set; }
		public long TournamentID { get; set; }

		/// <summary>
		/// Set when the player leaves the tournament for the main lobby; otherwise leaving a
		/// tournament room goes back to the tournament lobby (SlotMachineBase.OnClickExitGame).
		/// </summary>
		public bool ReturnToLobby { get; set; }

		/// <summary>
		/// The score won in this tournament. Adding to it (a win) raises onChangeScore; SetScore
		/// puts a value from the server without the win ticker.
		/// </summary>
		public long Score
		{
			get { return score; }
			set
			{
				if (value == score)
					return;

				score = value;
				if (onChangeScore != null)
					onChangeScore(score);
			}
		}

		public void SetScore(long score)
		{
			this.score = score;
			if (onSetScore != null)
				onSetScore(score);
		}

		/// <summary>Seconds left in the tournament.</summary>
		public long RemainTime
		{
			get { return remainTime; }
			set
			{
				if (value == remainTime)
					return;

				remainTime = value;
				if (onChangeRemainTime != null)
					onChangeRemainTime(remainTime);
			}
		}

		public long JackpotMoney
		{
			get { return jackpotMoney; }
			set
			{
				jackpotMoney = value;
				if (onJackpotMoney != null)
					onJackpotMoney(jackpotMoney);
			}
		}

		/// <summary>Board entries the player has not read yet (the badge on the board button).</summary>
		public int UnreadBoardCount
		{
			get { return unreadBoardCount; }
			set
			{
				unreadBoardCount = value;
				if (onUnreadBoardCount != null)
					onUnreadBoardCount(unreadBoardCount);
			}
		}

		/// <summary>The player's collection count sent with the lobby info.</summary>
		public int Collection
		{
			get { return collection; }
		}

		public void SetCollection(int collection)
		{
			this.collection = collection;
			if (onCollection != null)
				onCollection(collection);
		}

		/// <summary>
		/// Forgets the tournament played (the listeners stay). Called when a tournament room opens
		/// and closes.
		/// </summary>
		public void Clear()
		{
			Credit = 0;
			score = 0;
			remainTime = 0;
			Result = EnTnResult.NONE;
			ResultScore = 0;
			PrizeMoney = 0;
			StartCredit = 0;
			TournamentChannelID = 0;
			TournamentID = 0;
			ReturnToLobby = false;
		}
	}
}
