/*
 * Animates one flip-card digit and links digits into a counter. Each digit points to a
 * higher-order nextDigit that takes its carries and borrows. It can also hold an optional group of
 * extra FlipDigits that show the higher decimal places of this digit's own value. Awake picks the
 * single or group versions of set, increase and decrease. A positive Tick starts a coroutine that
 * calls the chosen step once per interval, and each step plays the Flip animation.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class FlipDigit : MonoBehaviour {

	public enum DigitVariation
	{
		Increase,
		Decrease,
	};

	[SerializeField]
	private UISprite upper;
	[SerializeField]
	private UISprite lower;
	[SerializeField]
	private Transform flip;
	[SerializeField]
	private UISprite flipUpper;
	[SerializeField]
	private UISprite flipLower;

	[SerializeField]
	private FlipDigit[] group;

	[SerializeField]
	private FlipDigit nextDigit;

	public delegate void SetDigitFunction( object newDigit );
	public delegate void VariationFunction();

	[SerializeField]
	private object digit = 0;

	[SerializeField]
	private int maxNumber = 10;
	
	[SerializeField]
	private bool wrap = true;

	private float tick;

	[SerializeField]
	[HideInInspector]
	private DigitVariation variation;

	private SetDigitFunction setDigitFnc;
	private VariationFunction increaseFnc;
	private VariationFunction decreaseFnc;

	private Coroutine tickUpdate;

	private bool isMainTickDigit = false;

	private bool useStopRemainTimeZero = false;

	public object Digit
	{
		get { return digit; }
		set
		{
			// Assignments made before Awake sets the function are ignored.
			if( setDigitFnc != null )
				setDigitFnc( value );
		}
	}

	public int MaxNumber
	{
		get { return maxNumber; }
		set { maxNumber = value; }
	}

	public bool Wrap
	{
		get { return wrap; }
	}

	public float Tick
	{
		get { return tick; }
		set
		{
			tick = value;

			// 이전 틱업데이트 중지
			if( tickUpdate != null )
			{
				StopCoroutine( tickUpdate );
				tickUpdate = null;
			}

			// Zero or a negative value leaves the timer stopped; Decrease sets Tick to 0 to halt
			// counting.
			if( tick > 0 )
				tickUpdate = StartCoroutine( TickUpdate() );
		}
	}

	public bool IsMainTickDigit
	{
		get { return isMainTickDigit; }
		set { isMainTickDigit = value; }
	}

	public bool UseStopRemainTimeZero
	{
		get { return useStopRemainTimeZero; }
		set { useStopRemainTimeZero = value; }
	}

	public DigitVariation Variation
	{
		get { return variation; }
		set
		{
			variation = value;

			// 다음 자릿수에도 가역성 적용
			if( nextDigit != null )
				nextDigit.Variation = variation;
		}
	}

	public SetDigitFunction SetDigitFnc
	{
		get { return setDigitFnc; }
	}

	public VariationFunction IncreaseFnc
	{
		get { return increaseFnc; }
	}

	public VariationFunction DecreaseFnc
	{
		get { return decreaseFnc; }
	}

	// Use this for initialization
	void Awake ()
	{
		// A non-empty group means this digit shows only the ones place of a value with several
		// places.
		if( group != null && group.Length > 0 )
		{
			setDigitFnc = SetDigitGroup;
			increaseFnc = IncreaseGroup;
			decreaseFnc = DecreaseGroup;
		}
		else
		{
			setDigitFnc = SetDigit;
			increaseFnc = Increase;
			decreaseFnc = Decrease;
		}

		if( nextDigit != null )
		{
			nextDigit.Variation = variation;
		}
	}

	void Start()
	{
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
		if( tickUpdate != null )
		{
			StopCoroutine( tickUpdate );
			tickUpdate = null;
		}
	}

	void SetDigit( object newDigit )
	{
		digit = newDigit;

		flip.gameObject.SetActive( false );

		upper.spriteName = string.Format( "{0}_U", digit );
		lower.spriteName = string.Format( "{0}_D", digit );
	}

	void SetDigitGroup( object newDigit )
	{
		// Example: 47 shows 7 here, and group[0] is then given 4.
		int number = (int)newDigit;

		digit = newDigit;

		flip.gameObject.SetActive( false );

		upper.spriteName = string.Format( "{0}_U", number % 10 );
		lower.spriteName = string.Format( "{0}_D", number % 10 );

		for( int loop = 0; loop < group.Length; ++loop )
		{
			number /= 10;

			// This calls SetDigit directly, so group members only change sprites and run no carry
			// logic.
			group[loop].SetDigit( number % 10 );
		}
	}
	
	IEnumerator TickUpdate()
	{
		while( true )
		{
			yield return new WaitForSeconds( tick );

			// 중간에 갭이 있으면 안되기 때문에 여기서 플립 변수는 수정하지 않는다
			if( variation == DigitVariation.Increase )
			{
				increaseFnc();
			}
			else
			{
				decreaseFnc();
			}
		}
	}
	
	IEnumerator Flip( object nextDigit )
	{
		// 플립을 보이고 대기
		flipUpper.spriteName = upper.spriteName;
		// While the flip turns, it shows the old upper half and the new lower half.
		flipLower.spriteName = string.Format( "{0}_D", nextDigit );

		flip.gameObject.SetActive( true );

		yield return null;

		// 플립 상단 스프라이트 변경 후 대기
		upper.spriteName = string.Format( "{0}_U", nextDigit );

		// The flip object needs an Animation component with a clip, and the clip's length sets how
		// long to wait.
		float clipLength = flip.GetComponent< Animation >().clip.length;
		yield return new WaitForSeconds( clipLength );

		// 플립 하단 스프라이트 변경 후 플립 숨기기
		lower.spriteName = flipLower.spriteName;
		yield return null;

		flip.gameObject.SetActive( false );
	}

	public bool IsEnableVariation()
	{
		// maxNumber 는 최대 갯수 이므로 무조건 int 이어야 한다
		int bound = variation == DigitVariation.Increase ? maxNumber - 1 : 0;

		// 자신의 경계값이 아님
		if( (int)digit != bound )
		{
			return true;
		}

		// 자신의 경계값이고 wrap 이 꺼져 있으면 false
		if( !wrap )
		{
			return false;			
		}

		// 자신의 경계값이고 랩되고 이하 자리수들이 있을 때
		if( nextDigit != null )
		{
			// At its bound with wrap on, this digit may step only if the higher digit can. For
			// example, counting down at 00:00:00 with a non-wrapping hours digit returns false,
			// and the clock stays still.
			return nextDigit.IsEnableVariation();
		}

		return true;
	}

	void Increase()
	{
		if( !IsEnableVariation() )
			return;

		// 다음 숫자
		int number = (int)digit;
		// Example with maxNumber 60: 59 becomes 0 and the higher digit is asked to step, and that
		// call runs its own IsEnableVariation check.
		if( ( ++number ) >= maxNumber )
		{
			number = 0;

			// 다음 디지트 올림
			if( nextDigit != null )
				nextDigit.IncreaseFnc();
		}
		digit = number;

		StartCoroutine( Flip( digit ) );
	}

	void IncreaseGroup()
	{
		if( !IsEnableVariation() )
			return;

		// 다음 숫자
		int number = (int)digit;
		if( ( ++number ) >= maxNumber )
		{
			number = 0;

			// 다음 디지트 올림
			if( nextDigit != null )
				nextDigit.IncreaseFnc();
		}

		digit = number;

		StartCoroutine( Flip( number % 10 )  );

		for( int loop = 0; loop < group.Length; ++loop )
		{
			number /= 10;

			// Only places whose value changed are flipped; going from 39 to 40 flips this digit to
			// 0 and group[0] from 3 to 4.
			if( number % 10 != (int)group[loop].digit )
			{
				group[loop].FlipTo( number % 10 );
			}
		}
	}

	void Decrease()
	{
		if( UseStopRemainTimeZero )
		{
			// The zero check runs before the decrement, so 00:00:00 stays on screen for one full
			// tick before the stop.
			if( CheckRemainTimeZero() )
			{
				// This stops the timer; FlipClock sets UseStopRemainTimeZero only on its main
				// digit.
				Tick = 0;

				FlipClock clock = NGUITools.FindInParents<FlipClock>( gameObject );

				if( clock != null )
				{
					if( clock.ZeroCallTarget != null )
					{
						// ZeroCallTarget 에서 SendMessage 로 flip digit 의 Digit 을 참조할 수 있어야 한다
						clock.ZeroCallTarget.SendMessage( clock.ZeroCallFuncName, this, SendMessageOptions.DontRequireReceiver );
					}
				}

				// Returning here skips the decrement, so the display stays at zero.
				return;
			}
		}

		if( !IsEnableVariation() )
			return;

		// 이전 숫자
		int number = (int)digit;
		if( ( --number ) < 0 )
		{
			// On a borrow, 0 becomes maxNumber - 1 and the higher digit steps down.
			number = maxNumber - 1;

			// 다음 디지트 내림
			if( nextDigit != null )
				nextDigit.DecreaseFnc();
		}
		digit = number;

		StartCoroutine( Flip( digit ) );
	}

	void DecreaseGroup()
	{
		if( UseStopRemainTimeZero )
		{
			if( CheckRemainTimeZero() )
			{
				// This is the same stop path as in Decrease, used for grouped digits.
				Tick = 0;

				FlipClock clock = NGUITools.FindInParents<FlipClock>( gameObject );

				if( clock != null )
				{
					if( clock.ZeroCallTarget != null )
					{
						// ZeroCallTarget 에서 SendMessage 로 flip digit 의 Digit 을 참조할 수 있어야 한다
						clock.ZeroCallTarget.SendMessage( clock.ZeroCallFuncName, this, SendMessageOptions.DontRequireReceiver );
					}
				}

				return;
			}
		}

		if( !IsEnableVariation() )
			return;

		// 이전 숫자
		int number = (int)digit;
		if( ( --number ) < 0 )
		{
			number = maxNumber - 1;

			// 다음 디지트 내림
			if( nextDigit != null )
				nextDigit.DecreaseFnc();
		}
		digit = number;

		StartCoroutine( Flip( number % 10 )  );

		for( int loop = 0; loop < group.Length; ++loop )
		{
			number /= 10;

			if( number % 10 != (int)group[loop].digit )
			{
				group[loop].FlipTo( number % 10 );
			}
		}
	}

	public void FlipTo( object newDigit )
	{
		// Sets the value and animates it without running any bound checks or carry logic.
		digit = newDigit;
		StartCoroutine( Flip( digit ) );
	}

	public bool CheckRemainTimeZero()
	{
		bool retVal = true;

		if( nextDigit != null )
		{
			retVal = nextDigit.CheckRemainTimeZero();
		}

		// Returns true only when this digit and every digit along the nextDigit chain are 0.
		return ( retVal && (int)digit == 0 );
	}
}
