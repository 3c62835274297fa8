using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineBonusCard")]
	public class SlotMachineBonusCard : MonoBehaviour
	{
		//===========================================================================
		// Serialized Field
		
		/// <summary>
		/// 배경
		/// </summary>		
		[SerializeField] private UISprite background = null;		
		/// <summary>
		/// 심볼
		/// </summary>
		[SerializeField] private UISprite symbol = null;
		/// <summary>
		/// 심볼 이펙트
		/// </summary>
		[SerializeField] private UISprite[] effectSymbols = null;
		/// <summary>
		/// 선택 컨테이너
		/// </summary>
		[SerializeField] private GameObject selectContainer = null;
		/// <summary>
		/// 피버 컨테이너
		/// </summary>
		[SerializeField] private GameObject feverContainer = null;
		/// <summary>
		/// 금액
		/// </summary>
		[SerializeField] private UILabel money = null;

		/// <summary>
		/// 심볼 이름
		/// </summary>
		[SerializeField] private string symbolName = "Symbol.{0:D2}";
		/// <summary>
		/// 심볼 이펙트 이름
		/// </summary>
		[SerializeField] private string effectSymbolName = "Symbol.{0:D2}.Effect";
		
		//===========================================================================
		// Private Field
		
		/// <summary>
		/// 심볼
		/// </summary>
		private int kind = -1;
		
		/// <summary>
		/// 모음 유무
		/// </summary>
		private bool collected = false;

		//===========================================================================
		// MonoBehaviour		
		
		/// <summary>
		/// 초기화
		/// </summary>
		protected void Awake()
		{			
		}

		//===========================================================================
		// Property
		
		/// <summary>
		/// 슬롯머신
		/// </summary>
		private SlotMachine Machine
		{
			get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; }
		}
		
		/// <summary>
		/// 슬롯머신 로직
		/// </summary>
		private SlotMachineLogic Logic
		{
			get { return SlotMachineLogic.Instance; }
		}
		
		/// <summary>
		/// 심볼
		/// </summary>
		public int Kind
		{
			get { return kind; }
			set
			{
				// 심볼
				kind = value;
				// Kind selects sprites by number, so kind 3 with "Symbol.{0:D2}" gives
				// "Symbol.03"; set Kind before reading Money, which indexes the payout table with
				// kind and fails while it is still -1.
				symbol.spriteName = string.Format(symbolName, kind);
				// Depth follows kind so a higher-numbered symbol draws above a lower one; kind 3
				// draws at depth 4.
				symbol.depth = kind + 1;
				
				if (effectSymbols != null)
				{
					for (int i = 0; i < effectSymbols.Length; ++i)
					{
						effectSymbols[i].spriteName = string.Format(effectSymbolName, kind);
						effectSymbols[i].depth = kind + 1;
					}
				}
				
				// The label shows payout times total bet, so a payout of 5 at a bet of 100 reads
				// 500; it does not refresh when the bet changes until Kind is set again.
				money.text = CommonTools.MoneyFormat(this.Logic.CollectionSymbolPayout[kind] * this.Machine.TotalBetMoney, MoneyCurrency.None);
			}
		}

		/// <summary>
		/// 금액
		/// </summary>
		public long Money
		{
			// Computed on each read from the current bet, so it can differ from the text shown if
			// the bet changed after Kind was set.
			get { return Logic.CollectionSymbolPayout[kind] * Machine.TotalBetMoney; }
		}
		
		/// <summary>
		/// 심볼 모음 유무
		/// </summary>
		public bool Collected
		{
			get { return collected; }
			set { collected = value; }
		}
		
		//===========================================================================
		// Method		
		
		/// <summary>
		/// 초기화
		/// </summary>
		public void Reset()
		{
			this.collected = false;
			// Stopping the clip leaves transforms where the animation left them, so scale and
			// rotation are restored by hand below.
			this.GetComponent<Animation>().Stop();			
			this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			this.transform.localRotation = Quaternion.identity;
			this.symbol.enabled = true;            
			
			if (this.selectContainer != null)
			{
				this.selectContainer.SetActive(false);
			}			
			
			if (this.feverContainer != null)
			{
				this.feverContainer.SetActive(false);
			}
		}

		/// <summary>
		/// 보너스 카드 소개 등장
		/// </summary>
		public float ShowIntro()
        {
            return this.PlayDefaultAnimation("REELPLAYER.Card.Intro");
        }
		
		/// <summary>
		/// 보너스 카드 활성화
		/// </summary>
		public float Activate()
		{
			return this.PlayDefaultAnimation("REELPLAYER.Card.Activate");
		}

		/// <summary>
		/// 보너스 카드 선택
		/// </summary>
		public float Select()
		{			
			return this.PlayDefaultAnimation("REELPLAYER.Card.Select");			
		}
		
		/// <summary>
		/// 보너스 카드 선택
		/// </summary>
		public float SelectQueued()
		{			
			// Queued after whatever is playing, and returns only this clip's length, not the wait
			// before it starts.
			return this.GetComponent<Animation>().PlayQueued("REELPLAYER.Card.Select").length;			
		}
		
		/// <summary>
		/// 추가 스캐터 피버
		/// </summary>
		public float ScatterFever(int count = 0)
		{
			// Counts of 0 and 1 play the first fever clip; 2 and above play the second.
			if (count < 2)
			{
				return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0");
			}
			else
			{
				return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
			}
		}

		/// <summary>
		/// 애니매이션 재생
		/// </summary>
		public float PlayDefaultAnimation(string name)
		{
			// A card without an Animation component or without the named clip returns 0 so callers
			// waiting on the length continue at once.
			if (this.GetComponent<Animation>() == null)
			{
				return 0.0f;
			}

			AnimationClip clip = this.GetComponent<Animation>().GetClip(name);

			if (clip == null)
			{
				return 0.0f;
			}

			bool playing = this.GetComponent<Animation>().Play(name);
			// Returns the clip length at normal speed, which callers use as a wait time.
			return clip.length;
		}

        /// <summary>
        /// 피버 중지
        /// </summary>
        public void StopFever()
        {
            this.GetComponent<Animation>().Stop();

			if (this.feverContainer != null)
			{
            	this.feverContainer.SetActive(false);
			}
        }
	}
}
