/*
 * Builds and manages the chip stacks on a table. In Awake it copies the inspector spacing and drop
 * settings into static fields that PokerChipsStack reads, and it indexes the child
 * PokerChipsStackGroup components by their own group index. An amount of money becomes a list of
 * denominations through PokerChipsCommon.BuildChipStackInfo, using the allowed chips given to
 * SetUsingChipList. Each denomination is cloned from the sprite at the same position in
 * spriteChips, then placed either into a group stack or into a new stack cloned from stackDummy.
 * UpdateChips builds a new stack, swaps it in for the existing one and destroys the old one.
 * SetUsingChipList must run before stacks are built, because the choice of denominations depends
 * on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



[ExecuteInEditMode]
public class PokerChips : MonoBehaviour
{
    [SerializeField] 
    String prefixStackGroup = "StackGroup_";
    
    [SerializeField] 
    String prefixStackInGroup = "Stack_";
    
    [SerializeField] 
    private GameObject shadow;
    
    [SerializeField] 
    private GameObject collections;
    
    [SerializeField] 
    private GameObject stacksRoot;
    
    /// <summary>
    /// Chip간의 사이 간격
    /// </summary>
    [SerializeField] 
    float gap = 5;

    /// <summary>
    /// Chip간 랜덤으로 겹치기 사용여부
    /// </summary>
	[SerializeField]
	private bool useGapRandom = false;

	/// <summary>
	/// Chip간 랜덤으로 겹치기 gap
	/// </summary>
	[SerializeField]
	private float gapRandom = 5.0f;
    
    /// <summary>
    /// 게임에서 처리할 스택 그룹 개수
    /// </summary>
    [SerializeField] 
    int stackGroupCount = 1;
    
    /// <summary>
    /// 스택 그룹 간 스택 개수
    /// </summary>
    [SerializeField] 
    int stackCountPerGroup = 1;
    
    /// <summary>
    /// 스택 당 최대 개수
    /// </summary>
    [SerializeField] 
    int maxChipCount = 15;
    
    /// <summary>
    /// 스택 그룹 리스트
    /// </summary>
    [SerializeField] 
    List<PokerChipsStackGroup> groupList = new List<PokerChipsStackGroup>();
    
    /// <summary>
    /// 스택 그룹 딕셔너리
    /// </summary>
    private Dictionary<int, PokerChipsStackGroup> groupDic = new Dictionary<int, PokerChipsStackGroup>();
    
    /// <summary>
    /// Number of groups found under this object in Awake; it bounds the loop that fills groupDic.
    /// </summary>
    private int groupCount = 0;
    
    
    /// <summary>
    /// 캐릭터에서 스택으로 칩 떨어뜨릴 때의 오프셋
    /// </summary>
    [SerializeField] 
    float chipDropOffset = 10;
    
    /// <summary>
    /// 캐릭터에서 스택으로 칩 떨어뜨릴 때의 간격
    /// </summary>
    [SerializeField] 
    float chipDropDuration = 0.1f;
    
    [SerializeField] 
	String chipTag = "smallchip";
	
    /// <summary>
    /// Paired by position with spriteChips: the sprite for money[i] is spriteChips[i], so the two
    /// lists must keep the same order and length.
    /// </summary>
    public List<PokerChipsCommon.CHIPMONEY> money = new List<PokerChipsCommon.CHIPMONEY>();

	/// <summary>
	/// Using ChipList
	/// </summary>
	private List<long> usingChipList = new List<long>();

	/// <summary>
	/// Using ChipMoneyList
	/// </summary>
	private List<PokerChipsCommon.CHIPMONEY> usingChipMoneyList = new List<PokerChipsCommon.CHIPMONEY>();

	/// <summary>
	/// 칩 간격
	/// </summary>
	private static float _chipGap = 4f;

	/// <summary>
	/// 칩의 드랍 오프셋
	/// </summary>
	private static float _chipDropOffset = 1f;

	/// <summary>
	/// 칩의 드랍 쿼리션
	/// </summary>
	private static float _chipDropDuration = 0.1f;
	
	/// <summary>
	/// 칩 스프라이트 리스트
	/// </summary>
	public List<UISprite> spriteChips = new List<UISprite>();

    /// <summary>
    /// 스택 더미
    /// </summary>
    [SerializeField] 
	PokerChipsStack stackDummy;
	



	
	/// <summary>
	/// The values are copied into statics because PokerChipsStack reads gap, drop offset and
	/// duration through static getters and holds no reference to this component; with several
	/// PokerChips in a scene, the last one to wake sets them for all.
	/// </summary>
	void Awake()
    {
        _chipGap = gap;
        
        _chipDropOffset = chipDropOffset;
        _chipDropDuration = chipDropDuration;
        
        // Inspector entries are replaced by the groups that are actually present in the hierarchy
        // at wake time.
        groupList.Clear();
        PokerChipsStackGroup[] chipsGroup = GetComponentsInChildren<PokerChipsStackGroup>();
        if (chipsGroup != null)
            groupList.AddRange(chipsGroup);
        groupCount = groupList.Count;
        
        // Keyed by each group's serialized index rather than its position, so two groups that
        // share an index make Dictionary.Add throw.
        groupDic.Clear();
        for(int i = 0;i < groupCount; ++i)
            groupDic.Add(groupList[i].GetGroupIndex(), groupList[i]);
    }
    
	/// <summary>
	/// Read by PokerChipsStack.AddChip and GetTopPosition; before any Awake has run, these getters
	/// return the defaults 4, 1 and 0.1.
	/// </summary>
	public static  float GetChipGap()
	{
		return _chipGap;
	}

    public static  float GetChipDropOffset()
	{
		return _chipDropOffset;
	}
	
    public static  float GetChipDropDuration()
	{
		return _chipDropDuration;
	}
    
	void Start()
	{
		Init();
	}
	
	 
	
	void Update()
	{
	}
	
	/// <summary>
	/// Turns the collections object off and the stacks root on through CommonTools.SetActive.
	/// </summary>
	private void Init()
	{
        CommonTools.SetActive(collections, false);
        CommonTools.SetActive(stacksRoot, true);
    }
	
	/// <summary>
	/// Replaces the allowed denominations. Any amount that is not a listed denomination converts to
	/// Chip_NONE, and 0 converts to Chip_ALLIN. FindProperChipMoney scans from the end of this
	/// list, so ascending order makes it pick the largest chip that fits.
	/// </summary>
	public void SetUsingChipList(List<long> _usingChipList)
	{
		if(usingChipList == null)
			usingChipList = new List<long>();
		if(usingChipMoneyList == null)
			usingChipMoneyList = new List<PokerChipsCommon.CHIPMONEY>();

		usingChipList.Clear();
		usingChipMoneyList.Clear();
		usingChipList.AddRange(_usingChipList.ToArray());
		
		for(int i = 0;i < usingChipList.Count;++i)
			usingChipMoneyList.Add(PokerChipsCommon.LongToChipMoney(usingChipList[i]));
	}

    /// <summary>
    /// 칩스택 생성
    /// </summary>
    /// <param name="money">머니</param>
    /// <returns>칩스택</returns>
	public PokerChipsStack CreateChipStack(long money, Transform parent)
	{
		// Example with allowed chips 1, 10 and 100, money 250 and maxChipCount 15: the builder
		// returns 100, 100 and then five 10s, for 7 chips totalling 250.
		List<PokerChipsCommon.CHIPMONEY> itemSet = PokerChipsCommon.BuildChipStackInfo(usingChipMoneyList, money, maxChipCount);
		// The new stack goes under the given parent, or under this transform when the parent is
		// null.
		PokerChipsStack chipRoot = GetChipStackClone(parent);
		
		for(int i = 0, count = itemSet.Count; i < count; ++i)
			AddChip(chipRoot, itemSet[i], false, false);

		return chipRoot;
	}
    
    /// <summary>
    /// 칩스택 갱신
    /// </summary>
    public bool UpdateChips2(int groupIndex, int stackIndex, long money, bool withDropAction = true)
	{
		// Rebuilds the chips inside the existing stack object: it clears the stack, then adds each
		// denomination with the component's useGapRandom setting and the requested drop tween. The
		// method returns true even if some adds fail.
		List<PokerChipsCommon.CHIPMONEY> itemSet = PokerChipsCommon.BuildChipStackInfo(usingChipMoneyList, money, maxChipCount);
     
        // Clear
        ClearChip(groupIndex, stackIndex);
        
        // Add
        for (int i = 0, count = itemSet.Count; i < count; ++i)
            AddChip(groupIndex, stackIndex, itemSet[i], useGapRandom, withDropAction);
        return true;
    }

    /// <summary>
    /// 칩스택 교체
    /// </summary>
    public bool UpdateChips(int groupIndex, int stackIndex, long money, bool isMyChips, bool withDropAction = true)
	{
        // 이전 칩스택 하나 가져옴
        PokerChipsStack oldChipStack = GetChipStack(groupIndex, stackIndex);
        // If no stack exists at this position, the method returns false before any new stack is
        // created.
        if (oldChipStack == null)
            return false;
        
        // 새로운 칩스택
		PokerChipsStack chipStack = CreateChipStack(money,oldChipStack.transform.parent);
		

        bool result = false;
        // The bounds come from the inspector counts stackGroupCount and stackCountPerGroup, not
        // from the number of groups or stacks found in the hierarchy.
        if (groupIndex < 0 || groupIndex > stackGroupCount - 1)
            return result;
        
        if (stackIndex < 0 || stackIndex > stackCountPerGroup - 1)
            return result;

        if (groupDic[groupIndex] == null)
            return result;

        // Glow is turned on only when the stack belongs to the local player.
        chipStack.ShowGlow(isMyChips);
        
        // ReplaceChipStack gives the new stack the old one's parent, name, world position and
        // scale, and returns the old stack so it can be disposed of here.
        oldChipStack = groupDic[groupIndex].ReplaceChipStack(stackIndex, chipStack);
        CommonTools.SetActive(oldChipStack.gameObject, false);
        // The old stack is deactivated first because Destroy only takes effect at the end of the
        // frame; this way it stops rendering immediately.
        GameObject.DestroyObject(oldChipStack.gameObject);
        return true;
	}
    
    /// <summary>
    /// 칩 추가
    /// </summary>
    public bool AddChip(int groupIndex, int stackIndex, long chipMoney, bool withDropAction = true)
	{
		// An amount that is not a listed denomination becomes Chip_NONE, which the next overload
		// rejects. An amount of 0 becomes Chip_ALLIN, which passes the zero check there.
		PokerChipsCommon.CHIPMONEY chips = PokerChipsCommon.LongToChipMoney(chipMoney);
		bool result = AddChip(groupIndex, stackIndex, chips, useGapRandom, withDropAction);
		
		return result;
	}

    /// <summary>
    /// 칩 추가
    /// </summary>
    public bool AddChip(int groupIndex, int stackIndex, PokerChipsCommon.CHIPMONEY chipMoney, bool useGapRandom, bool withDropAction = true)
	{
        bool result = false;
        if (groupIndex < 0 || groupIndex > stackGroupCount - 1)
            return result;
        if (stackIndex < 0 || stackIndex > stackCountPerGroup-1)
            return result;
		// Rejects Chip_NONE.
		if ((int)chipMoney == 0)
			return result;
		
        if (stacksRoot == null)
            return result;
        
        if (groupDic[groupIndex] != null)
        {
            // The sprite template is found through the shared index of the money and spriteChips
            // lists.
            int index = money.IndexOf(chipMoney);
            UISprite chip = spriteChips[index];
            GameObject clone = (GameObject)Instantiate(chip.gameObject);
            
            // The clone is parented here for now; the stack's AddChip moves it under the stack and
            // sets its height.
            clone.transform.parent = transform;
            clone.transform.localRotation = chip.transform.localRotation;
            clone.transform.localScale = chip.transform.localScale;

            result = groupDic[groupIndex].AddChip(clone, stackIndex, withDropAction);
        }
        
        return result;
	}
    
    /// <summary>
    /// 칩스택 마다 칩 추가
    /// </summary>
    public bool AddChip(PokerChipsStack chipRoot, PokerChipsCommon.CHIPMONEY chipMoney, bool useGapRandom, bool withDropAction = true)
	{
		// A denomination that is missing from the money list returns false before anything is
		// instantiated.
		int index = money.IndexOf(chipMoney);

		if ( index == -1 )
			return false;

		UISprite chip = spriteChips[index];
		GameObject clone = (GameObject)Instantiate(chip.gameObject);

		// The clone is parented straight under the target stack, which then positions it.
		clone.transform.parent = chipRoot.transform;
		clone.transform.localRotation = chip.transform.localRotation;
		clone.transform.localScale = chip.transform.localScale;

		bool result = chipRoot.AddChip(clone, withDropAction);
        return result;
	}
    
    /// <summary>
    /// 칩 삭제
    /// </summary>
    public bool ClearChip(int groupIndex, int stackIndex)
	{
        // Returns false for out-of-range indices; otherwise it returns the group's result.
        bool result = false;
        if (groupIndex < 0 || groupIndex > stackGroupCount - 1)
            return result;
        
        if (stackIndex < 0 || stackIndex > stackCountPerGroup - 1)
            return result;

        if (groupDic[groupIndex] == null)
            return result;

        result = groupDic[groupIndex].ClearChips(stackIndex);
		return result;
	}

    /// <summary>
    /// 칩 오브젝트 생성
    /// </summary>
	public GameObject GetChipObject(PokerChipsCommon.CHIPMONEY chipMoney)
	{
		// The clone is parented under this component and is not added to any stack, so the caller
		// owns it.
		int index = money.IndexOf(chipMoney);
		UISprite chip = spriteChips[index];
		GameObject chipObject = (GameObject)Instantiate(chip.gameObject);

		chipObject.transform.parent = transform;
		chipObject.transform.localRotation = chip.transform.localRotation;
		chipObject.transform.localScale = chip.transform.localScale;

		return chipObject;
	}
    
    /// <summary>
    /// 칩스택 리턴
    /// </summary>
    public PokerChipsStack GetChipStack(int groupIndex, int stackIndex)
	{
        // Returns null for out-of-range indices, or when the group has no stack there.
        if (groupIndex < 0 || groupIndex > stackGroupCount - 1)
            return null;

        if (stackIndex < 0 || stackIndex > stackCountPerGroup - 1)
            return null;

        if (groupDic[groupIndex] == null)
            return null;

        PokerChipsStack chipStack = groupDic[groupIndex].GetChipStack(stackIndex);
        return chipStack;
	}
    
    /// <summary>
    /// 칩스택 위치 리턴
    /// </summary>
    public Vector3 GetChipStackPosition(int groupIndex, int stackIndex)
	{
        // An empty slot gives Vector3.zero, which looks the same as a stack placed at the world
        // origin.
        PokerChipsStack chipStack = GetChipStack(groupIndex, stackIndex);
        if (chipStack == null)
            return Vector3.zero;

        return chipStack.transform.position;
    }
    
    /// <summary>
    /// 칩 스택 clone
    /// </summary>
    public PokerChipsStack GetChipStackClone(Transform parent)
	{
		// Setting transform.parent keeps the world scale, so the template's local scale is copied
		// back afterwards to restore its intended size.
		PokerChipsStack chipStack = (PokerChipsStack)Instantiate(stackDummy);
        chipStack.transform.parent = (parent == null ? transform : parent);
        chipStack.transform.localScale = stackDummy.transform.localScale;
		return chipStack;
	}

    /// <summary>
    /// 스택 최상단 위치 리턴
    /// </summary>
    public float GetTopPosition(int groupIndex, int stackIndex)
	{
        // Out-of-range indices return 0, the same as an empty stack.
        if (groupIndex < 0 || groupIndex > stackGroupCount - 1)
            return 0;
        
        if (stackIndex < 0 || stackIndex > stackCountPerGroup - 1)
            return 0;

        if (groupDic[groupIndex] == null)
            return 0;

        return groupDic[groupIndex].GetTopPosition(stackIndex);
    }
}
