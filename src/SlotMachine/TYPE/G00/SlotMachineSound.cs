using UnityEngine;

namespace SlotMachine.TYPE.G00
{
	//! 사운드를 설정할 수 있는 클래스.
	public class SlotMachineSound : MonoBehaviour
	{
		/// <summary>
		/// Clip plus volume pair edited in the inspector.
		/// </summary>
		[System.Serializable]
		public class SoundInfo
		{
			public AudioClip	clip;						//! 재생할 사운드
			public float		volume	= 1.0f;				//! 볼륨 크기
		}

		[SerializeField] private SoundInfo		introSound;				//! 사운드 목록( 각각의 출력 연출에 맞춰 사운드 설정 )
		[SerializeField] private SoundInfo		reelPlayBGM;     		//! 배경음
		[SerializeField] private SoundInfo		freeSpinPlayBGM; 		//! 배경음
		[SerializeField] private SoundInfo		bonusGamePlayBGMAlt;	//! 배경음
		[SerializeField] private SoundInfo		bonusGamePlayBGM;		//! 배경음
		/// <summary>
		/// One entry per possible trigger count; callers must index within the array's length.
		/// </summary>
		[SerializeField] private SoundInfo[]	feverMadeSound;			//! 트리거 발생 가능 개수별로 개별 사운드를 가지고 있음
		[SerializeField] private SoundInfo		spinStopSound;			//! 스핀버튼을 활성화 할때
		[SerializeField] private SoundInfo		feverWheelSound;		//! 트리거 발생시 게이지 움직임
		[SerializeField] private SoundInfo		scatterMadeSound;		//! 스캐터가 하나씩 붙는 소리
		[SerializeField] private SoundInfo		scatterFreeSpinIntroSound;	//! 스캐터가 조건을 충족했을 때,
		[SerializeField] private SoundInfo		bonusMadeSound;			//! 보너스게임 발생시에 연출 사운드
		[SerializeField] private SoundInfo		bonusItemPickingSound; 	//! 보너스 아이템 선택시 연출음
		[SerializeField] private SoundInfo		spinWheelSound;			//! Spin 버튼을 눌렀을 때 릴이 회전하는 소리
		[SerializeField] private SoundInfo		lineMadeSound;			//! 스타일 완성 효과음
		[SerializeField] private SoundInfo		bigWinSound;			//! 당첨금 튜토 이상
		[SerializeField] private SoundInfo		superWinSound;			//! 당첨금 하이롤러 유저 초과
		[SerializeField] private SoundInfo		megaWinSound;			//! 당첨금 총베팅 금액의 일정 배율 이상
		[SerializeField] private SoundInfo[]	cardSounds;

		protected static SlotMachineSound instance = null;

		protected void Awake()
		{
			// The first instance to wake keeps the slot; later copies do not replace it.
			if ( null == instance )
				instance = this;
		}

		public static SlotMachineSound Instance
		{
			get {
				if ( null == instance ) {
					// Lazy lookup for callers that run before Awake; if no component exists, a new
					// GameObject is created carrying an empty SlotMachineSound, whose clips are
					// all unset.
					instance = FindObjectOfType(typeof(SlotMachineSound)) as SlotMachineSound;
					if ( null == instance ) {
						GameObject obj = new GameObject("SlotMachineLogic");
						instance = obj.AddComponent<SlotMachineSound>();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Unlike Instance this never searches or creates, so it is usable during shutdown.
		/// </summary>
		public static bool IsActive
		{ get { return null != instance; } }

		void OnDestroy()
		{
			// Only the registered instance clears the slot, so destroying a duplicate keeps the
			// active one.
			if ( instance == this )
				instance = null;
		}



		//! 이하, set/get 변수 등록

		public SoundInfo IntroSound { get { return introSound; } set { introSound = value; } }
		public SoundInfo ReelPlayBGM { get { return reelPlayBGM; } set { reelPlayBGM = value; } }
		public SoundInfo FreeSpinPlayBGM { get { return freeSpinPlayBGM; } set { freeSpinPlayBGM = value; } }
		public SoundInfo BonusGamePlayBGMAlt { get { return bonusGamePlayBGMAlt; } set { bonusGamePlayBGMAlt = value; } }
		public SoundInfo BonusGamePlayBGM { get { return bonusGamePlayBGM; } set { bonusGamePlayBGM = value; } }
		public SoundInfo[] FeverMadeSound { get { return feverMadeSound; } set { feverMadeSound = value; } }
		public SoundInfo SpinStopSound { get { return spinStopSound; } set { spinStopSound = value; } }
		public SoundInfo FeverWheelSound { get { return feverWheelSound; } set { feverWheelSound = value; } }
		public SoundInfo ScatterMadeSound { get { return scatterMadeSound; } set { scatterMadeSound = value; } }
		public SoundInfo ScatterFreeSpinIntroSound { get { return scatterFreeSpinIntroSound; } set { scatterFreeSpinIntroSound = value; } }
		public SoundInfo BonusMadeSound { get { return bonusMadeSound; } set { bonusMadeSound = value; } }
		public SoundInfo BonusItemPickingSound { get { return bonusItemPickingSound; } set { bonusItemPickingSound = value; } }
		public SoundInfo SpinWheelSound { get { return spinWheelSound; } set { spinWheelSound = value; } }
		public SoundInfo LineMadeSound { get { return lineMadeSound; } set { lineMadeSound = value; } }
		public SoundInfo BigWinSound { get { return bigWinSound; } set { bigWinSound = value; } }
		public SoundInfo SuperWinSound { get { return superWinSound; } set { superWinSound = value; } }
		public SoundInfo MegaWinSound { get { return megaWinSound; } set { megaWinSound = value; } }
		public SoundInfo[] CardSounds { get { return cardSounds; } set { cardSounds = value; } }
	}
}
