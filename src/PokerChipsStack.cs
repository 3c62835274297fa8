/*
 * Holds one stack of chip objects. Each chip becomes a child placed at the chip gap times its slot
 * number, and it can drop into place through its TweenPosition. The shadow appears when the first
 * chip is added, and both shadow and glow are hidden when the stack is cleared. Spacing and timing
 * come from the PokerChips static getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[ExecuteInEditMode]
public class PokerChipsStack : MonoBehaviour
{
    /// <summary>
    /// Name of the child that AssignShadow looks up.
    /// </summary>
    [SerializeField]
    private String shadowName = "shadow";

    [SerializeField]
    private String chipTagName = "smallchip";

    [SerializeField] 
    private GameObject shadow;
    
    [SerializeField] 
    private List<PokerChip> pokerChipList = new List<PokerChip>();

    private List<PokerChipsCommon.CHIPMONEY> chipMoneyList = new List<PokerChipsCommon.CHIPMONEY>();
    
    /// <summary>
    /// Counts chips added since the last clear; the shadow is turned on when it reaches 1.
    /// </summary>
    private int chipCount;
    
    [SerializeField] 
    private  GameObject glow;
    
    /// <summary>
    /// Serialized lists are emptied so that only chips added at run time are tracked.
    /// </summary>
    void Awake()
	{
        pokerChipList.Clear();
        chipMoneyList.Clear();
	}
    
    // Update is called once per frame
    void Update()
    {
    }

    private void AssignShadow()
    {
        // The shadow reference is left unchanged when no child has this name.
        Transform shadowTransform = transform.FindChild(shadowName);

        if (shadowTransform != null)
        {
            shadow = shadowTransform.gameObject;
            shadow.tag = shadowTransform.tag;
        }
    }
    
    public void ShowShadow(bool value)
    {
        CommonTools.SetActive(shadow, value);
    }
    
    //본인의 스택 눈에 띄게.
    public void ShowGlow(bool value)
    {
        CommonTools.SetActive(glow, value);
    }
    
    public bool AddChip(GameObject chip, bool withAction = true)
	{
        if (chip == null)
            return false;
        
        // Only objects that carry a PokerChip are accepted; any other object returns false and is
        // not reparented.
        PokerChip pokerChip = chip.GetComponent<PokerChip>();
        if (pokerChip != null)
        {
            pokerChipList.Add(pokerChip);
            
            float gap = PokerChips.GetChipGap();
            float dropOffset = PokerChips.GetChipDropOffset();
            float dropDuration = PokerChips.GetChipDropDuration();

            // The child count becomes the slot for the new chip. Glow and shadow children are
            // subtracted so only chips are counted.
            int numChildrenChips = transform.childCount;
            if(numChildrenChips > 0)
            {
                if (glow != null)
                {
                    --numChildrenChips;
                }
                if (shadow != null)
                {
                    --numChildrenChips;
                }
            }
            
            // The chip is reparented after counting so that it does not count itself. Example with
            // gap 5: three chips plus glow and shadow make 5 children, which gives slot 3 and a
            // height of 15.
            chip.transform.parent = transform;
            chip.transform.name = pokerChip.chipMoney.ToString();

            TweenPosition tweenPosition = chip.GetComponent<TweenPosition>();
            if (tweenPosition != null)
            {
                // With withAction set, the chip starts at the drop height (15 + 10 = 25 with
                // offset 10) and tweens down to 15. Without it, the chip is placed at 15 and the
                // tween stays disabled.
                chip.transform.localPosition = new Vector3(0, gap * numChildrenChips + (withAction ? dropOffset : 0),
                    0);
                tweenPosition.from = new Vector3(0, gap * numChildrenChips + dropOffset, 0);
                tweenPosition.to = new Vector3(0, gap * numChildrenChips, 0);
                tweenPosition.duration = dropDuration;
                tweenPosition.enabled = withAction;
            }
            else
                chip.transform.localPosition = new Vector3(0, gap * numChildrenChips, 0);

            ++chipCount;

            if (chipCount == 1)
                ShowShadow(true);
        }
        else
            return false;

        return true;
	}

    /// <summary>
    /// top 위치 추정
    /// </summary>
    /// <returns></returns>
    public float GetTopPosition()
	{
		// Subtracts 2 for the glow and shadow children whether or not they exist. Example with gap
		// 5: glow, shadow and two chips make 4 children, giving 10, the height the next chip would
		// take.
		int numChildrenChips = transform.childCount;
		float result = PokerChips.GetChipGap() * Mathf.Max(0, numChildrenChips - 2);

		return result;
	}
    
    public void ClearChips()
    {
        // RemoveRecursive is added on first use and given the chip tag to remove.
        RemoveRecursive removeRecursive = GetComponent<RemoveRecursive>();
        if (removeRecursive == null)
            removeRecursive = gameObject.AddComponent<RemoveRecursive>();
        removeRecursive.strTag = chipTagName;
        removeRecursive.Run();

        pokerChipList.Clear();
        chipMoneyList.Clear();
        // Resetting the count lets the next AddChip show the shadow again.
        chipCount = 0;
        
        ShowShadow(false);
        ShowGlow(false);
    }

    private bool HasChips()
    {
        return chipCount > 0;
    }
}
