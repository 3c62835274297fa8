using System.Collections;

namespace SlotMachine.Common
{
	/// <summary>
	/// What SlotMachineTypeBase asks of a machine type's reel player, result views, pay table
	/// and logo (each type has its own classes of these, with the same members; TCard and TLine
	/// are the type's card and pay-line classes).
	/// </summary>
	public interface ISlotReelPlayer<TCard, TLine>
	{
		TLine[] Lines { get; }
		TCard[,] FindVisibleCards();
		float ActivatePayLine(TCard[,] resultCards);
		void Reset();
		void UpdateRandom();
		void UpdateResult();
		IEnumerator ShowIntro();
		void Show();
		bool IsPlayReels();
		void PlaySpin();
		void OnPlaySpin();
		void ShowPayLine(bool show);
	}

	public interface ISlotResultWin
	{
		void Reset();
		IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount);
		void PlayTicker(string clipName, long rewardMoney);
	}

	public interface ISlotResultScatter
	{
		void Reset();
		IEnumerator PlayResult(int freeSpinCount);
		void PlayTicker(int freeSpinCount);
	}

	public interface ISlotResultBonus
	{
		void Reset();
		IEnumerator PlayResult(bool playMode);
	}

	public interface ISlotPayTable
	{
		void Reset();
		void Visible(bool show);
	}

	public interface ISlotLogo
	{
		void PlayFever();
		void PlayDefault();
	}

	/// <summary>
	/// What a machine's SlotMachineLogic asks of its machine: its pay lines and whether it is in
	/// free spins.
	/// </summary>
	public interface ISlotMachineType
	{
		int LineCount { get; }
		bool InFreeSpin { get; }
	}
}
