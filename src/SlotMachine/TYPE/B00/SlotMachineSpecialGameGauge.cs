using UnityEngine;

namespace SlotMachine.TYPE.B00
{
	/// <summary>
	/// The cutting gauge of the special game: cuts fill it, idle time drains it. The fill falls in
	/// sections (sectionLimits are the upper bounds); the last section is the fever.
	/// </summary>
	public class SlotMachineSpecialGameGauge : MonoBehaviour
	{
		[SerializeField] Transform bar = null;
		[SerializeField] int[] sectionLimits = new int[] { 100, 200, 300 };

		int value = 0;
		bool stopped = false;

		int MaxValue { get { return sectionLimits[sectionLimits.Length - 1]; } }

		public int CurrentSection
		{
			get
			{
				for (int i = 0; i < sectionLimits.Length - 1; i++)
				{
					if (value < sectionLimits[i]) return i;
				}
				return sectionLimits.Length - 1;
			}
		}

		public bool IsFever { get { return CurrentSection == sectionLimits.Length - 1; } }

		public bool IsNoMoreDecrease { get { return value <= 0; } }

		public void Reset()
		{
			value = 0;
			stopped = false;
			UpdateBar();
		}

		public void Increase(int amount)
		{
			if (stopped) return;
			value = Mathf.Min(value + amount, MaxValue);
			UpdateBar();
		}

		public void Decrease(int amount)
		{
			if (stopped) return;
			value = Mathf.Max(value - amount, 0);
			UpdateBar();
		}

		public void Stop()
		{
			stopped = true;
		}

		void UpdateBar()
		{
			if (bar == null) return;
			Vector3 scale = bar.localScale;
			bar.localScale = new Vector3((float)value / MaxValue, scale.y, scale.z);
		}
	}
}
