/*
 * Tracks ten on/off flags for a betting table: five bet zones (Player, PlayerPair, Tie, Banker,
 * BankerPair) and five buttons (Pass, Reset, Deal, Rebet, Double). Callers set flags singly, by
 * group or by BonusKind, read them by index or enum, and turn the whole set into a Switches
 * message. Zone flags go out as booleans and button flags as 0 or 1 integers.
 */
using App.Models;
using System;

namespace BACCARAT
{
	public struct STATES
	{
		/// <summary>
		/// Zone flags, in declaration order, match GetZone indexes 0 to 4.
		/// </summary>
		public bool m_Player;

		public bool m_PlayerPair;

		public bool m_Tie;

		public bool m_Banker;

		public bool m_BankerPair;

		/// <summary>
		/// Button flags, in declaration order, match GetButton indexes 0 to 4.
		/// </summary>
		public bool m_Pass;

		public bool m_Reset;

		public bool m_Deal;

		public bool m_Rebet;

		public bool m_Double;

		public STATES(STATES other)
		{
			this.m_Player = other.m_Player;
			this.m_PlayerPair = other.m_PlayerPair;
			this.m_Tie = other.m_Tie;
			this.m_Banker = other.m_Banker;
			this.m_BankerPair = other.m_BankerPair;
			this.m_Pass = other.m_Pass;
			this.m_Reset = other.m_Reset;
			this.m_Deal = other.m_Deal;
			this.m_Rebet = other.m_Rebet;
			this.m_Double = other.m_Double;
		}

		public static STATES Clone(STATES other)
		{
			return new STATES(other);
		}

		public override bool Equals(object o)
		{
			bool result;
			try
			{
				// Null or a non-STATES object makes the unboxing throw, which is reported as not
				// equal.
				result = (this == (STATES)o);
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public void Clear()
		{
			this.m_Player = false;
			this.m_PlayerPair = false;
			this.m_Tie = false;
			this.m_Banker = false;
			this.m_BankerPair = false;
			this.m_Pass = false;
			this.m_Reset = false;
			this.m_Deal = false;
			this.m_Rebet = false;
			this.m_Double = false;
		}

		public bool IsClear()
		{
			// True only when all ten flags are false, as after Clear or in a default STATES.
			return !this.m_Player && !this.m_PlayerPair && !this.m_Banker && !this.m_BankerPair && !this.m_Tie && !this.m_Pass && !this.m_Reset && !this.m_Deal && !this.m_Rebet && !this.m_Double;
		}

		public void PlayerPair(bool value)
		{
			this.m_PlayerPair = value;
		}

		public void Player(bool value)
		{
			this.m_Player = value;
		}

		public void Tie(bool value)
		{
			this.m_Tie = value;
		}

		public void Banker(bool value)
		{
			this.m_Banker = value;
		}

		public void BankerPair(bool value)
		{
			this.m_BankerPair = value;
		}

		public void AllZones(bool value)
		{
			// The chained assignment gives all five zone flags the same value.
			this.m_PlayerPair = (this.m_Player = (this.m_Tie = (this.m_Banker = (this.m_BankerPair = value))));
		}

		public void Pass(bool value)
		{
			this.m_Pass = value;
		}

		public void Reset(bool value)
		{
			this.m_Reset = value;
		}

		public void Deal(bool value)
		{
			this.m_Deal = value;
		}

		public void Rebet(bool value)
		{
			this.m_Rebet = value;
		}

		public void Double(bool value)
		{
			this.m_Double = value;
		}

		public void AllButtons(bool value)
		{
			// The chained assignment gives all five button flags the same value.
			this.m_Pass = (this.m_Reset = (this.m_Deal = (this.m_Rebet = (this.m_Double = value))));
		}

		public bool GetZone(int zone)
		{
			// Indexes outside 0 to 4 return false rather than throwing, so GetZone(7) is false.
			switch (zone)
			{
			case 0:
				return this.m_Player;
			case 1:
				return this.m_PlayerPair;
			case 2:
				return this.m_Tie;
			case 3:
				return this.m_Banker;
			case 4:
				return this.m_BankerPair;
			default:
				return false;
			}
		}

		/// <summary>
		/// This cast and SetZone's named cases agree only while BonusKind.Player through BankerPair
		/// have the values 0 to 4 in this order.
		/// </summary>
		public bool GetZone(BonusKind zone)
		{
			return this.GetZone((int)zone);
		}

		public bool GetButton(int button)
		{
			// Indexes 5 to 9 repeat the zones offset by 5, so GetButton(8) and GetZone(3) both
			// read m_Banker.
			switch (button)
			{
			case 0:
				return this.m_Pass;
			case 1:
				return this.m_Reset;
			case 2:
				return this.m_Deal;
			case 3:
				return this.m_Rebet;
			case 4:
				return this.m_Double;
			case 5:
				return this.m_Player;
			case 6:
				return this.m_PlayerPair;
			case 7:
				return this.m_Tie;
			case 8:
				return this.m_Banker;
			case 9:
				return this.m_BankerPair;
			default:
				return false;
			}
		}

		public bool GetButton(HandStage button)
		{
			return this.GetButton((int)button);
		}

		public void SetZone(BonusKind zone, bool value)
		{
			// A BonusKind outside these five members leaves every flag unchanged.
			switch (zone)
			{
			case BonusKind.Player:
				this.m_Player = value;
				break;
			case BonusKind.PlayerPair:
				this.m_PlayerPair = value;
				break;
			case BonusKind.Tie:
				this.m_Tie = value;
				break;
			case BonusKind.Banker:
				this.m_Banker = value;
				break;
			case BonusKind.BankerPair:
				this.m_BankerPair = value;
				break;
			}
		}

		public override string ToString()
		{
			return string.Format("[STATES] P:{0}  PP:{1}  T:{2}  B:{3}  BP:{4}  pass:{5} reset:{6}  deal:{7}  rebet:{8}  double:{9}", new object[]
			{
				this.m_Player,
				this.m_PlayerPair,
				this.m_Tie,
				this.m_Banker,
				this.m_BankerPair,
				this.m_Pass,
				this.m_Reset,
				this.m_Deal,
				this.m_Rebet,
				this.m_Double
			});
		}

		public static Switches GetZALDERENMsg(STATES states)
		{
			// Zones map in order to IsVisible, IsLocked, IsHidden, IsFrozen and IsMuted.
			Switches msg = new Switches();
			msg.IsVisible = states.m_Player;
			msg.IsLocked = states.m_PlayerPair;
			msg.IsHidden = states.m_Tie;
			msg.IsFrozen = states.m_Banker;
			msg.IsMuted = states.m_BankerPair;
			int rank;
			// Each button flag becomes 1 when set and 0 otherwise; m_Pass true gives Rank 1.
			if (!states.m_Pass)
			{
				rank = 0;
			}
			else
			{
				rank = 1;
			}
			msg.Rank = rank;
			msg.Priority = ((!states.m_Reset) ? 0 : 1);
			msg.Weight = ((!states.m_Deal) ? 0 : 1);
			msg.Score = ((!states.m_Rebet) ? 0 : 1);
			msg.Bonus = ((!states.m_Double) ? 0 : 1);
			return msg;
		}

		public static bool operator ==(STATES a, STATES b)
		{
			return a.m_Player == b.m_Player && a.m_Banker == b.m_Banker && a.m_PlayerPair == b.m_PlayerPair && a.m_BankerPair == b.m_BankerPair && a.m_Tie == b.m_Tie && a.m_Pass == b.m_Pass && a.m_Reset == b.m_Reset && a.m_Deal == b.m_Deal && a.m_Rebet == b.m_Rebet && a.m_Double == b.m_Double;
		}

		public static bool operator !=(STATES a, STATES b)
		{
			return a.m_Player != b.m_Player || a.m_Banker != b.m_Banker || a.m_PlayerPair != b.m_PlayerPair || a.m_BankerPair != b.m_BankerPair || a.m_Tie != b.m_Tie || a.m_Pass != b.m_Pass || a.m_Reset != b.m_Reset || a.m_Deal != b.m_Deal || a.m_Rebet != b.m_Rebet || a.m_Double != b.m_Double;
		}
	}
}
