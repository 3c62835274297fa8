/*
 * A lobby tile for one slot machine: assigning ItemInfo builds a resource code from the game
 * number and category, shows the icon and title from an atlas sprite or a downloaded texture, and
 * toggles the recommend objects. The MinLevel setter, SetItem and the maintenance handler all end
 * in SetEnable, which turns three flags (unlocked, open, under maintenance) into colors, colliders
 * and visible containers. Maintenance updates arrive through an event subscribed in Awake and
 * removed in OnDestroy, and MinLevel's text and lock state come from the player's level.
 */
namespace SlotMachine.Lobby
{
	using System;

	using UnityEngine;

	/// <summary>
	/// 슬롯머신 Lobby Item.
	/// 아이콘 비동기 Download 지원
	/// 비활성화, 활성화 색상 세팅 지원
	/// </summary>
	[ExecuteInEditMode]
	public class SlotMachineLobbyItem : PopupItemBase<App.Models.Size2D>
	{
		[SerializeField]
		private UIMultiAtlasSprite iconSprite;

		[SerializeField]
		private UIMeshShape iconSpriteMeshShape;

		[SerializeField]
		private DownloadTextureEx iconDownloadTexture;

		[SerializeField]
		private UIMeshShape iconDownloadTextureMeshShape;

		[SerializeField]
		private Color disableColor = Color.white;

		[SerializeField]
		private string iconSpritePrefix = "icon_";

		[SerializeField]
		private UIMultiAtlasSprite titleSprite;

		[SerializeField]
		private string titleSpritePrefix = "title_";

		[SerializeField]
		private DownloadTextureEx titleDownloadTexture;

		[SerializeField]
		private GameObject infoContainer;

		[SerializeField]
		private GameObject moneyContainer;

		[SerializeField]
		private UILabel moneyLabel;

		[SerializeField]
		private GameObject statusHot;

		[SerializeField]
		private GameObject statusNew;

		[SerializeField]
		private GameObject lockContainer;

		[SerializeField]
		private UILabel lockLabel;

		[SerializeField]
		private Animation lockAni;

		[SerializeField]
		private AnimationClip lockAniClip;

		[SerializeField]
		private AnimationClip unlockAniClip;

		[SerializeField]
		private GameObject maintenanceContainer;

		[SerializeField]
		private GameObject comingSoonContainer;

		[SerializeField]
		private GameObject[] recommendEnableObjs;

		[SerializeField]
		private GameObject[] recommendDisableObjs;

		/// <summary>
		/// The flag properties below read this record, so they throw if they are used before
		/// ItemInfo is set.
		/// </summary>
		private App.Models.Transfer itemInfo;

		/// <summary>
		/// isOpen, isUnlock and isMaintenance hold the last state given to SetEnable, so each
		/// trigger can change one flag and keep the other two.
		/// </summary>
		private int minLevel = 1;

		private bool isOpen = true;

		private bool isUnlock = false;

		private bool isMaintenance = false;

		private BoxCollider boxCollider;

		public App.Models.Transfer ItemInfo
		{
			get { return this.itemInfo; }
			set
			{
				this.itemInfo = value;
				this.SetItem();
			}
		}

		public uint SSN
		{
			get { return this.itemInfo.Sent; }
		}

		public uint Category
		{
			get { return this.itemInfo.Received; }
		}
		
		public bool IsOpen
		{
			// Case-insensitive: "y" and "Y" are true; any other value, including empty, is false.
			get { return this.itemInfo.Source.ToUpper() == "Y"; }
		}

		public bool IsHot
		{
			get { return this.itemInfo.Destination.ToUpper() == "Y"; }
		}

		public bool IsNew
		{
			get { return this.itemInfo.Checksum.ToUpper() == "Y"; }
		}

		public bool IsRecommend
		{
			get { return this.itemInfo.Protocol.ToUpper() == "Y"; }
		}

		public int MinLevel
		{
			get { return this.minLevel; }
			set
			{
				this.minLevel = value;
				// Unlocked when the player's level is at least the value; e.g. level 10 with
				// MinLevel 10 unlocks, level 9 stays locked.
				this.SetEnable(DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.Level >= value, this.isOpen, this.isMaintenance);

				if (this.lockLabel != null)
					this.lockLabel.text = value.ToString();
			}
		}

		private void Awake()
		{
			// Removed in OnDestroy only while the MaintenanceInfo instance is still active.
			DrareVo.Common.ZalbeZa<MaintenanceInfo>.Instance.OnChangeMaintenanceInfo += this.OnChangeMaintenance;

			this.boxCollider = this.GetComponent<BoxCollider>();
		}

		private void Start()
		{
			// Applies the current maintenance state once; before ItemInfo is set the handler
			// returns at once.
			this.OnChangeMaintenance();
		}

		private void OnDestroy()
		{
			if (DrareVo.Common.ZalbeZa<MaintenanceInfo>.IsActive)
				DrareVo.Common.ZalbeZa<MaintenanceInfo>.Instance.OnChangeMaintenanceInfo -= this.OnChangeMaintenance;
		}

		private void OnEnable()
		{
			// Each time the tile is enabled the unlock clip is replayed and the lock container's
			// collider is turned back on.
			float fTime = CommonTools.PlayAnimation(this.lockAni, this.unlockAniClip.name);
            this.lockContainer.GetComponent<Collider>().enabled = true;
        }

		protected override void SetItem()
		{
			// With no data the tile shows as locked and closed.
			if (this.itemInfo == null)
			{
				this.SetEnable(false, false, this.isMaintenance);
				return;
			}

			this.ItemKey = new App.Models.Size2D();
			this.ItemKey.Width = this.SSN;
			this.ItemKey.Height = this.Category;

			// The enum name needs at least three characters; e.g. a name ending in "ABC" with
			// Category 1 gives "ABC00", because the category is reduced by one and padded to two
			// digits.
			string resCode = ((zalderen.GALVELIOGameSSN)this.SSN).ToString();
			resCode = resCode.Substring(resCode.Length - 3);
			resCode += string.Format("{0:D2}", this.Category - 1);

			this.iconSprite.spriteName = this.iconSpritePrefix + resCode;
			// When the atlas has no valid sprite of that name, the sprite is hidden and the same
			// name is loaded as a download texture instead.
			bool defaultUseSprite = this.iconSprite.isValid;
			CommonTools.SetActive(this.iconSprite, defaultUseSprite);
			CommonTools.SetActive(this.iconDownloadTexture, !defaultUseSprite);

			if (!defaultUseSprite)
				this.iconDownloadTexture.LoadImage(CommonTools.GetDownloadImageName(this.iconSprite.spriteName));

			this.titleSprite.spriteName = this.titleSpritePrefix + resCode;
			bool titleUseSprite = this.titleSprite.isValid;
			CommonTools.SetActive(this.titleSprite, titleUseSprite);
			CommonTools.SetActive(this.titleDownloadTexture, !titleUseSprite);

			if (!titleUseSprite)
				this.titleDownloadTexture.LoadImage(CommonTools.GetDownloadImageName(this.titleSprite.spriteName));

			for (int i = 0; i < this.recommendEnableObjs.Length; i++)
				CommonTools.SetActive(this.recommendEnableObjs[i], this.IsRecommend);

			for (int i = 0; i < this.recommendDisableObjs.Length; i++)
				CommonTools.SetActive(this.recommendDisableObjs[i], !this.IsRecommend);

			// Open comes from the data, while unlock and maintenance keep their current values.
			this.SetEnable(this.isUnlock, this.IsOpen, this.isMaintenance);
		}

		private void SetEnable(bool isUnLock, bool isOpen, bool isMaintenance)
		{
			this.isUnlock = isUnLock;
			this.isOpen = isOpen;
			this.isMaintenance = isMaintenance;

			// A tile is usable only when unlocked, open and not under maintenance; otherwise the
			// mesh shapes turn on, the collider turns off and the disable color is used.
			bool isEnable = (isUnLock && isOpen && !isMaintenance);

			this.iconSpriteMeshShape.enabled = !isEnable;
			this.iconDownloadTextureMeshShape.enabled = !isEnable;

			if (this.boxCollider != null)
				this.boxCollider.enabled = isEnable;

			Color color = isEnable ? Color.white : this.disableColor;
			this.iconSprite.color = color;
			this.iconDownloadTexture.GetComponent<UITexture>().color = color;

			this.titleSprite.color = color;
			bool titleUseSprite = this.titleSprite.isValid;
			// The title is hidden in every disabled state, whichever source it uses.
			CommonTools.SetActive(this.titleSprite, titleUseSprite && isEnable);

			this.titleDownloadTexture.GetComponent<UITexture>().color = color;
			CommonTools.SetActive(this.titleDownloadTexture, !titleUseSprite && isEnable);

			CommonTools.SetActive(this.infoContainer, isOpen);
			CommonTools.SetActive(this.comingSoonContainer, !isOpen);

			// The lock shows only for an open, locked tile with no maintenance; e.g. open, locked
			// and under maintenance shows the maintenance container instead.
			CommonTools.SetActive(this.lockContainer, (!isUnLock && isOpen && !isMaintenance));
			CommonTools.SetActive(this.moneyContainer, isUnLock);
			
			CommonTools.SetActive(this.maintenanceContainer, (isOpen && isMaintenance));

			CommonTools.SetActive(this.statusNew, this.IsNew);
			CommonTools.SetActive(this.statusHot, this.IsHot);
		}

		public void SetBetMoney(long minBetMoney, long maxBetMoney)
		{
			if (this.moneyLabel != null)
				this.moneyLabel.text = string.Format("{0}/{1}", CommonTools.MoneyFormat(minBetMoney), CommonTools.MoneyFormat(maxBetMoney));
		}

		private void OnChangeMaintenance()
		{
			if (this.itemInfo == null)
				return;

			// When the maintenance system is not open, maintenance is cleared; otherwise it is set
			// for games that IsGameOpen reports closed.
			if (DrareVo.Common.ZalbeZa<MaintenanceInfo>.Instance.IsOpen() == false)
				this.SetEnable(this.isUnlock, this.isOpen, false);
			else
				this.SetEnable(this.isUnlock, this.isOpen, !DrareVo.Common.ZalbeZa<MaintenanceInfo>.Instance.IsGameOpen((int)this.SSN));
		}

		public void OnClick()
		{
			// Does nothing unless the lobby instance is active.
			if (SlotMachineLobby.IsActive)
				SlotMachineLobby.Instance.OnClickMachine(this.SSN, this.Category);
		}

		public void OnClickLocked()
		{
			// The lock clip is not restarted while it is still playing, so repeated taps do not
			// reset it.
			if (this.lockAni.IsPlaying(this.lockAniClip.name) == false)
			{
				float fTime = CommonTools.PlayAnimation(this.lockAni, this.lockAniClip.name);
			}
		}
	}
}
