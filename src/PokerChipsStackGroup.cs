/*
 * Groups a row of chip stacks under one group index. Awake gathers the child stacks in hierarchy
 * order, and each index-based method checks the index against the count found then before passing
 * the call to that stack. ReplaceChipStack swaps the list entry and hands the previous stack back
 * to the caller.
 */
using System.Collections.Generic;
using UnityEngine;


public class PokerChipsStackGroup : MonoBehaviour
{
    /// <summary>
    /// Key under which PokerChips stores this group, so it must be unique among the groups.
    /// </summary>
    [SerializeField] 
    int _groupIdx;
    
    /// <summary>
    /// Fixed in Awake; stacks added later cannot be reached by index.
    /// </summary>
    int stackCount = 0;
    
    [SerializeField] 
    List<PokerChipsStack> stackList = new List<PokerChipsStack>();

    void Awake()
    {
        stackList.Clear();
        // GetComponentsInChildren returns active components in hierarchy order, so a stack's index
        // follows sibling order and inactive stacks are skipped.
        PokerChipsStack[] chipStackList = GetComponentsInChildren<PokerChipsStack>();
        if (chipStackList != null)
            stackList.AddRange(chipStackList);
        stackCount = stackList.Count;
    }
    
    /// <summary>
    /// 그룹 index
    /// </summary>
    public int GetGroupIndex()
    {
        return _groupIdx;
    }
    
    /// <summary>
    /// 칩 추가
    /// </summary>
    public bool AddChip(GameObject chip, int stackIdx, bool withDropAction = true)
    {
        // Returns false for an out-of-range index; otherwise it returns the stack's result.
        if (stackIdx < 0 || stackIdx >= stackCount)
            return false;
        
        if (stackList == null)
            return false;

        if (stackList[stackIdx] == null)
            return false;
        
        bool addResult = false;
        addResult = stackList[stackIdx].AddChip(chip, withDropAction);

        return addResult;
    }
	
    /// <summary>
    /// 칩 지우기
    /// </summary>
    public bool ClearChips(int stackIdx)
    {
        if (stackIdx < 0 || stackIdx >= stackCount)
            return false;
        
        if (stackList == null)
            return false;

        if (stackList[stackIdx] == null)
            return false;

        stackList[stackIdx].ClearChips();
        return true;
    }

    /// <summary>
    /// 칩스택 리턴
    /// </summary>
    public PokerChipsStack GetChipStack(int stackIdx)
    {
        if (stackIdx < 0 || stackIdx >= stackCount)
            return null;
        
        if (stackList == null)
            return null;

        if (stackList[stackIdx] == null)
            return null;

        return stackList[stackIdx];
    }
    
    /// <summary>
    /// 칩스택 교체
    /// </summary>
    public PokerChipsStack ReplaceChipStack(int stackIdx, PokerChipsStack chipsStack)
    {
        if (stackIdx < 0 || stackIdx >= stackCount)
            return null;
        
        if (stackList == null)
            return null;

        if (stackList[stackIdx] == null)
            return null;

        // The new stack takes over the old one's parent, name, world position and local scale. The
        // old stack is not destroyed here.
        PokerChipsStack oldChipStack = GetChipStack(stackIdx);
        chipsStack.transform.parent = oldChipStack.transform.parent;
        chipsStack.transform.name = oldChipStack.transform.name;
        chipsStack.transform.position = oldChipStack.transform.position;
        chipsStack.transform.localScale = oldChipStack.transform.localScale;
        // Later calls at this index reach the new stack.
        stackList[stackIdx] = chipsStack;
        
        return oldChipStack;
    }

    /// <summary>
    /// 스택에 놓여진 맨위의 포지션 추출
    /// </summary>
    public float GetTopPosition(int stackIdx)
    {
        if (stackIdx < 0 || stackIdx >= stackCount)
            return 0;
        
        if (stackList == null)
            return 0;

        if (stackList[stackIdx] == null)
            return 0;

        // Out-of-range indices return 0, the same as an empty stack.
        return stackList[stackIdx].GetTopPosition(); ;
    }
}
