/*
 * Base controller for slot-machine scenes, with a lazily found or created singleton. Start
 * disables the pay-table button and resets the buy-chips panel. Startup enables the button, starts
 * the tournament layer if it is one, and opens a tracking group that OnDestroy closes. Tournament
 * mode is checked through SlotMachineCommon throughout: it changes exit destinations, whether
 * standing up is allowed, and which network messages are handled.
 */
using UnityEngine;
using System.Collections;
using TOURNAMENT;
using DrareVo.Common;

namespace SlotMachine.Common
{
	public class SlotMachineBase : GameMain
	{
		#region Field
		protected static SlotMachineBase	instance;

		[SerializeField] protected SlotMachineBuyChips	buyChips;
		[SerializeField] GameObject						payTableButton;
		#endregion

		#region Properties
		public static SlotMachineBase Instance
		{
			get
			{
				// Looks in the scene first, and only builds a new bare object when none exists.
				if (instance == null)
				{
					instance = FindObjectOfType(typeof(SlotMachineBase)) as SlotMachineBase;

					if (instance == null)
					{
						GameObject go = new GameObject("SlotMachine");
						instance = go.AddComponent<SlotMachineBase>();
					}
				}

				return instance;
			}
		}

		/// <summary>
		/// Unlike Instance, this never creates an instance.
		/// </summary>
		public static bool IsActive
		{
			get { return instance != null; }
		}

		protected virtual void OnDestroy()
		{
			if (ZalbeZaMono<UserTracking>.IsActive)
				ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("슬롯 게임", false);

			// Only the current singleton clears the static field, so destroying a stray duplicate
			// does not drop the live one.
			if (instance == this)
				instance = null;
		}

		public SlotMachineBuyChips BuyChips
		{
			get { return buyChips; }
		}
		#endregion

		#region MonoBehaviour Methods
		public override void OnExitConfirmOk(Hashtable data)
		{
			base.OnExitConfirmOk(data);

			if (SlotMachineCommon.IsTournament() &&	! TNMTGameMain.IsGameOver)
				ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("슬롯 토너먼트 게임", "토너먼트 종료");
		}
		#endregion

		#region GameMain - Overrided Methods
		protected override void LoadPrefabs()
		{
			base.LoadPrefabs();

			// The tournament prefab is loaded only when a MenuInitialize child exists, since it is
			// parented under that child's UICameraRoot.
			MenuInitialize	menuInit = gameObject.GetComponentInChildren<MenuInitialize>();
			if (menuInit == null)
				return;

			LoadTournament(menuInit);
		}

		protected virtual void LoadTournament(MenuInitialize menuInit)
		{
			if (SlotMachineCommon.IsTournament() == false)
				return;

			GameObject go = CommonTools.LoadResourceClone<TNMTGameMain>(
				"Prefabs/Tournament",
				menuInit.UICameraRoot
			);

			if (go != null)
				exitConfirmPopup = go.GetComponent<TNMTGameMain>().PopupTNMTExitConfirm;
		}

		protected override void LoadMenu(MenuInitialize menuInit)
		{
			base.LoadMenu(menuInit);

			GameObject	go = null;
			bool		initialized;

			go = CommonTools.LoadResourceClone<SlotMachinePayTableButton>(
				"Prefabs/SlotMachine.PayTable.Button",
				menuInit.AnchorMenuTopRight,
				out initialized
			);
			if (go != null)
			{
				if (!initialized)
					go.GetComponent<MenuSetting>().ApplySettings();

				// Button clicks are sent to this scene object.
				go.GetComponent<UIButtonMessage>().target = gameObject;
			}
		}

		protected override void Start()
		{
			base.Start();

			SlotMachineTools.EnableButton(payTableButton, false);
			BuyChips.Reset();
			Reset();
		}

		protected virtual void Startup()
		{
			SlotMachineTools.EnableButton(payTableButton, true);

			if (SlotMachineCommon.IsTournament())
				TNMTGameMain.Startup();

			ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("슬롯 게임");
		}

		public virtual void Reset()
		{
		}

		public override GamePlayer GetPlayer(int index)							{ return null; }
		public override GamePlayerUI GetPlayerUI(int index)						{ return null; }

		public override void OnUpdateRoomInfo()									{}

		public override void PlayerSitdown(App.Models.ExtendedProfile playerInfo, bool isOnJoin)
		{
			// Only the local player's seat updates the shared money value.
			if (GameDefine.MyUSN == playerInfo.Code)
			{
				GameDefine.IsPlayerMe = true;

				ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney = playerInfo.Amount;
			}

			 /* 슬롯에서는 다른 이벤트들이 밀리는 경우가 있어서 리스트를 업데이트 시켜줌 */
			if (!isOnJoin)
			{
				if (SlotMachineCommon.IsTournament())
					TNMTGameMain.PlayerListRequst();
			}
		}

		public override bool IsEnablePlayerStandUp(int USN)
		{
			if (SlotMachineCommon.IsTournament())
			{
				// During a running tournament standing up is refused; outside tournaments it is
				// always allowed.
				if (!TNMTGameMain.IsGameOver)
					return false;
			}

			return true;
		}

		public override bool IsEnableChangeMyMoneyByOutside()
		{
			return true;
		}

		public override void OnClickExitGame(MSG_DEF reason = MSG_DEF.RESERVE_EXIT, App.Models.Size3D roomID = null, int inviterUSN = 0, App.Models.SeatType inviteeSeatType = 0)
		{
			// Maps exit reasons. A default exit goes to the slot lobby. In a tournament, the slot
			// lobby becomes the tournament lobby, or a plain exit when ReturnToLobby is set.
			if (reason == MSG_DEF.RESERVE_EXIT)
			{
				reason = MSG_DEF.RESERVE_SLOTMACHINE_LOBBY;				//! Change Default Value
			}

			if (reason == MSG_DEF.RESERVE_SLOTMACHINE_LOBBY)
			{
				if (SlotMachineCommon.IsTournament())
				{
					if (!ZalbeZa<TNMTDataPool>.Instance.ReturnToLobby)
						reason = MSG_DEF.RESERVE_TOURNAMENT_LOBBY;
					else
						reason = MSG_DEF.RESERVE_EXIT;
				}
			}

			base.OnClickExitGame(reason, roomID, inviterUSN, inviteeSeatType);
		}

		public override void OnExitRoom(int USN)
		{
			// Local slot state is reset before the base class handles the exit.
			Reset();
			base.OnExitRoom(USN);
		}

		public virtual void PlayDefaultBGM()
		{
		}
		
		public override void OnRcvMsg(App.Models.GroupId groupID, uint tagID, System.IO.MemoryStream stream)
		{
			// Only messages from the tournament group are handled here; all other groups go to the
			// base class.
			if (groupID != App.Models.GroupId.eTnmt)
			{
				base.OnRcvMsg(groupID, tagID, stream);

				return;
			}

			if (!SlotMachineCommon.IsTournament())
				return;

			// Tags other than 1–3 are ignored.
			switch (tagID)
			{
				case 1:	TNMTGameMain.OnRcvGameInfoOnJoin(stream);	break;
				case 2:	TNMTGameMain.OnRcvReconnectGameInfo(stream);	break;
				case 3:	TNMTGameMain.OnRcvTournamentResult(stream);	break;
			}
		}
		#endregion
	}
}
