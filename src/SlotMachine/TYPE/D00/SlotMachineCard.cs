using UnityEngine;
using System.Collections;
using SlotMachine.Common;

namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// 슬롯게임 카드
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineCard")]
	public class SlotMachineCard : MonoBehaviour
	{
		/// <summary>
		/// 배경
		/// </summary>
		[SerializeField]
		private UISprite background = null;

		/// <summary>
		/// 그림패널
		/// </summary>
		[SerializeField]
		private UISprite symbol = null;

		/// <summary>
		/// 선택됨
		/// </summary>
		[SerializeField]
		private GameObject selectContainer = null;

		/// <summary>
		/// 피버발동중
		/// </summary>
		[SerializeField]
		private GameObject feverContainer = null;

		/// <summary>
		/// 애니메이션이 재생되는 루트
		/// 이름・위치・회전・크기는 카드와 동일
		/// </summary>
		[SerializeField]
		private GameObject animationContainer = null;

		/// <summary>
		/// 평상시 애니메이션이 재생되는 루트
		/// 
		/// - Select, Fever, Animation가 활성화되어 있는 경우 Activate 되지 않습니다.
		/// - 이름・위치・회전・크기는 카드와 동일
		/// </summary>
		[SerializeField]
		private GameObject idleContainer = null;

		/// <summary>
		/// 카드의 심볼에 포함되는 접두사
		/// 
		/// 심볼명 = 접두사 + 종류2("00"~"99") ∴ 예. "symbol.01"
		/// </summary>
		[SerializeField]
		private string symbolPrefix = "card.";

		/// <summary>
		/// 종류 (-1: 없음)
		/// </summary>
		private int kind = -1;

		/// <summary>
		/// 카드 애니메이션
		/// </summary>
		private GameObject cardAnimation = null;

		/// <summary>
		/// 평상시 카드 애니메이션
		/// </summary>
		private GameObject cardIdleAnimation = null;

		/// <summary>
		/// 평상시 카드 애니메이션 길이
		/// </summary>
		private float cardIdleAnimationLength = 0f;

		/// <summary>
		/// 미리보기 애니메이션 코루틴
		/// </summary>
		private Coroutine cardIdleAnimationCoroutine = null;

		/// <summary>
		/// 평상시 카드 애니메이션 심볼
		/// </summary>
		private UISprite[] cardIdleSprite = null;

		/// <summary>
		/// 블러 처리
		/// </summary>
		private UIMeshBlur blur = null;

		/// <summary>
		/// 초기화
		/// </summary>
		protected void Awake()
		{
			// The blur component is optional; the Blur property reads false and ignores writes
			// when it is missing.
			if (this.symbol != null)
			{
				this.blur = this.symbol.gameObject.GetComponent<UIMeshBlur>();
			}
		}

		/// <summary>
		/// 로직
		/// </summary>
		private SlotMachineLogic Logic
		{
			get
			{
				return SlotMachineLogic.Instance;
			}
		}

		/// <summary>
		/// 슬롯머신
		/// </summary>
		private SlotMachine Machine
		{
			get
			{
				return SlotMachineBase.Instance as SlotMachine;
			}
		}

		/// <summary>
		/// 스프라이트 기본사이즈*로컬스케일
		/// </summary>
		public Vector2 Size
		{
			get
			{
				// Size is the background's relative size scaled by its own local scale, so a
				// 100x50 sprite at scale 2 reports 200x100.
				return new Vector2(this.background.relativeSize.x * this.background.cachedTransform.localScale.x, this.background.relativeSize.y * this.background.cachedTransform.localScale.y);
			}
		}

		/// <summary>
		/// 종류 (-1: 없음)
		/// </summary>
		public int Kind
		{
			get
			{
				return this.kind;
			}

			set
			{
				this.kind = value;
				// Kind 3 with the default prefix gives "card.03"; values above 99 produce three
				// digits.
				this.symbol.spriteName = this.symbolPrefix + this.kind.ToString("00");
				// Depth tracks kind so higher kinds draw above lower ones; depth 0 stays reserved
				// for the background.
				this.symbol.depth = this.kind + 1;		// 나중에 그리는 번호가 위에 그려짐, 0번은 배경이라서 최저가 1부터

				// 픽셀 퍼펙트
				this.symbol.MakePixelPerfect();
			}
		}

		/// <summary>
		/// 그림 패널
		/// </summary>
		public UISprite Symbol
		{
			get
			{
				return this.symbol;
			}
		}

		/// <summary>
		/// 블러
		/// </summary>
		public bool Blur
		{
			get
			{
				if (this.blur != null)
				{
					return this.blur.Blur;
				}
				return false;
			}

			set
			{
				if (this.blur != null)
				{
					this.blur.Blur = value;
				}
			}
		}

		/// <summary>
		/// 리셋
		/// </summary>
		public IEnumerator Reset()
		{
			// 애니메이션 중지
			ParticleSystem[] particleList = GetComponentsInChildren<ParticleSystem>(true);
			for (int i = 0; i < particleList.Length; ++i)
			{
				particleList[i].Clear();
			}

			// 그림
			this.Idle();

			// 사이즈 초기화
			this.transform.localScale = new Vector3(1f, 1f, 1f);

			// 방향 초기화
			this.transform.localRotation = Quaternion.identity;

			// 그림 활성화
			this.symbol.enabled = true;

			// 선택 비활성화
			if (this.selectContainer != null)
			{
				this.selectContainer.SetActive(false);
			}

			// 피버 비활성화
			if (this.feverContainer != null)
			{
				this.feverContainer.SetActive(false);
			}

			// 카드 애니메이션 정리
			if (this.cardAnimation != null)
			{
				Destroy(this.cardAnimation);
				this.cardAnimation = null;
			}

			// 미리보기 애니메이션 정리
			if (this.cardIdleAnimationCoroutine != null)
			{
				this.StopCoroutine(this.cardIdleAnimationCoroutine);
				this.cardIdleAnimationCoroutine = null;
			}
			// Waiting one frame lets a destroyed idle coroutine finish before its spawned idle
			// animation object is destroyed.
			yield return null;
			// Destroy only when no idle coroutine was restarted during the frame wait, so a
			// freshly started idle animation is kept.
			if (this.cardIdleAnimationCoroutine == null && this.cardIdleAnimation != null)
			{
				Destroy(this.cardIdleAnimation);
				this.cardIdleAnimation = null;
			}
		}

		/// <summary>
		/// 등장
		/// </summary>
		public float ShowIntro()
		{
			return PlayDefaultAnimation("REELPLAYER.Card.Intro");
		}

		/// <summary>
		/// 발동 준비
		/// 
		/// Select, Fever, Animation가 활성화되어 있는 경우 Activate 되지 않습니다.
		/// - 이것은 특성상 수시로 Activate 된 상태로 나타나므로, 조건이 바뀔때 Activate를 호출해야 합니다.
		/// - Select가 중복으로 호출되지 않도록 주의해 주세요.
		/// </summary>
		public float Activate()
		{
			return PlayDefaultAnimation("REELPLAYER.Card.Activate");
		}

		/// <summary>
		/// 평상시 이모션
		/// </summary>
		public void IdleAnimation()
		{
			PlayCardIdleAnimation();
		}

		/// <summary>
		/// 선택
		/// </summary>
		public float Select()
		{
			// 평상시 애니메이션 해제
			DisableCardIdleAnimation();

			// 가라 애니메이션 재생
			PlayCardAnimation();

			return PlayDefaultAnimation("REELPLAYER.Card.Select");
		}

		/// <summary>
		/// 스캐터 당첨·보너스 당첨
		/// </summary>
		public float MadeScatter()
		{
			// 가라 애니메이션 재생
			PlayCardAnimation();

			return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2");
		}

		/// <summary>
		/// 스캐터 당첨·보너스 당첨
		/// </summary>
		public float MadeBonus()
		{
			// 가라 애니메이션 재생
			PlayCardAnimation();

			return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2");
		}

		/// <summary>
		/// 스캐터 당첨 모여라
		/// </summary>
		/// <param name='count'>개수</param>
		public float ScatterFever(int count)
		{
			// Below the threshold for pay index 10 the smaller scatter animation plays, at or
			// above it the larger one.
			if (count < SlotMachineLogic.Instance.PayCount(10))
			{
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0");
			}
			else
			{
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
			}
		}

		/// <summary>
		/// 보너스 당첨 모여라
		/// </summary>
		/// <param name='count'>개수</param>
		public float BonusFever(int count)
		{
			// Same split as scatter, using the threshold for pay index 11.
			if (count < SlotMachineLogic.Instance.PayCount(11))
			{
				return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.0");
			}
			else
			{
				return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.1");
			}
		}

		/// <summary>
		/// 평상시 일어나는 카드의 애니메이션 녀석
		/// </summary>
		public void Idle()
		{
			// Without an idle clip the card simply stops all animation.
			if (this.GetComponent<Animation>().GetClip("REELPLAYER.Card.Idle") == null)
			{
				this.GetComponent<Animation>().Stop();
				return;
			}
			if (!this.GetComponent<Animation>().IsPlaying("REELPLAYER.Card.Idle"))
			{
				// A random start time desynchronises the idle loop between cards so they do not
				// move in step.
				this.PlayDefaultAnimation("REELPLAYER.Card.Idle", UnityEngine.Random.Range(0, this.GetComponent<Animation>().GetClip("REELPLAYER.Card.Idle").length));
			}
		}

		/// <summary>
		/// 기본 애니메이션 재생
		/// </summary>
		/// <param name='name'>애니메이션 이름</param>
		/// <param name='start'>재생 시각 (매끈하게 하기위해서 처음 시각을 갈아치우고 싶은도록)</param>
		public float PlayDefaultAnimation(string name, float start = 0f)
		{
			if (this.GetComponent<Animation>() == null)
			{
				return 0f;
			}

			AnimationClip clip = this.GetComponent<Animation>().GetClip(name);
			if (clip == null)
			{
				return 0f;
			}
			bool r = this.GetComponent<Animation>().Play(name);
			// Time is only overridden when non-zero, so a normal call starts the clip from the
			// beginning.
			if (start != 0f)
			{
				this.GetComponent<Animation>()[name].time = start;
			}

			// Callers use the returned clip length as a wait time; 0 means nothing was played.
			return clip.length;
		}

		/// <summary>
		/// 카드가 발동하면 내가 오! 해서 나타나는 애니메이션 보여주기
		/// </summary>
		private void PlayCardAnimation()
		{
			if (this.cardAnimation != null)
			{
				Destroy(this.cardAnimation);
				this.cardAnimation = null;
			}

			// Kind indexes the prefab array directly, so it must be a valid index and not -1 when
			// a card is selected or wins.
			GameObject prefab = this.Machine.ReelPlayer.PrefabCardAnimation[this.Kind];
			if (prefab != null)
			{
				GameObject parent = (this.animationContainer != null) ? this.animationContainer.gameObject : this.gameObject;

				// 원본 그림 끄기
				this.symbol.enabled = false;

				this.cardAnimation = NGUITools.AddChild(parent, prefab);
			}
		}

		/// <summary>
		/// 평상시에 보여주는 카드의 애니메이션
		/// </summary>
		private void PlayCardIdleAnimation()
		{
			if (this.Machine.ReelPlayer.PrefabCardIdleAnimation == null)
			{
				return;
			}

			if (this.idleContainer == null)
			{
				return;
			}

			// 코루틴이 진행중이라면 중지
			if (this.cardIdleAnimationCoroutine != null)
			{
				this.StopCoroutine(this.cardIdleAnimationCoroutine);
			}
			this.cardIdleAnimationCoroutine = null;

			// 카드 애니메이션이 이미 있으면 갈아치우기
			if (this.cardIdleAnimation != null)
			{
				Destroy(this.cardIdleAnimation);
				this.cardIdleAnimation = null;
			}

			// Kinds beyond the configured idle prefabs get no idle animation; the old one is
			// already removed at this point.
			if (this.Kind >= this.Machine.ReelPlayer.PrefabCardIdleAnimation.Length)
			{
				return;
			}

			GameObject prefab = this.Machine.ReelPlayer.PrefabCardIdleAnimation[this.Kind];
			if (prefab == null)
			{
				return;
			}

			this.cardIdleAnimation = NGUITools.AddChild(this.idleContainer, prefab);

			// 페이드아웃을 하면 스프라이트를 확보
			if (this.Machine.ReelPlayer.CardIdleFadeOutTime > 0f)
			{
				// Sprites are collected only when fading is enabled, since only the fade changes
				// their alpha.
				this.cardIdleSprite = this.cardIdleAnimation.GetComponentsInChildren<UISprite>();
			}

			// 카드 평상시 애니메이션 길이
			this.cardIdleAnimationLength = this.cardIdleAnimation.GetComponent<Animation>().clip.length;

			// 평상시 애니메이션 비활성화
			this.cardIdleAnimation.SetActive(false);

			// 코루틴 기동
			this.cardIdleAnimationCoroutine = this.StartCoroutine(this.UpdateIdleAnimation());
		}

		/// <summary>
		/// 평상시 애니메이션 업데이트
		/// </summary>
		private IEnumerator UpdateIdleAnimation()
		{
			// 페이드 아웃 시간 0이상
			if (Machine.ReelPlayer.CardIdleFadeOutTime > 0)
			{
				// 스프라이트가 있다면
				if (cardIdleSprite != null)
				{
					// 모든 스프라이트의 컬러를 Set
					for (int i = 0; i < cardIdleSprite.Length; ++i)
					{
						cardIdleSprite[i].color = Color.white;
					}
				}
			}

			// 대기
			yield return new WaitForSeconds(UnityEngine.Random.Range(Machine.ReelPlayer.CardIdleIntervalMin, Machine.ReelPlayer.CardIdleIntervalMax));

			// Loops until stopped by Reset or a new PlayCardIdleAnimation call.
			while (true)
			{
				// 평상시 애니메이션 활성화
				this.cardIdleAnimation.SetActive(true);

				// idle 한 프레임 대기
				yield return null;

				// 심볼을 비활성화하고
				this.symbol.enabled = false;

				// 대기
				yield return new WaitForSeconds(this.cardIdleAnimationLength);

				// 심볼 다시 활성화
				this.symbol.enabled = true;

				// 페이드 아웃을 하면
				if (Machine.ReelPlayer.CardIdleFadeOutTime > 0 && this.cardIdleSprite != null)
				{
					// 페이드 아웃
					for (var t = 1f; t > 0; )
					{
						// Alpha falls from 1 to 0 over CardIdleFadeOutTime seconds; with 0.5 s and
						// 60 fps it drops about 0.033 per frame.
						t -= Time.deltaTime / Machine.ReelPlayer.CardIdleFadeOutTime;

						// 스프라이트 컬러를 Set
						for (int i = 0; i < cardIdleSprite.Length; ++i)
						{
							cardIdleSprite[i].color = new Color(1, 1, 1, t);
						}

						// 다시그림
						yield return null;
					}
				}
				else
				{
					yield return null;
				}

				// 평상시 애니메이션 비활성화
				this.cardIdleAnimation.SetActive(false);

				// 모든 스프라이트의 컬러를 Set
				if (Machine.ReelPlayer.CardIdleFadeOutTime > 0 && this.cardIdleSprite != null)
				{
					for (int i = 0; i < cardIdleSprite.Length; ++i)
					{
						cardIdleSprite[i].color = Color.white;
					}
				}

				// 대기
				yield return new WaitForSeconds(UnityEngine.Random.Range(Machine.ReelPlayer.CardIdleIntervalMin, Machine.ReelPlayer.CardIdleIntervalMax));
			}
		}

		/// <summary>
		/// 평상시 애니메이션 비활성화
		/// </summary>
		public void DisableCardIdleAnimation()
		{
			// The symbol is re-enabled here because the idle loop may have hidden it mid-cycle.
			this.symbol.enabled = true;

			if (this.idleContainer != null)
			{
				this.idleContainer.SetActive(false);
			}
		}

		/// <summary>
		/// 피버 정지
		/// </summary>
		public void StopFever()
		{
			// StopFever returns the card to the idle animation before hiding the fever effect.
			this.Idle();

			if (this.feverContainer != null)
			{
				this.feverContainer.SetActive(false);
			}
		}
	}
}
