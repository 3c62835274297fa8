/*
 * A MonoBehaviour that shows one blackjack hand on a place: card objects, chip objects, point
 * labels, bet amount labels, a highlight behind the cards and result effects. Its layout comes
 * from the serialized UIInfos array, indexed by place.CurrentHandIDX. When that index equals this
 * hand's constHandIDX, the big point and bet displays are used; otherwise the small ones are.
 * Other code adds cards and chips and assigns Status. It then runs Arrange or ArrangeDealing to
 * compute target positions and tween objects toward them. After the tweens are stopped, every
 * object is snapped to its exact final position. UpdateStatus and the Show*Effect coroutines turn
 * the Status flags into label text, colours, effects and sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Models;

public class BJM_Hand : MonoBehaviour {

	/// <summary>
	/// One layout set per value of place.CurrentHandIDX. Most methods read
	/// UIInfos[place.CurrentHandIDX] without a range check, so that index must stay within this
	/// array.
	/// </summary>
	[SerializeField] private UIInfo[] UIInfos = new UIInfo[4];

	/// <summary>
	/// When set, card positions are converted to world space through this object, and
	/// ChangeTurnScale scales it to enlarge the hand during its turn.
	/// </summary>
	[SerializeField] private GameObject turnScaleObject;

	public BJM_Place place;

	// 現在のこの手札のベット額(サーバーからのステータス更新を待たずに早い段階で値を変更したい場合に使用)
	[HideInInspector] public long betAmount;

	// 大：ターン交替、メインのベット額表示
	// 小：スプリット後の全ベット額表示用
	[SerializeField] private GameObject bettingMoneyBig;
	[SerializeField] private UILabel bettingMoneyBigLabel;
	[SerializeField] private GameObject bettingMoneySmall;
	[SerializeField] private UILabel bettingMoneySmallLabel;

	// 大:ターン交替、ラベル
	// 小:スプリット後全点数表示、背景、1行表示
	[SerializeField] private GameObject pointBig;
	[SerializeField] private UILabel pointBigLabel;
	[SerializeField] private UISprite pointBigOutline;
	[SerializeField] private GameObject pointSmall;
	[SerializeField] private UILabel pointSmallLabel;
	// 全点数表示、背景、3行分の大きさ、ブラックジャックエフェクトの下に表示
	[SerializeField] private GameObject pointBlackjack;

	[SerializeField] private GameObject cardRoot;
	[SerializeField] private GameObject cardTurn;

	[SerializeField] private GameObject chipRoot;

	[SerializeField] private GameObject effectRoot;			// enable/disableでレイヤーを制御するためのオブジェクト
	[SerializeField] private GameObject blackjackEffect;
	[SerializeField] private GameObject bustEffect;
	[SerializeField] private GameObject twentyoneEffect;
	[SerializeField] private GameObject winEffect;
	[SerializeField] private GameObject loseEffect;
	[SerializeField] private GameObject pushEffect;

	/// <summary>
	/// Fixed index of this hand, compared with place.CurrentHandIDX to choose between the big and
	/// small point and bet displays. At -1 it never matches a valid index, so only the small
	/// displays are used.
	/// </summary>
	public int constHandIDX = -1;

	/// <summary>
	/// Card objects in deal order. Index 0 is the leftmost card, and GetCardPosition lays them out
	/// by this order.
	/// </summary>
	protected List<GameObject> cards = new List<GameObject>();
	/// <summary>
	/// Authored scale of the turn highlight, captured in Awake. ResizeCardTurn widens it starting
	/// from this base.
	/// </summary>
	private Vector3 cardTurnScale = Vector3.one;

	protected List<GameObject> chips = new List<GameObject>();
	/// <summary>
	/// Vertical offset per stacked child chip, used by GetBettingChipLocalPosition to lift the
	/// betting chip above the tallest stack.
	/// </summary>
	private float chipGapY = 3f;

	private DealerGuideModel dealerGuide = DealerGuideModel.DEALER_GUIDE_NONE;

	/// <summary>
	/// Current horizontal spacing between card centres. ResetNewGame and AdjustCardGap load it from
	/// UIInfos, and AdjustCardGap may shrink it so the cards fit their area.
	/// </summary>
	private float cardGap = 0f;

	/// <summary>
	/// Whether this hand has the turn. UpdateStatus uses it to show the point outline, and
	/// ChangeTurnScale uses it to pick the enlarged scale.
	/// </summary>
	[HideInInspector] public bool turn = false;

    /// <summary>
    /// Latest status flags for the hand, or null before any status or after ResetNewGame. A null
    /// status makes UpdateStatus do nothing and leaves existCards in Arrange to depend only on card
    /// count.
    /// </summary>
    private FeatureFlags status = null;

	/// <summary>
	/// Selects which BJM_Define tween timing Arrange uses. None skips the animation and only snaps
	/// objects into place.
	/// </summary>
	public enum ArrangeType
	{
		None,
		DoubleDown,
		Split,
		ChangeCurrentHand,
	}

	/// <summary>
	/// Per-hand-index layout values set in the Inspector: spacing, positions, scales and the card
	/// area that AdjustCardGap fits cards into.
	/// </summary>
	[System.Serializable] private class UIInfo
	{
		public float	cardGap;
		public Vector3	chipPos = Vector3.zero;
		public Vector3	chipScale = Vector3.one;
		public Vector3	bettingMoneyPos = Vector3.zero;
		public Vector3	bettingMoneyBigScale = Vector3.one;
		public Vector3	bettingMoneySmallScale = Vector3.one;
		public Vector3	cardPos = Vector3.zero;
		public Vector3	cardScale = Vector3.one;
		public Vector2	cardAreaSize = Vector2.zero;
		public BJM_Place.RatioPosition	pointPos = new BJM_Place.RatioPosition();
		public float	pointCardGap = -70f;		// ポイント表示とカードの間隔
		public Vector3	pointBigScale = Vector3.one;
		public Vector3	pointSmallScale = Vector3.one;
		public Vector3	effectPos = Vector3.zero;
		public Vector3	effectScale = Vector3.one;
	}

	public DealerGuideModel DealerGuide {
		get { return dealerGuide; }
		set { dealerGuide = value; }
	}
	public int CardCount{
		get{
			if (cards == null)
				return 0;
			return cards.Count;
		}
	}
	/// <summary>
	/// The setter compares references only, so assigning the same object again keeps the stored
	/// copy. Assigning a different object stores a Clone of it, so later changes to the caller's
	/// object do not reach this hand.
	/// </summary>
	public FeatureFlags Status
	{
		set
		{
			if (status != (object)value)
			{
				status = value.Clone() as FeatureFlags;
			}
		}
		get
		{
			return status;
		}
	}

	/// <summary>
	/// Captures the highlight's authored scale before any ResizeCardTurn call changes it.
	/// </summary>
	void Awake () {

		if (cardTurn != null)
		{
			cardTurnScale = cardTurn.transform.localScale;
		}
	}
	
	void Start () {
	}

	void Update () {
	}

	// 新規ゲーム開始時のリセット
	public void ResetNewGame()
	{
		// 新規ゲーム時にはUIInfosから設定しないといけない値をInspectorから読み込む
		if (UIInfos != null)
		{
			// Only the first layout's gap is loaded here. Arrange and ArrangeDealing reload the
			// gap for the current hand index through AdjustCardGap.
			if (UIInfos[0] != null)
			{
				cardGap = UIInfos[0].cardGap;
			}
		}

		// Clearing status makes UpdateStatus a no-op and removes the status condition from
		// Arrange's point display until a new Status is assigned.
		betAmount = 0;
		status = null;

		// Cards are destroyed as well as removed from the list, so objects handed out earlier by
		// GetCard remain in the list and are destroyed here too.
		for (int i = 0; i < cards.Count; ++i)
		{
			Destroy(cards[i]);
		}
		cards.Clear();

		ShowCardTurn( false );

		CommonTools.SetActive( pointBig, false );
		CommonTools.SetActive( pointSmall, false );
		CommonTools.SetActive( pointBlackjack, false );

		for (int i = 0; i < chips.Count; ++i)
		{
			Destroy(chips[i]);
		}
		chips.Clear();

		CommonTools.SetActive( bettingMoneyBig, false );
		CommonTools.SetActive( bettingMoneySmall, false );

		CommonTools.SetActive( effectRoot, true );	// 子供はゲーム開始時にすべて非アクティブにしているので、レイヤー変更のために一度アクティブにする
		CommonTools.SetActive( blackjackEffect, false );
		CommonTools.SetActive( bustEffect, false );
		CommonTools.SetActive( twentyoneEffect, false );
		CommonTools.SetActive( winEffect, false );
		CommonTools.SetActive( loseEffect, false );
		CommonTools.SetActive( pushEffect, false );
	}

	#region Chip

	/// <summary>
	/// Parents the chip under chipRoot and tracks it. MarkParentAsChanged lets NGUI widgets pick up
	/// the new panel. A null chip or a missing chipRoot leaves everything unchanged.
	/// </summary>
	public void AddChip( GameObject chipObj )
	{
		if (chipRoot == null || chipObj == null)
		{
			return;
		}
		chipObj.transform.parent = chipRoot.transform;
		NGUITools.MarkParentAsChanged(chipObj);

		chips.Add(chipObj);
	}

	/// <summary>
	/// Destroys every tracked chip except exceptObj. If exceptObj is given, it becomes the only
	/// entry in the list, whether or not it was tracked before.
	/// </summary>
	public void DestroyChips( GameObject exceptObj = null )
	{
		for (int i = 0; i < chips.Count; ++i)
		{
			if (chips[i] != exceptObj)
			{
				Destroy(chips[i]);
			}
		}
		chips.Clear();

		if (exceptObj != null)
		{
			chips.Add(exceptObj);
		}
	}

	public Vector3 GetChipPosition()
	{
		return transform.TransformPoint( GetChipLocalPosition() );
	}

	/// <summary>
	/// Local chip slot for the current hand index. With status.Epsilon set, index 0 is shifted left
	/// by half a scaled chip width and any other index right by the same amount. For example, a
	/// chip width of 60 and chipScale.x 0.5 give offsets of -15 and +15 around chipPos. Without
	/// Epsilon, every index maps to chipPos.
	/// </summary>
	public Vector3 GetChipLocalPosition( int index = 0 )
	{
		UIInfo uiInfo = UIInfos[place.CurrentHandIDX];

		Vector3 localPos = Vector3.zero;
		
		Vector3 size = BJM_ChipManager.ChipSize;
		size.x *= uiInfo.chipScale.x;
		size.y *= uiInfo.chipScale.y;

		// The Epsilon shift applies to x only; y is taken from chipPos and z is replaced by it.
		if (status != null && status.Epsilon)
		{
			if (index == 0)
			{
				localPos.x = -size.x / 2;
			}
			else
			{
				localPos.x = size.x / 2;
			}
		}

		localPos.x	+= uiInfo.chipPos.x;
		localPos.y	+= uiInfo.chipPos.y;
		localPos.z	= uiInfo.chipPos.z;

		return localPos;
	}

	/// <summary>
	/// Puts the betting chip above the tallest existing stack. With chipGapY 3 and a tallest chip
	/// holding 4 children, y rises by 12, and z moves 1 toward the camera so this chip draws in
	/// front.
	/// </summary>
	public Vector3 GetBettingChipLocalPosition()
	{
		Vector3 pos = GetChipLocalPosition();
		
		int count = 0;
		if ( chips != null )
		{
			for ( int i=0; i < chips.Count; ++i )
			{
				count = Mathf.Max( count, chips[i].transform.childCount );
			}
		}
		
		pos.y += count * chipGapY;		// チップが積まれることによるbettingchipのズレを防ぐために大きさで補正

		pos.z += -1;		// 勝敗チップで絵が隠れないように優先により手前に出す

		return pos;
	}

	public Vector3 GetBettingChipPosition()
	{
		return transform.TransformPoint( GetBettingChipLocalPosition() );
	}

	/// <summary>
	/// Places the double-down chip beside the first chip, one unscaled ChipSize width to the right.
	/// With no chips, it falls back to the base chip slot.
	/// </summary>
	public Vector3 GetDoubleDownChipLocalPosition()
	{
		if (chips.Count == 0)
		{
			return GetChipLocalPosition();
		}

		Vector3 localPos = BJM_ChipManager.ChipSize;
		Vector3 parentLocalPos = chips[0].transform.localPosition;
		parentLocalPos.x += localPos.x;	// 横に並べる

		return parentLocalPos;
	}

	public Vector3 GetDoubleDownChipPosition()
	{
		return transform.TransformPoint( GetDoubleDownChipLocalPosition() );
	}

	/// <summary>
	/// Payoff chip position relative to the first chip, using ChipSize scaled by GetChipScale. With
	/// Epsilon it moves half a width right, half a height down and 0.1 forward in z; otherwise it
	/// moves one full width right.
	/// </summary>
	public Vector3 GetPayoffChipLocalPosition()
	{
		if (chips.Count == 0)
		{
			return GetChipLocalPosition();
		}

		Vector3 parentLocalPos = chips[0].transform.localPosition;

		Vector3 localPos = BJM_ChipManager.ChipSize;
		Vector3 scale = GetChipScale();
		localPos.x *= scale.x;
		localPos.y *= scale.y;

		if (status != null && status.Epsilon)
		{
			parentLocalPos.x += localPos.x / 2;
			parentLocalPos.y -= localPos.y / 2;
			parentLocalPos.z -= 0.1f;
		}
		else
		{
			// ダブルダウンチップと横に並べる
			parentLocalPos.x += localPos.x;
		}

		return parentLocalPos;
	}

	public Vector3 GetPayoffChipPosition()
	{
		return transform.TransformPoint( GetPayoffChipLocalPosition() );
	}

	/// <summary>
	/// One more scaled chip width to the right of the payoff position, returned in world space.
	/// </summary>
	public Vector3 GetPayoffChipSecondPosition()
	{
		Vector3 parentLocalPos = GetPayoffChipLocalPosition();

		Vector3 localPos = BJM_ChipManager.ChipSize;
		Vector3 scale = GetChipScale();
		localPos.x *= scale.x;
		localPos.y *= scale.y;
		
		parentLocalPos.x += localPos.x;

		return transform.TransformPoint( parentLocalPos );
	}

	/// <summary>
	/// Hands all chips over to a new NGUI child of parent, placed at the first chip's world
	/// position. The list is cleared, so this hand stops tracking and destroying them. Returns null
	/// and moves nothing when there are no chips or either root is null.
	/// </summary>
	public GameObject GetChips( GameObject parent )
	{
		if (chipRoot == null || parent == null || chips.Count == 0)
		{
			return null;
		}

		GameObject parentObj = NGUITools.AddChild( parent );
		parentObj.transform.position = chips[ 0 ].transform.position;
		for (int i = 0 ; i < chips.Count ; ++i)
		{
			chips[i].transform.parent = parentObj.transform;
			NGUITools.MarkParentAsChanged(chips[i]);
		}
		chips.Clear();

		return parentObj;
	}

	/// <summary>
	/// Uses the first chip's actual scale when one exists, so payoff offsets match chips already on
	/// the table; otherwise uses the layout scale.
	/// </summary>
	public Vector3 GetChipScale()
	{
		if (chips.Count == 0)
		{
			return UIInfos[place.CurrentHandIDX].chipScale;
		}
		return chips[0].transform.localScale;
	}

	#endregion

	#region Card

	/// <summary>
	/// The card is added to the list before the cardRoot check would matter, so it counts toward
	/// CardCount and layout right away. A missing cardRoot ignores the call.
	/// </summary>
	public void AddCard(GameObject cardObj)
	{
		if (cardRoot == null)
		{
			return;
		}

		cards.Add(cardObj);
		cardObj.transform.parent = cardRoot.transform;
		NGUITools.MarkParentAsChanged( cardObj );
	}

	/// <summary>
	/// Only a hand of exactly two cards can split. The second card is removed from the list but not
	/// destroyed, so the caller takes ownership of it.
	/// </summary>
	public GameObject GetSplitCard()
	{
		if (cards.Count != 2)
		{
			return null;
		}

		GameObject card = cards[1];
		cards.RemoveAt(1);

		return card;
	}

	/// <summary>
	/// An index at or past the card count returns null.
	/// </summary>
	public GameObject GetCard( int index )
	{
		if (index >= cards.Count)
		{
			return null;
		}
		return cards[ index ];
	}

	/// <summary>
	/// Only a dealer hand has a hidden card, and it is taken to be the last card dealt. An empty
	/// dealer hand returns null.
	/// </summary>
	public GameObject GetHiddenCard()
	{
		if (place.isDealer == false)
		{
			return null;
		}

		GameObject obj = null;
		if (cards.Count - 1 >= 0)
		{
			obj = cards[ cards.Count - 1 ];
		}
		return obj;
	}

	/// <summary>
	/// Uses a count one higher than the current card count, matching the layout ArrangeDealing
	/// makes room for. This way the incoming card lands where it will finally rest.
	/// </summary>
	public Vector3 GetNextCardLocalPosition()
	{
		return GetCardPosition( cards.Count, cards.Count + 1 );
	}

	public Vector3 GetNextCardPosition()
	{
		if ( turnScaleObject != null )
		{
			return turnScaleObject.transform.TransformPoint( GetNextCardLocalPosition() );
		}
		else
		{
			return transform.TransformPoint( GetNextCardLocalPosition() );
		}
	}

	public Vector3 GetNextCardPositionForMoving()
	{
		Vector3 endPos = GetNextCardLocalPosition();
		endPos.z--;							// ハンドのz座標を超えて、トランプの山と被らないように、1つ手前に出す

		if ( turnScaleObject != null )
		{
			return turnScaleObject.transform.TransformPoint( endPos );
		}
		else
		{
			return transform.TransformPoint( endPos );
		}
	}

	/// <summary>
	/// Lays out against the current card count.
	/// </summary>
	private Vector3 GetCardPosition( int index )
	{
		return GetCardPosition( index, cards.Count );
	}

	/// <summary>
	/// Centres count cards around cardPos.x at spacing cardGap. Counts below 2 are treated as 2, so
	/// a single card sits where the first of a pair would go.
	/// </summary>
	private Vector3 GetCardPosition( int index, int count )
	{
		UIInfo uiInfo = UIInfos[place.CurrentHandIDX];

		Vector3 localPos = Vector3.zero;
		
		// カードが2枚以下場合は2枚並んだときの位置にする
		if (count < 2)
		{
			count = 2;
		}

		if (count > 0)
		{
			// カードが偶数の場合と、奇数の場合で、指定indexのカードを中心に並べていく位置の算出計算式が違う
			if (count % 2 == 0)
			{
				// Even count: offsets are symmetric around the midpoint. With count 4 and gap 100,
				// index 0 gives -150 and index 3 gives +150; with count 2, the offsets are -50 and
				// +50.
				localPos.x = (index - (count - 1) / 2.0f) * cardGap;
			}
			else
			{
				// Odd count: the middle card sits at zero, because count / 2 is integer division.
				// With count 3 and gap 100, the offsets are -100, 0 and +100.
				localPos.x = (index - count / 2) * cardGap;
			}
		}
		
		localPos.x	+= uiInfo.cardPos.x;
		localPos.y	+= uiInfo.cardPos.y;
		localPos.z = uiInfo.cardPos.z;
		
		return localPos;
	}

	// 3枚以上になるとカードはみ出してしまうので、ハンドに収まるように並べていく
	private void AdjustCardGap(int cardCount)
	{
		// Starts from the layout gap and shrinks it only if the row would be wider than
		// cardAreaSize.x. The row width is measured as (n - 1) gaps plus one card width, where
		// cardScale.x serves as that width.
		UIInfo uiInfo = UIInfos[place.CurrentHandIDX];
		cardGap = uiInfo.cardGap;

		Vector2 areaSize = uiInfo.cardAreaSize;
		float size = (cardCount - 1) * cardGap + uiInfo.cardScale.x;

		if (size > areaSize.x)
		{
			if (cardCount > 1)
			{
				// Spreads the overflow across the n - 1 gaps. For example, gap 100, card width
				// 150, area 300 and 3 cards give a width of 350, so the gap drops by 50 / 2 to 75
				// and the row becomes exactly 300. A single card never changes the gap.
				cardGap -= (size - areaSize.x) / (cardCount - 1);
			}
		}
	}

	/// <summary>
	/// Coroutine that turns status into point text, colour and visibility, and optionally plays the
	/// matching effect. With showEffect set, Alpha or Gamma first adds a 0.15 second delay.
	/// </summary>
	public IEnumerator UpdateStatus( bool showEffect = false )
	{
		if (status == null)
		{
			yield break;
		}

		if (showEffect)
		{
			if (status.Alpha || status.Gamma)
			{
				yield return JOB.Manager.Instance.WaitForSeconds( 0.15f );
			}
		}

		string	pointText	= string.Empty;
		// Points are shown only when Gamma is set or Codes has entries. Otherwise both point
		// displays are hidden, as in the else branch.
		BJM_Define.PointsColor	pointColor	= BJM_Define.NormalColor;

		// バーストとブラックジャック以外は点数計算をする
		if (status.Gamma || 0 < status.Codes.Count)
		{
			pointColor	= BJM_Define.NormalColor;
			if ( status.Alpha )
			{
				pointText	= "21";
				pointColor	= BJM_Define.BlackjackColor;
			}
			else if ( status.Gamma )
			{
				pointText	= "Bust";
				pointColor	= BJM_Define.BustColor;

				// バーストしていたらカードの色を変更
				SetCardBust( true );
			}
			else
			{
				// With neither Alpha nor Gamma set, every entry in Codes is joined with "/", so
				// two entries produce text like "a/b". Beta only changes the colour.
				for (int i = 0; i < status.Codes.Count; ++i)
				{
					if ( 0 < i )
					{
						pointText += "/";
					}
					pointText += status.Codes[i];
				}

				if (status.Beta)
				{
					pointColor	= BJM_Define.TweentyoneColor;
				}
			}

			if (pointBigLabel != null)
			{
				pointBigLabel.text = pointText;
				pointBigLabel.color = pointColor.label;
			}

			if (pointBigOutline != null)
			{
				pointBigOutline.color = pointColor.outLine;
			}

			// The outline shows only for a flagged result or while this hand has the turn. Its
			// colour was set above regardless.
			CommonTools.SetActive(pointBigOutline, status.Alpha || status.Gamma || status.Beta || turn);

			if (pointSmallLabel != null)
			{
				pointSmallLabel.text = pointText;
				pointSmallLabel.color = pointColor.label;
			}

			// Both labels get the same text, but at most one is shown. Big is used when this hand
			// is the current one, small when it is not, and neither shows with fewer than two
			// cards.
			CommonTools.SetActive( pointBig , (2 <= cards.Count && place.CurrentHandIDX == constHandIDX) );		// ハンドが2枚未満の場合はポイントを非表示
			CommonTools.SetActive( pointSmall, (2 <= cards.Count && place.CurrentHandIDX != constHandIDX) );
		}
		else
		{
			CommonTools.SetActive( pointBig, false );
			CommonTools.SetActive( pointSmall, false );
		}

		// Effects are chosen in the order Alpha, Gamma, Beta, and only the first set flag plays.
		if (showEffect)
		{
			if (status.Alpha)
			{
				yield return JOB.Manager.Instance.StartJob( ShowBlackjackEffect() );
			}
			else if (status.Gamma)
			{
				yield return JOB.Manager.Instance.StartJob( ShowBustEffect() );
			}
			else if (status.Beta)
			{
				yield return JOB.Manager.Instance.StartJob( ShowTweentyoneEffect() );
			}
		}
		else
		{
			// Without effects, the persistent blackjack display is restored straight to its final
			// animation frame, so re-running UpdateStatus does not replay its intro.
			if (pointBlackjack != null)
			{
				CommonTools.SetActive( pointBlackjack, status.Alpha );		// ブラックジャックになると必ずエフェクトが発生するのでエフェクトの確認は不要

				// ブラックジャックは常駐エフェクトなので毎回アニメーションの最終フレームまでスキップ
				if (status.Alpha)
				{
					CommonTools.ShowAnimationLastState( pointBlackjack.GetComponent<Animation>() );
				}
			}
		}
	}

	/// <summary>
	/// Tints every card's UISprite with BustCardColor. Cards without a UISprite are skipped.
	/// </summary>
	public void SetCardBust(bool isBust)
	{
		for (int i = 0; i < cards.Count; ++i)
		{
			UISprite cardSprite = cards[i].GetComponent<UISprite>();
			if (cardSprite != null)
			{
				cardSprite.color = BJM_Define.BustCardColor;
			}
		}
	}

	#endregion

	#region BettingMoney

	/// <summary>
	/// A place with no occupant always records a bet of zero, which hides both bet labels on the
	/// next label update.
	/// </summary>
	public void SetBettingMoney( long money, bool updateLabel = true )
	{
		if (place.Occupant == null)
		{
			money = 0;
		}

		betAmount = money;

		if (updateLabel)
		{
			UpdateBettingMoneyLabel();
		}
	}

	public void UpdateBettingMoneyLabel()
	{
		string betText = CommonTools.MoneyFormat( betAmount, GameDefine.GameMoneyCurrency );

		// As with points, the big label is for the current hand and the small one for the others.
		// Neither shows when betAmount is zero or negative.
		CommonTools.SetActive( bettingMoneyBig, (0 < betAmount && place.CurrentHandIDX == constHandIDX) );
		if (bettingMoneyBigLabel != null)
		{
			bettingMoneyBigLabel.text = betText;
		}

		CommonTools.SetActive( bettingMoneySmall, (0 < betAmount && place.CurrentHandIDX != constHandIDX) );
		if (bettingMoneySmallLabel != null)
		{
			bettingMoneySmallLabel.text = betText;
		}
	}

	#endregion

	/// <summary>
	/// 自動配置(配り始めの状態を作る)
	/// </summary>
	public IEnumerator ArrangeDealing( bool showEffect = true )
	{
		// Layout for the opening deal. Positions are computed for one more card than is present,
		// so existing cards shift to make room for the next card dealt.
		UIInfo uiInfo = UIInfos[place.CurrentHandIDX];

		int iMax = cards.Count;

		// Loads and fits the gap for iMax + 1 cards before any position is computed, because
		// GetCardPosition reads cardGap.
		AdjustCardGap(iMax + 1);

		// 最終地点の座標をあらかじめ算出
		List<Vector3> endPos = new List<Vector3>();
		for ( int i=0; i < iMax; ++i )
		{
			Vector3 pos = GetCardPosition( i, iMax + 1 );
			endPos.Add( pos );
		}

		// ポイントの位置をカードと被らないように移動(レシオは1.16xの間は多重表示なのでその間は出力不可)
		Vector3 pointPos = Vector3.zero;
		switch ( DrareVo.Util.NmDisplay.GetRatio() )
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:	pointPos = uiInfo.pointPos.position_16_9; break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:	pointPos = uiInfo.pointPos.position_5_3; break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:	pointPos = uiInfo.pointPos.position_3_2; break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:	pointPos = uiInfo.pointPos.position_4_3; break;
		// その他のレシオは3:2の物を使う
		default: pointPos = uiInfo.pointPos.position_3_2; break;
		}

		// On 3:2 and 4:3 screens, the point display is moved to the left of the first card for
		// other hands and the dealer. On other ratios it moves in those cases and also for this
		// hand unless both indices are 0; otherwise it keeps the ratio preset.
		DrareVo.Util.NmDisplayRatio ratio = DrareVo.Util.NmDisplay.GetRatio();
		if (ratio == DrareVo.Util.NmDisplayRatio.Ratio_3_2 || ratio == DrareVo.Util.NmDisplayRatio.Ratio_4_3)
		{
			// dealerは位置調節が必要ない
			if (place.CurrentHandIDX != constHandIDX || place.isDealer)
			{
				pointPos.x = GetCardPosition(0, iMax + 1).x + (uiInfo.pointCardGap * uiInfo.pointBigScale.x);
			}
		}
		else
		{
			// シート１の場合も位置調整が必要
			if (place.CurrentHandIDX != 0 || constHandIDX != 0  || place.isDealer)
			{
				pointPos.x = GetCardPosition(0, iMax + 1).x + (uiInfo.pointCardGap * uiInfo.pointBigScale.x);
			}
		}

		// エフェクトあるない
		if (showEffect)
		{
			// The cards and the big point display are tweened over arrange.time. The coroutine
			// then waits that long, stops the tweens and falls through to the snap below.
			BJM_Define.TweenInfo arrange = BJM_Define.ArrangeDealing;

			yield return JOB.Manager.Instance.WaitForSeconds( arrange.waitTime );

			for (int i = 0 ; i < iMax; ++i)
			{
				if (i >= cards.Count)
				{
					break;
				}
				// カードを移動
				iTween.MoveTo(cards[i] , iTween.Hash(
					"isLocal" , true , "position" , endPos[i] , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// カードをスケールをもともとと同じに
				iTween.ScaleTo(cards[i] , iTween.Hash(
					"isLocal" , true , "scale" , uiInfo.cardScale , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
				JOB.Manager.Instance.AddiTweenTargetObject( cards[i] );
			}

			// ポイント表示
			if (pointBig != null)
			{
				iTween.MoveTo(pointBig , iTween.Hash(
					"isLocal" , true , "position" , pointPos , "time" , arrange.time , "easeType" , arrange.easeType));
				iTween.ScaleTo(pointBig , iTween.Hash(
					"isLocal" , true , "scale" , uiInfo.pointBigScale , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
				JOB.Manager.Instance.AddiTweenTargetObject( pointBig );
			}

			// Waits the full tween time before stopping, so the tweens normally finish before the
			// final snap.
			yield return JOB.Manager.Instance.WaitForSeconds( BJM_Define.ArrangeDealing.time );

			// iTweenを止める
			for (int i = 0 ; i < iMax; ++i)
			{
				if (i >= cards.Count)
				{
					break;
				}
				iTween.Stop(cards[i]);
			}
			if (pointBig != null)
			{
				iTween.Stop( pointBig );
			}
		}

		// エフェクトないかスキップで正しい状態を出す

		 // カードを移動
		for (int i = 0 ; i < iMax; ++i)
		{
			if (i >= cards.Count)
			{
				break;
			}
			// Runs with or without effects, so objects end exactly on target even if a tween was
			// cut short. The i >= cards.Count guard covers cards removed while the coroutine
			// waited.
			cards[i].transform.localPosition = endPos[i];
			cards[i].transform.localScale = uiInfo.cardScale;
		}

		// The highlight is resized for the actual card count, not iMax + 1, so it fits the cards
		// shown now.
		ResizeCardTurn();

		// ポイント表示
		if (pointBig != null)
		{
			pointBig.transform.localPosition = pointPos;
			pointBig.transform.localScale = uiInfo.pointBigScale;
		}
	}

	/// <summary>
	/// 自動配置
	/// </summary>
	public IEnumerator Arrange( ArrangeType arrangeType )
	{
		// General re-layout for the current card count. The tween timing is picked by arrangeType,
		// and everything ends snapped to its final position like ArrangeDealing.
		UIInfo uiInfo = UIInfos[place.CurrentHandIDX];

		int iMax = cards.Count;
		int iMaxChip = chips.Count;

		// Bet displays in this method show only when chips exist, not according to betAmount.
		bool existChips = 0 < iMaxChip;
		bool existCards = 2 <= iMax;

		if (status != null)
		{
			// With a status, points show only when Alpha is not set and Gamma is set or Codes has
			// entries. For example, two cards with empty Codes and no flags keep both point
			// displays hidden.
			existCards &= (status.Alpha == false && (status.Gamma == true || 0 < status.Codes.Count));
		}

		// Fits the gap to the real card count, unlike ArrangeDealing, which reserves a slot for an
		// extra card.
		AdjustCardGap(iMax);

		// 最終地点の座標をあらかじめ算出
		List<Vector3> endCardPos = new List<Vector3>();
		List<Vector3> preCardPos = new List<Vector3>();

		for (int i = 0 ; i < iMax ; ++i) 
		{
			Vector3 endPos = GetCardPosition( i, iMax );
			endCardPos.Add( endPos );

			Vector3 localPos = cards[i].transform.localPosition;
			Vector3 prePos = endPos;

			if (arrangeType == ArrangeType.Split)
			{
				// 移動元Zと移動先Zが違う場合でtweenしてしまうと、
				// 移動元Zから0Zになり、0から移動先Zの値を経由してしまう。
				// そのため、Splitの時のみ移動元の値を取得して、移動する(分配しないと移動で面倒な計算が必要になる)
				prePos.z = localPos.z;
			}

			preCardPos.Add( prePos );
		}

		List<Vector3> endChipPos = new List<Vector3>();
		List<Vector3> preChipPos = new List<Vector3>();

		for ( int i = 0; i < chips.Count; ++i )
		{
			// Chip targets come from GetChipLocalPosition with the chip's list index, so under
			// Epsilon the first chip goes left and all later ones go right.
			Vector3 endPos = GetChipLocalPosition( i );

			endChipPos.Add( endPos );

			Vector3	localPos	= chips[i].transform.localPosition;
			Vector3	prePos		= endPos;
			
			if ( arrangeType == ArrangeType.Split )
			{
				// 移動元Zと移動先Zが違う場合でtweenしてしまうと、
				// 移動元Zから0Zになり、0から移動先Zの値を経由してしまう。
				// そのため、Splitの時のみ移動元の値を取得して、移動する(分配しないと移動で面倒な計算が必要になる)
				prePos.z = localPos.z;
			}
			
			preChipPos.Add( prePos );
		}

		// ポイントの位置をカードと被らないように移動(レシオは1.16xの間は多重表示なのでその間は出力不可)
		Vector3 pointPos = Vector3.zero;
		switch ( DrareVo.Util.NmDisplay.GetRatio() )
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:	pointPos = uiInfo.pointPos.position_16_9; break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:	pointPos = uiInfo.pointPos.position_5_3; break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:	pointPos = uiInfo.pointPos.position_3_2; break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:	pointPos = uiInfo.pointPos.position_4_3; break;
		// その他のレシオは3:2の物を使う
		default: pointPos = uiInfo.pointPos.position_3_2; break;
		}

		// Same point placement rules as ArrangeDealing, but measured from the first card of the
		// current count.
		DrareVo.Util.NmDisplayRatio ratio = DrareVo.Util.NmDisplay.GetRatio();
		if (ratio == DrareVo.Util.NmDisplayRatio.Ratio_3_2 || ratio == DrareVo.Util.NmDisplayRatio.Ratio_4_3)
		{
			// dealerは位置調節が必要ない
			if (place.CurrentHandIDX != constHandIDX || place.isDealer)
			{
				pointPos.x = GetCardPosition(0).x + (uiInfo.pointCardGap * uiInfo.pointBigScale.x);
			}
		}
		else
		{
			// シート１の場合も位置調整が必要
			if (place.CurrentHandIDX != 0 || constHandIDX != 0 || place.isDealer)
			{
				pointPos.x = GetCardPosition(0).x + (uiInfo.pointCardGap * uiInfo.pointBigScale.x);
			}
		}

		// エフェクトあるない
		if (arrangeType != ArrangeType.None)
		{
			// Every non-None type assigns a timing below, and this block runs only for non-None
			// types.
			BJM_Define.TweenInfo arrange = null;
			if (arrangeType == ArrangeType.DoubleDown)
			{
				arrange = BJM_Define.ArrangeDoubleDown;
			}
			if (arrangeType == ArrangeType.Split)
			{
				arrange = BJM_Define.ArrangeSplit;
			}
			if (arrangeType == ArrangeType.ChangeCurrentHand)
			{
				arrange = BJM_Define.ArrangeChangeCurrentHand;
			}

			// Cards, point displays, chips and both bet displays all tween with the same time and
			// ease, then stop together after one wait.
			yield return JOB.Manager.Instance.WaitForSeconds( arrange.waitTime );

			for (int i = 0 ; i < iMax; ++i)
			{
				if (i >= cards.Count)
				{
					break;
				}
				// カードを移動
				iTween.MoveTo(cards[i] , iTween.Hash(
					"isLocal" , true , "position" , endCardPos[i] , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// カードをスケールをもともとと同じに
				iTween.ScaleTo(cards[i] , iTween.Hash(
					"isLocal" , true , "scale" , uiInfo.cardScale , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
				JOB.Manager.Instance.AddiTweenTargetObject( cards[i] );
			}

			// ハンドがブラックジャックなどの場合は非表示にしておき、描画前にデフォルト値で再表示してしまうのを防ぎ、アニメーション終了後に表示する
			if (arrangeType == ArrangeType.ChangeCurrentHand)
			{
				// For ChangeCurrentHand, visibility is set before the tweens start. This keeps a
				// point display from appearing with default values and then jumping.
				CommonTools.SetActive( pointBig, existCards && place.CurrentHandIDX == constHandIDX );		// ハンドが2枚未満の場合はポイントを非表示
				CommonTools.SetActive( pointSmall, existCards && place.CurrentHandIDX != constHandIDX );
			}

			// ポイント表示
			if (pointBig != null)
			{
				iTween.MoveTo(pointBig , iTween.Hash(
					"isLocal" , true , "position" , pointPos , "time" , arrange.time , "easeType" , arrange.easeType));
				iTween.ScaleTo(pointBig , iTween.Hash(
					"isLocal" , true , "scale" , uiInfo.pointBigScale , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
				JOB.Manager.Instance.AddiTweenTargetObject( pointBig );
			}

			if (pointSmall != null)
			{
				iTween.MoveTo(pointSmall , iTween.Hash(
					"isLocal" , true , "position" , pointPos , "time" , arrange.time , "easeType" , arrange.easeType));
				iTween.ScaleTo(pointSmall , iTween.Hash(
					"isLocal" , true , "scale" , uiInfo.pointSmallScale , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
				JOB.Manager.Instance.AddiTweenTargetObject( pointSmall );
			}

			// チップ
			for (int i = 0 ; i < iMaxChip; ++i)
			{
				if (i >= chips.Count)
				{
					break;
				}
				// チップを移動
				iTween.MoveTo(chips[i] , iTween.Hash(
					"isLocal" , true , "position" , endChipPos[i] , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// チップのスケールをもともとと同じに
				iTween.ScaleTo(chips[i] , iTween.Hash(
					"isLocal" , true , "scale" , uiInfo.chipScale , "time" , arrange.time , "easeType" , arrange.easeType));
				
				// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
				JOB.Manager.Instance.AddiTweenTargetObject( chips[i] );
			}

			if (arrangeType == ArrangeType.ChangeCurrentHand)
			{
				CommonTools.SetActive( bettingMoneyBig, existChips && place.CurrentHandIDX == constHandIDX );
				CommonTools.SetActive( bettingMoneySmall, existChips && place.CurrentHandIDX != constHandIDX );
			}

			if (bettingMoneyBig != null)
			{
				iTween.MoveTo(bettingMoneyBig , iTween.Hash(
					"isLocal" , true , "position" , uiInfo.bettingMoneyPos , "time" , arrange.time , "easeType" , arrange.easeType));
				iTween.ScaleTo(bettingMoneyBig , iTween.Hash(
					"isLocal" , true , "scale" , uiInfo.bettingMoneyBigScale , "time" , arrange.time , "easeType" , arrange.easeType));

				// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
				JOB.Manager.Instance.AddiTweenTargetObject( bettingMoneyBig );
			}

			if (bettingMoneySmall != null)
			{
				iTween.MoveTo(bettingMoneySmall , iTween.Hash(
					"isLocal" , true , "position" , uiInfo.bettingMoneyPos , "time" , arrange.time , "easeType" , arrange.easeType));
				iTween.ScaleTo(bettingMoneySmall, iTween.Hash(
					"isLocal" , true , "scale" , uiInfo.bettingMoneySmallScale, "time" , arrange.time , "easeType" , arrange.easeType));

				// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
				JOB.Manager.Instance.AddiTweenTargetObject( bettingMoneySmall );
			}

			// After this wait, all tweens are stopped, and the code below places each object at
			// its exact target.
			yield return JOB.Manager.Instance.WaitForSeconds( arrange.time );
			
			// iTweenを止める
			for (int i = 0 ; i < iMax; ++i)
			{
				if (i >= cards.Count)
				{
					break;
				}
				iTween.Stop(cards[i]);
			}
			if (pointBig != null)
			{
				iTween.Stop( pointBig );
			}
			if (pointSmall != null)
			{
				iTween.Stop( pointSmall );
			}

			for (int i = 0 ; i < iMaxChip; ++i)
			{
				if (i >= chips.Count)
				{
					break;
				}
				iTween.Stop(chips[i]);
			}
			if (bettingMoneyBig != null)
			{
				iTween.Stop( bettingMoneyBig );
			}
			if (bettingMoneySmall != null)
			{
				iTween.Stop( bettingMoneySmall );
			}
		}

		// エフェクトないかスキップで正しい状態を出す

			// カードを移動
			for (int i = 0 ; i < iMax; ++i)
			{
				if (i >= cards.Count)
				{
					break;
				}
				// This snap runs for every arrangeType; for None it is the only step.
				cards[i].transform.localPosition = endCardPos[i];
				cards[i].transform.localScale = uiInfo.cardScale;
			}

			ResizeCardTurn();

			// Unlike UpdateStatus, visibility here uses existCards, which combines card count with
			// the status flags.
			CommonTools.SetActive( pointBig, existCards && place.CurrentHandIDX == constHandIDX );		// ハンドが2枚未満の場合はポイントを非表示

			if (pointBig != null)
			{
				pointBig.transform.localPosition = pointPos;
				pointBig.transform.localScale = uiInfo.pointBigScale;
			}

			CommonTools.SetActive( pointSmall, existCards && place.CurrentHandIDX != constHandIDX );		// ハンドが2枚未満の場合はポイントを非表示

			if (pointSmall != null)
			{
				pointSmall.transform.localPosition = pointPos;
				pointSmall.transform.localScale = uiInfo.pointSmallScale;
			}

			for (int i = 0 ; i < iMaxChip; ++i)
			{
				if (i >= chips.Count)
				{
					break;
				}
				chips[i].transform.localPosition = endChipPos[i];
				chips[i].transform.localScale = uiInfo.chipScale;
			}

			CommonTools.SetActive( bettingMoneyBig, existChips && place.CurrentHandIDX == constHandIDX );

			if (bettingMoneyBig != null)
			{
				bettingMoneyBig.transform.localPosition = uiInfo.bettingMoneyPos;
				bettingMoneyBig.transform.localScale = uiInfo.bettingMoneyBigScale;
			}

			CommonTools.SetActive( bettingMoneySmall, existChips && place.CurrentHandIDX != constHandIDX );

			if (bettingMoneySmall != null)
			{
				bettingMoneySmall.transform.localPosition = uiInfo.bettingMoneyPos;
				bettingMoneySmall.transform.localScale = uiInfo.bettingMoneySmallScale;
			}
	}
	
	/// <summary>
	/// Widens the highlight by the total gap span, (count - 1) × cardGap. For example, 3 cards at
	/// gap 75 add 150 to the base x scale. It is positioned at cardPos, one unit further along z so
	/// it sits behind the cards.
	/// </summary>
	private void ResizeCardTurn()
	{
		if (cardTurn != null)
		{
			Vector3 scale = cardTurnScale;
			scale.x += (cards.Count - 1) * cardGap;
			cardTurn.transform.localScale = scale;

			UIInfo uiInfo = UIInfos[place.CurrentHandIDX];
			
			Vector3 pos = uiInfo.cardPos;
			pos.z++;
			cardTurn.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Resizing only when showing keeps the highlight matched to the current cards; hiding leaves
	/// its size as it was.
	/// </summary>
	public void ShowCardTurn(bool show = true)
	{
		if (show)
		{
			ResizeCardTurn();
		}
		CommonTools.SetActive( cardTurn, show );
	}

	/// <summary>
	/// Both coroutines are started without waiting, so the point refresh and the scale tween run
	/// side by side.
	/// </summary>
	public void SetTurn(bool turn)
	{
		this.turn = turn;

		Coroutine stus = JOB.Manager.Instance.StartJob( UpdateStatus() );
		Coroutine traj = JOB.Manager.Instance.StartJob( ChangeTurnScale() );
	}

	/// <summary>
	/// Scales the turn object to TurnHandScale while the hand has the turn and back to one
	/// otherwise. Nothing happens if it is already at the target scale.
	/// </summary>
	public IEnumerator ChangeTurnScale( bool showEffect = true )
	{
		if (turnScaleObject != null)
		{
			BJM_Define.TweenInfo size = BJM_Define.TurnHandScaleTween;
			Vector3 scale = Vector3.one;
			if (turn)
			{
				scale = BJM_Define.TurnHandScale;
			}

			if (turnScaleObject.transform.localScale != scale)
			{
				if (showEffect)
				{
					iTween.ScaleTo(turnScaleObject , iTween.Hash(
						"isLocal" , true , "scale" , scale , "time" , size.time , "easeType" , size.easeType));
					
					// AwakeないでfalseにしたオブジェクトはAddiTweenしてやらないと、値変更がキャンセル/コルーチン停止したりする
					JOB.Manager.Instance.AddiTweenTargetObject( turnScaleObject );
	
					yield return JOB.Manager.Instance.WaitForSeconds( size.time );
					
				}

				{
					// 止める
					iTween.Stop(turnScaleObject);

					// The tween is always stopped and the scale set exactly. Without showEffect,
					// this is an immediate jump.
					turnScaleObject.transform.localScale = scale;
				}
			}
		}
	}

	/// <summary>
	/// Returns one when there is no turn object, matching the scale ChangeTurnScale uses when the
	/// hand has no turn.
	/// </summary>
	public Vector3 GetTurnScale()
	{
		if (turnScaleObject != null)
		{
			return turnScaleObject.transform.localScale;
		}
		return Vector3.one;
	}

	/// <summary>
	/// Moves the effect root to the layout of the given hand index. Indices outside 0 to 3 are
	/// ignored.
	/// </summary>
	public void UpdateEffectPos( int lastHandIndex )
	{
		if (lastHandIndex < 0 || lastHandIndex >= 4)
		{
			return;
		}

		UIInfo uiInfo = UIInfos[lastHandIndex];
		if (effectRoot != null)
		{
			effectRoot.transform.localPosition = uiInfo.effectPos;
			effectRoot.transform.localScale = uiInfo.effectScale;
		}
	}

	/// <summary>
	/// Does nothing unless the game main is a BJM_Main. For a player hand it also triggers the
	/// dealer's blackjack action, then plays the effect and sound and waits one clip length.
	/// </summary>
	public IEnumerator ShowBlackjackEffect()
	{
		BJM_Main main = GameModule.GameMain as BJM_Main;
		if (main == null)
		{
			yield break;
		}

		if (main != null && place.isDealer == false)
		{
			if (main.Dealer != null)
			{
				main.Dealer.ShowAction( DealerActionKind.DEALER_ACTION_BLACKJACK );
			}
		}

		// A null blackjackEffect skips the persistent display as well, since it is turned on only
		// at the end of this block.
		if (blackjackEffect != null)
		{
			CommonTools.SetActive( blackjackEffect, true );
			
			// ディーラーの最初のカードがAか10ならば、BLACKJACK ボイスのバリエーションを変えている
			if ((main != null) && main.DealerFirstCardIsAceOrTen())
			{
				// The sound variant depends on main.DealerFirstCardIsAceOrTen.
				SoundSystem.Instance.PlaySound( BJM_Sound.Blackjack2 );
			}
			else
			{
				SoundSystem.Instance.PlaySound( BJM_Sound.Blackjack );
			}

			// アニメーションの長さ分待つ
			if (blackjackEffect.GetComponent<Animation>() != null)
			{
				// With no Animation or clip there is no wait, so the effect is switched on and off
				// within the same frame. The other Show*Effect methods behave the same way.
				if (blackjackEffect.GetComponent<Animation>().clip != null)
				{
					yield return JOB.Manager.Instance.WaitForSeconds( blackjackEffect.GetComponent<Animation>().clip.length );
				}
			}

			{
				// The persistent display is turned on only while a status exists. The one-shot
				// effect is turned off afterwards either way.
				if (status != null)
				{
					// ブラックジャック成立中は常駐エフェクトを表示(エフェクトがない場合はエフェクトアニメーションイベントが呼ばれないので、表示もされない)
					CommonTools.SetActive( pointBlackjack, true );
				}
				// エフェクトを終了
				CommonTools.SetActive( blackjackEffect, false );
			}
		}

	}

	/// <summary>
	/// Shows the bust effect and sound for one clip length, then hides it.
	/// </summary>
	public IEnumerator ShowBustEffect()
	{
		if (bustEffect != null)
		{
			CommonTools.SetActive( bustEffect, true );

			SoundSystem.Instance.PlaySound( BJM_Sound.Bust );

			// アニメーションの長さ分待つ
			if (bustEffect.GetComponent<Animation>() != null)
			{
				if (bustEffect.GetComponent<Animation>().clip != null)
				{
					yield return JOB.Manager.Instance.WaitForSeconds( bustEffect.GetComponent<Animation>().clip.length );
				}
			}

			{
				// エフェクトを終了
				CommonTools.SetActive( bustEffect, false );
			}
		}
	}

	/// <summary>
	/// Like ShowBlackjackEffect, it needs a BJM_Main and triggers the dealer's twenty-one action
	/// for player hands.
	/// </summary>
	public IEnumerator ShowTweentyoneEffect()
	{
		BJM_Main main = GameModule.GameMain as BJM_Main;
		if (main == null)
		{
			yield break;
		}

		if (place.isDealer == false)
		{
			if (main.Dealer != null)
			{
				main.Dealer.ShowAction( DealerActionKind.DEALER_ACTION_TWENTYONE );
			}
		}

		if (twentyoneEffect != null)
		{

			CommonTools.SetActive( twentyoneEffect, true );		// エフェクトの真上に光るサークルが出るので、被せて出ないように点数表示を先に非表示
			CommonTools.SetActive( pointBigLabel, false );
			CommonTools.SetActive( pointBigOutline, false );
			SoundSystem.Instance.PlaySound( BJM_Sound.Twentyone );

			// アニメーションの長さ分待つ
			if (twentyoneEffect.GetComponent<Animation>() != null)
			{
				if (twentyoneEffect.GetComponent<Animation>().clip != null)
				{
					yield return JOB.Manager.Instance.WaitForSeconds( twentyoneEffect.GetComponent<Animation>().clip.length );
				}
			}

			// エフェクトを終了前にサークルエフェクトがあるので、エフェクトの途中で再度表示する
			CommonTools.SetActive( pointBigLabel, true );
			// Both the label and the outline are switched back on here, whatever their state was
			// before the effect.
			CommonTools.SetActive( pointBigOutline, true );
			yield return null;			// 1フレーム待たないと、表示しないことがある

			{
				// エフェクトを終了
				CommonTools.SetActive( twentyoneEffect, false );
			}
		}

	}

	/// <summary>
	/// Shows the win effect for one clip length, with sound only when playSound is set.
	/// </summary>
	public IEnumerator ShowWinEffect(bool playSound = true)
	{
		if (winEffect != null)
		{
			CommonTools.SetActive( winEffect, true );
			if (playSound)
			{
				SoundSystem.Instance.PlaySound( BJM_Sound.Win );
			}
			// アニメーションの長さ分待つ
			if (winEffect.GetComponent<Animation>() != null)
			{
				if (winEffect.GetComponent<Animation>().clip != null)
				{
					yield return JOB.Manager.Instance.WaitForSeconds( winEffect.GetComponent<Animation>().clip.length );
				}
			}

			{
				// エフェクトを終了
				CommonTools.SetActive( winEffect, false );
			}
		}
	}

	/// <summary>
	/// Tints the cards first, then shows the lose effect for one clip length, with optional sound.
	/// </summary>
	public IEnumerator ShowLoseEffect(bool playSound = true)
	{
		// バーストの場合は切替が速いので、勝負後に演出に入る前にカード色を変更
		SetCardBust( true );

		if (loseEffect != null)
		{
			CommonTools.SetActive( loseEffect, true );
			if (playSound)
			{
				SoundSystem.Instance.PlaySound( BJM_Sound.Lose );
			}
			// アニメーションの長さ分待つ
			if (loseEffect.GetComponent<Animation>() != null)
			{
				if (loseEffect.GetComponent<Animation>().clip != null)
				{
					yield return JOB.Manager.Instance.WaitForSeconds( loseEffect.GetComponent<Animation>().clip.length );
				}
			}

			{
				// エフェクトを終了
				CommonTools.SetActive( loseEffect, false );
			}
		}
	}

	/// <summary>
	/// Shows the push effect for one clip length, with optional sound, then hides it.
	/// </summary>
	public IEnumerator ShowPushEffect(bool playSound = true)
	{
		if (pushEffect != null)
		{
			CommonTools.SetActive( pushEffect, true );
			if (playSound)
			{
				SoundSystem.Instance.PlaySound( BJM_Sound.Push );
			}
			// アニメーションの長さ分待つ
			if (pushEffect.GetComponent<Animation>() != null)
			{
				if (pushEffect.GetComponent<Animation>().clip != null)
				{
					yield return JOB.Manager.Instance.WaitForSeconds( pushEffect.GetComponent<Animation>().clip.length );
				}
			}

			{
				// エフェクトを終了
				CommonTools.SetActive( pushEffect, false );
			}
		}
	}
}
