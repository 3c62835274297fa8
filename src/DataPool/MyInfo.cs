/*
 * Holds the signed-in player's profile, chip balances, level and counters, and notifies listeners
 * through the public Action fields when watched values change. Most money, level and profile
 * setters return early when the new value equals the stored one, so their callbacks fire only on
 * real changes. Several profile properties carry no field of their own and read and write fields
 * of the ContactInfo held in userBaseInfo. EventLog reads USN from MyInfo.Instance when it builds
 * its log request.
 */
using DrareVo.Common;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using App.Models;


namespace DataPool
{
    public class MyInfo : ZalbeZa<MyInfo>
    {
		private long				pokerMoney = 0;
		private long				gostopMoney = 0;
		private long				orgPokerMoney = 0;
		private long				purchasedChips = 0;
		private long				coolTimeBonusRewardChips = 0;
		private long				coolTimeBonusAfterChips = 0;
		/// <summary>
		/// Set by the first Level assignment after construction or Clear; until then the Level
		/// setter neither skips equal values nor reports a level up.
		/// </summary>
		private bool				isLevelInitialized = false;

		private int 				level = 1;
		private int 				levelGrade = 0;
		private bool				levelUp = false;
		private int					coolTimeCount = 0;
		private int					friendCount = 0;

		private byte[]				uploadedImage = null;
		private String				uploadedImagePath = null;
		private String				facebookID = null;
		public System.Action<string> onName;
		public System.Action<long> onPokerMoney;
		public System.Action<long> onGostopMoney;
		public System.Action<int> onLevel;
		public System.Action<int> onLevelGrade;
		public System.Action<int> onLevelUp;
		public System.Action<string> onProfileImage;

		private ContactInfo userBaseInfo = new ContactInfo();

		public System.Action<ContactInfo> onUserBaseInfo;

		public Dictionary<int, StringTable>				SlotChanGroup = new Dictionary<int, StringTable>();

		/// <summary>
		/// Resets only the level state, so the next Level assignment counts as a fresh load.
		/// Balances, profile and counters are kept, and no callback fires.
		/// </summary>
		public void Clear()
		{
			level = 1;
			isLevelInitialized = false;
			levelGrade = 0;
			levelUp = false;
		}

        /// <summary>
        /// A null argument is rejected with false and the stored info stays unchanged. Otherwise
        /// the result of Clone() is stored rather than the caller's reference, and listeners
        /// receive the value returned by GetUserBaseInfo.
        /// </summary>
        public bool SetUserBaseInfo(ContactInfo userBaseInfo)
        {
            if (userBaseInfo == null)
                return false;
			
			this.userBaseInfo = userBaseInfo.Clone() as ContactInfo;
			
			if( onUserBaseInfo != null )
				onUserBaseInfo(this.GetUserBaseInfo());
			return true;
		}

		/// <summary>
		/// Hands out the result of Clone() rather than the stored reference. It returns null when
		/// the stored info is null.
		/// </summary>
		public ContactInfo GetUserBaseInfo()
		{
			if (userBaseInfo == null)
				return null;
			
			return userBaseInfo.Clone() as ContactInfo;
		}

		public string AuthKey
		{
			get; set;
		}

		/// <summary>
		/// Backed by the Email field of userBaseInfo; onName fires only when the value differs.
		/// </summary>
		public string NickName
		{
			get
            {
				return userBaseInfo.Email;
            }
            set
            {
                if( userBaseInfo.Email == value )
                    return;
                userBaseInfo.Email = value;
				if( onName != null )
					onName(userBaseInfo.Email);
            }
		}

		public long PokerMoney
		{
			get
			{
				return pokerMoney;
			}
			set
			{
				if( value == pokerMoney )
					return;
				
				pokerMoney = value;
                if( onPokerMoney != null )
                    onPokerMoney(pokerMoney);
            }
		}

		public long GostopMoney
		{
			get
			{
				return gostopMoney;
			}
			set
			{
				if( gostopMoney == value )
					return;
				
				gostopMoney = value;
                if( onGostopMoney != null )
                    onGostopMoney(gostopMoney);
            }
		}

		/// <summary>
		/// There is no equality check here: every assignment of true fires onLevelUp with the
		/// current level, and assigning false fires nothing.
		/// </summary>
		public bool LevelUp
		{
			get
			{
				return levelUp;
			}
			set
			{
				levelUp = value;
                if( levelUp && onLevelUp != null )
                    onLevelUp(level);
            }
		}

		public long LevelUpReward
		{
			get; set;
		}

		public int Level
		{
			get
			{
				return level;
			}
			// For example, after Clear, Level = 5 stores 5 and fires onLevel(5) only. A later
			// Level = 6 fires onLevel(6) and then, through LevelUp, onLevelUp(6). Level = 4 after
			// that fires onLevel(4) and no level up.
			set
			{
				if (isLevelInitialized)
				{
					if (value == level)
						return;
				}

				bool lvup = false;
				if (isLevelInitialized && level < value)
					lvup = true;
				
				level = value;
				
				isLevelInitialized = true;

            if( onLevel != null )
                onLevel(level);
				if (lvup)
					LevelUp = true;
			}
		}

		public int LevelGrade
		{
			get
			{
				return levelGrade;
			}
			set
			{
				if( value == levelGrade )
					return;
				
				levelGrade = value;
                if( onLevelGrade != null )
                    onLevelGrade(levelGrade);
            }
		}

		/// <summary>
		/// USN, UID, UserType and ProfileImage map to the Kind, Username, Phone and Address fields
		/// of userBaseInfo; only ProfileImage raises a callback.
		/// </summary>
		public int USN
		{
			get
            {
				return userBaseInfo.Kind;
            }
            set
            {
                userBaseInfo.Kind = value;
            }
		}

		public string UID
		{
			get
            {
                return userBaseInfo.Username;
            }
            set
            {
                userBaseInfo.Username = value;
            }
		}

		public string UserType
		{
			set
            {
                userBaseInfo.Phone = value;
            }
			get
            {
                return userBaseInfo.Phone;
            }
		}

		public string ProfileImage
		{
			get
            {
                return userBaseInfo.Address;
            }
            set
            {
                if( userBaseInfo.Address == value )
                    return;
                userBaseInfo.Address = value;
                if( onProfileImage != null )
                    onProfileImage(userBaseInfo.Address);
            }
		}

		public long OrgPokerMoney
		{
			get
			{
				return orgPokerMoney;
			}
			set
			{
				orgPokerMoney = value;
			}
		}

		public long PurchasedChips
		{
			get
			{
				return purchasedChips;
			}
			set
			{
				purchasedChips = value;
			}

		}

		public long CoolTimeBonusRewardChips
		{
			get
			{
				return coolTimeBonusRewardChips;
			}
			set
			{
				coolTimeBonusRewardChips = value;
			}
		}

		public long CoolTimeBonusAfterChips
		{
			get
			{
				return coolTimeBonusAfterChips;
			}
			set
			{
				coolTimeBonusAfterChips = value;
			}
		}

		public int CoolTimeCount
		{
			get
			{
				return coolTimeCount;
			}
			// A negative value is ignored and the previous count is kept; FriendCount follows the
			// same rule.
			set
			{
				if( value < 0 )
					return;
				coolTimeCount = value;
			}
		}

		public int FriendCount
		{
			get
			{
				return friendCount;
			}
			set
			{
				if( value < 0 )
					return;
				friendCount = value;
			}
		}

		public byte[] UploadedImage
		{
			get
			{
				return uploadedImage;
			}
			set
			{
				uploadedImage = value;
			}
		}

		public String UploadedImagePath
		{
			get
			{
				return uploadedImagePath;
			}
			set
			{
				uploadedImagePath = value;
			}
		}

		public String FacebookID
		{
			get
			{
				return facebookID;
			}
			set
			{
				facebookID = value;
			}
		}
	}
}
