/*
 * Holds scene-tuned settings for the blackjack table (tween timings and eases, point label colors,
 * effect durations, chip depth, auto-play) behind static properties. Awake registers the single
 * instance and OnDestroy clears it. Every getter reads the registered instance's field when one
 * exists and otherwise returns a built-in fallback. Callers therefore never need a reference and
 * never get null, but the fallbacks can differ from the inspector defaults.
 */
using UnityEngine;

public class BJM_Define : MonoBehaviour
{
	/// <summary>
	/// Null until some BJM_Define runs Awake, and null again after it is destroyed. All static
	/// getters branch on this.
	/// </summary>
	private static BJM_Define instance = null;

	private static BJM_Define Instance
	{
		get
		{
			return instance;
		}
	}

	private bool autoPlay;

	/// <summary>
	/// Reads false when no instance exists. A value set then is dropped and not remembered for a
	/// later instance.
	/// </summary>
	public static bool AutoPlay
	{
		get
		{
			bool result;
			if (instance != null)
			{
				result = instance.autoPlay;
			}
			else
			{
				result = false;
			}
			return result;
		}
		set
		{
			if (instance != null)
			{
				instance.autoPlay = value;
			}
			return;
		}
	}

	[SerializeField]
	private TweenInfo dealingMove = new TweenInfo();

	/// <summary>
	/// Returns the instance's own TweenInfo object, since it is a class, so a caller that edits it
	/// changes the shared setting. Without an instance, every call builds a fresh default (waitTime
	/// 0, time 0.2, easeOutCubic), and edits to it are lost.
	/// </summary>
	public static TweenInfo DealingMove
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.dealingMove;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo dealingRotation = new TweenInfo();

	/// <summary>
	/// Same fallback pattern as DealingMove: the shared object when an instance exists, otherwise a
	/// new default TweenInfo.
	/// </summary>
	public static TweenInfo DealingRotation
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.dealingRotation;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo betting = new TweenInfo();

	public static TweenInfo Betting
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.betting;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo resetBetting = new TweenInfo();

	public static TweenInfo ResetBetting
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.resetBetting;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo openHidden1 = new TweenInfo();

	/// <summary>
	/// OpenHidden1 and OpenHidden2 are separate tweens with separate inspector values. Without an
	/// instance, both fall back to identical defaults.
	/// </summary>
	public static TweenInfo OpenHidden1
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.openHidden1;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo openHidden2 = new TweenInfo();

	public static TweenInfo OpenHidden2
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.openHidden2;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private Vector3 turnHandScale = new Vector3(1.2f, 1.2f, 1f);

	public static Vector3 TurnHandScale
	{
		get
		{
			Vector3 result;
			if (instance != null)
			{
				result = instance.turnHandScale;
			}
			else
			{
				// The fallback is no scaling at all, not the field's 1.2 default.
				result = Vector3.one;
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo turnHandScaleTween = new TweenInfo();

	public static TweenInfo TurnHandScaleTween
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.turnHandScaleTween;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private PointsColor normalColor = new PointsColor();

	/// <summary>
	/// Like the TweenInfo getters, this hands out the instance's PointsColor object itself. Without
	/// an instance, it returns a new white/green pair.
	/// </summary>
	public static PointsColor NormalColor
	{
		get
		{
			PointsColor result;
			if (instance != null)
			{
				result = instance.normalColor;
			}
			else
			{
				result = new PointsColor();
			}
			return result;
		}
	}

	[SerializeField]
	private PointsColor bustColor = new PointsColor();

	public static PointsColor BustColor
	{
		get
		{
			PointsColor result;
			if (instance != null)
			{
				result = instance.bustColor;
			}
			else
			{
				result = new PointsColor();
			}
			return result;
		}
	}

	[SerializeField]
	private PointsColor blackjackColor = new PointsColor();

	public static PointsColor BlackjackColor
	{
		get
		{
			PointsColor result;
			if (instance != null)
			{
				result = instance.blackjackColor;
			}
			else
			{
				result = new PointsColor();
			}
			return result;
		}
	}

	[SerializeField]
	private PointsColor tweentyoneColor = new PointsColor();

	public static PointsColor TweentyoneColor
	{
		get
		{
			PointsColor result;
			if (instance != null)
			{
				result = instance.tweentyoneColor;
			}
			else
			{
				result = new PointsColor();
			}
			return result;
		}
	}

	[SerializeField]
	private Color bustCardColor = Color.gray;

	public static Color BustCardColor
	{
		get
		{
			Color result;
			if (instance != null)
			{
				result = instance.bustCardColor;
			}
			else
			{
				result = Color.gray;
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo dealerCollect = new TweenInfo();

	/// <summary>
	/// The collect, payoff and get tweens, and their insurance counterparts, are six separate
	/// fields. They all use the same fallback.
	/// </summary>
	public static TweenInfo DealerCollect
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.dealerCollect;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo dealerPayoff = new TweenInfo();

	public static TweenInfo DealerPayoff
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.dealerPayoff;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo playerGet = new TweenInfo();

	public static TweenInfo PlayerGet
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.playerGet;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo insuranceBetting = new TweenInfo();

	public static TweenInfo InsuranceBetting
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.insuranceBetting;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo dealerInsuranceCollect = new TweenInfo();

	public static TweenInfo DealerInsuranceCollect
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.dealerInsuranceCollect;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo dealerInsurancePayoff = new TweenInfo();

	public static TweenInfo DealerInsurancePayoff
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.dealerInsurancePayoff;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo playerInsuranceGet = new TweenInfo();

	public static TweenInfo PlayerInsuranceGet
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.playerInsuranceGet;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo arrangeDealing = new TweenInfo();

	/// <summary>
	/// The four arrange tweens are likewise independent fields sharing the default fallback.
	/// </summary>
	public static TweenInfo ArrangeDealing
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.arrangeDealing;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo arrangeDoubleDown = new TweenInfo();

	public static TweenInfo ArrangeDoubleDown
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.arrangeDoubleDown;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo arrangeSplit = new TweenInfo();

	public static TweenInfo ArrangeSplit
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.arrangeSplit;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private TweenInfo arrangeChangeCurrentHand = new TweenInfo();

	public static TweenInfo ArrangeChangeCurrentHand
	{
		get
		{
			TweenInfo result;
			if (instance != null)
			{
				result = instance.arrangeChangeCurrentHand;
			}
			else
			{
				result = new TweenInfo();
			}
			return result;
		}
	}

	[SerializeField]
	private float showChoiceTime = 0.6f;

	/// <summary>
	/// The field defaults to 0.6, but the fallback is 0. Without an instance, waits built from this
	/// time become zero.
	/// </summary>
	public static float ShowChoiceTime
	{
		get
		{
			float result;
			if (instance != null)
			{
				result = instance.showChoiceTime;
			}
			else
			{
				result = 0f;
			}
			return result;
		}
	}

	[SerializeField]
	private float showBustEffectTime = 0.6f;

	/// <summary>
	/// The bust, win, lose and push effect times follow the same pattern: 0.6 by default in the
	/// inspector, 0 with no instance.
	/// </summary>
	public static float ShowBustEffectTime
	{
		get
		{
			float result;
			if (instance != null)
			{
				result = instance.showBustEffectTime;
			}
			else
			{
				result = 0f;
			}
			return result;
		}
	}

	[SerializeField]
	private float showWinEffectTime = 0.6f;

	public static float ShowWinEffectTime
	{
		get
		{
			float result;
			if (instance != null)
			{
				result = instance.showWinEffectTime;
			}
			else
			{
				result = 0f;
			}
			return result;
		}
	}

	[SerializeField]
	private float showLoseEffectTime = 0.6f;

	public static float ShowLoseEffectTime
	{
		get
		{
			float result;
			if (instance != null)
			{
				result = instance.showLoseEffectTime;
			}
			else
			{
				result = 0f;
			}
			return result;
		}
	}

	[SerializeField]
	private float showPushEffectTime = 0.6f;

	public static float ShowPushEffectTime
	{
		get
		{
			float result;
			if (instance != null)
			{
				result = instance.showPushEffectTime;
			}
			else
			{
				result = 0f;
			}
			return result;
		}
	}

	[SerializeField]
	private float movingChipZ = -200f;

	public static float MovingChipZ
	{
		get
		{
			float result;
			if (instance != null)
			{
				result = instance.movingChipZ;
			}
			else
			{
				result = 0f;
			}
			return result;
		}
	}

	[SerializeField]
	private float dealerShuffleTalkShowTime = 1f;

	public static float DealerShuffleTalkShowTime
	{
		get
		{
			float result;
			if (instance != null)
			{
				result = instance.dealerShuffleTalkShowTime;
			}
			else
			{
				// Unlike the other float fallbacks, this one is 3 and not 0, and it also differs
				// from the field's default of 1.
				result = 3f;
			}
			return result;
		}
	}

	private void Awake()
	{
		// If several BJM_Define components exist, the last one to wake becomes the instance.
		instance = this;
		return;
	}

	private void OnDestroy()
	{
		// Clears the reference whichever component is destroyed, so the static getters switch to
		// their fallbacks.
		instance = null;
		return;
	}

	/// <summary>
	/// Serializable so each tween can be edited in the inspector. waitTime defaults to 0, time to
	/// 0.2, and the ease is an iTween ease type.
	/// </summary>
	[System.Serializable]
	public class TweenInfo
	{
		public float waitTime;

		public float time = 0.2f;

		public iTween.EaseType easeType = iTween.EaseType.easeOutCubic;
	}

	/// <summary>
	/// A pair of colors for a points label: the text color (default white) and its outline color
	/// (default green).
	/// </summary>
	[System.Serializable]
	public class PointsColor
	{
		public Color label = Color.white;

		public Color outLine = Color.green;
	}
}
