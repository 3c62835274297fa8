/*
 * Pops up a "buy chips" panel when the player cannot cover a bet, and closes it after a verified
 * purchase. In-app purchase callbacks are registered in Awake and removed in OnDestroy.
 * NotEnoughMoney is the check callers make before betting. Reset hides the panel and closes its
 * tracking group, which NotEnoughMoney opens.
 */
using DrareVo.Common;
using DrareVo.Network;
using UnityEngine;

namespace SlotMachine.Common
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/Common/SlotMachineBuyChips")]
	public class SlotMachineBuyChips : MonoBehaviour
	{
		#region Field
		[SerializeField] Animation	showFx;
		[SerializeField] GameObject	button;
		#endregion

		#region MonoBehaviour Methods
		void Awake()
		{
			NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseCancel", OnPurchaseCancel);
			NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseFail", OnPurchaseFail);
			NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);
		}

		void OnDestroy()
		{
			// Removal only happens while the purchase singleton still exists.
			if (NmZalderenMonoSingleton<InAppBuy>.IsActive)
			{
				NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseCancel", OnPurchaseCancel);
				NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseFail", OnPurchaseFail);
				NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);
			}
		}
		#endregion

		#region Methods
		public void Reset()
		{
			ResetButton();

			gameObject.SetActive(false);
			if (button != null)
				button.SetActive(false);

			ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("슬롯 상단우측 BuyChips 버튼", false);
		}

		private void ResetButton()
		{
			SlotMachineTools.EnableButton(button, true);
		}

		public bool NotEnoughMoney(long betMoney)
		{
			// Tournaments never block a bet here, whatever the balance.
			if (SlotMachineCommon.IsTournament())
				return false;

			// An exactly equal balance is enough. When the balance is short, the more-chips popup
			// and the tracking event fire on every call, even if the panel is already showing.
			if (ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney < betMoney)
			{
				PopupTools.CreateIngameMorechipsPopup(
					PopupTools.Layer.INGAME,
					ZalbeZa<GameDataMan>.Instance.GetGSSN(),
					ZalbeZa<GameDataMan>.Instance.GetRoomCategory()
				);

				ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("슬롯 상단우측 BuyChips 버튼");

				// Already visible: still reports the shortfall but does not replay the open
				// animation.
				if (gameObject.activeSelf)
					return true;

				gameObject.SetActive(true);

				if (button != null)
					button.SetActive(true);

				ResetButton();

				if (showFx != null)
					showFx.Play("UI.BuyChips.Open");

				return true;
			}

			return false;
		}

		public void OnClickBuyChips()
		{
			PopupTools.CreateShopPopup(PopupTools.Layer.INGAME);

			ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("슬롯 상단우측 BuyChips 버튼", "Buy Chips 버튼");
		}
		#endregion

		#region In-App-Purchase Callback Methods
		void OnPurchaseCancel(object message)
		{
		}

		void OnPurchaseFail(object message)
		{
		}

		void OnPurchaseVerify(object message)
		{
			// Only a visible panel plays the close animation; the panel is not deactivated here.
			if (!gameObject.activeSelf)
				return;

			if (showFx != null)
				showFx.Play("UI.BuyChips.Close");
		}
		#endregion
	}
}
