/*
 * Turns money amounts into stacks of chip objects. The serialized chips array supplies one prefab
 * per chip value. BuildChipStackInfo breaks an amount into chip values greedily, CreateChip clones
 * the matching prefab with increasing sprite depth, and CreateChipStack lays the clones out in a
 * column under a new root. The static Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System;			// System.Math 사용.
using System.Collections.Generic;

public class BJM_ChipManager : MonoBehaviour 
{
	[SerializeField] 
	private float chipGap = 3.0f;

	[SerializeField] 
	private int maxChipCount = 10;

	[SerializeField] 
	private PokerChip[] chips;

	[SerializeField] 
	private Vector3 chipSize = new Vector3(30.0f, 31.0f, 0.0f);

	private int spriteDepth;

    #region Instance
    private static BJM_ChipManager instance = null;
    public static BJM_ChipManager Instance { get { return instance; } }
    public static Vector3 ChipSize
    {
        get
        {
            if (Instance != null)
                return Instance.chipSize;
            // Falls back to a unit size when no manager instance exists.
            return Vector3.one;
        }
    }
    #endregion

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

	public void ResetNewGame()
	{
		spriteDepth = 0;
	}

	public GameObject CreateChip(GameObject parent, long money)
	{
		return CreateChip(parent, PokerChipsCommon.LongToChipMoney(money));
	}

	public GameObject CreateChip(GameObject parent, PokerChipsCommon.CHIPMONEY chipMoney)
	{
		GameObject chip = null;

		GameObject chipPrefab = GetChipPrefabObject(chipMoney);
		if (chipPrefab != null) {
			chip = NGUITools.AddChild(parent, chipPrefab);
			if (chip != null) {
				// The clone keeps the prefab's scale and takes the next depth, so newer chips draw
				// on top.
				chip.transform.localScale = chipPrefab.transform.localScale;

				UISprite sprite = chip.GetComponent<UISprite>();
				if (sprite != null) {
					sprite.name = chipMoney.ToString();
					sprite.depth = spriteDepth++;
				}
			}
		}

		return chip;
	}

	private GameObject GetChipPrefabObject(PokerChipsCommon.CHIPMONEY chipMoney)
	{
		if (chips == null)
			return null;

		for (int i = 0; i < chips.Length; ++i) {
			if (chips[i] != null && chips[i].chipMoney == chipMoney) {
				return chips[i].gameObject;
			}
		}

		return null;
	}

    public GameObject CreateChipStack(GameObject parent, long money, float gap, int maxCount, string name, bool isDoubleDown)
	{
		if (chips == null || chips.Length == 0)
			return null;

		List<PokerChipsCommon.CHIPMONEY> chipStackList = BuildChipStackInfo(money, maxCount);
		if (chipStackList == null || chipStackList.Count == 0)
			return null;

		GameObject root = NGUITools.AddChild(parent);
		root.name = name;

		// Each row starts at x 0, and y grows by gap per chip, e.g. gap 3 with three chips gives y
		// 0, 3 and 6; a double down adds a twin one chip width to the right on each row.
		Vector3 currPos = Vector3.zero;
		for (int i = 0; i < chipStackList.Count; ++i)
		{	
			GameObject chip = CreateChip(root, chipStackList[i]);
			if (chip != null) {
				chip.transform.localPosition = currPos;
			}

			// 더블다운이면 옆에 1개씩 더 만든다.
			if (isDoubleDown) {
				GameObject doubleChip = CreateChip(root, chipStackList[i]);
				currPos.x += chipSize.x;

				if( doubleChip != null )
					doubleChip.transform.localPosition = currPos;
			}

			currPos.x = 0;
			currPos.y += gap;
		}

		return root;
	}

	public GameObject CreateChipStack(GameObject parent, long money, string name, bool isDoubleDown = false )
	{
		return CreateChipStack(parent, money, chipGap, maxChipCount, name, isDoubleDown );
	}

	public List<PokerChipsCommon.CHIPMONEY> BuildChipStackInfo( long money, int maxCount )
	{		
		var chipMoneyArray = new List<PokerChipsCommon.CHIPMONEY>();

		// 가장 낮은 칩의 금액.
		long minChipMoney = GetMinChipMoney();

		// Stops when money falls below the smallest chip or maxCount chips are listed, so any
		// remainder goes unshown; e.g. chips 100, 500 and 1000 turn 1700 into 1000, 500, 100, 100.
		for (int n = 0; money >= minChipMoney && n < maxCount; ++n)
		{
			// 가진 금액에 맞는 칩을 찾는다.
			PokerChipsCommon.CHIPMONEY chipMoney = FindProperChipMoney( money );

			// 찾은 칩 추가.
			chipMoneyArray.Add(chipMoney); 

			// 금액 차감.
			money -= PokerChipsCommon.ChipMoneyToLong(chipMoney);
		}

		return chipMoneyArray;
	}

	public string GetChipSpriteName(PokerChipsCommon.CHIPMONEY chipMoney)
	{
		string spriteName = string.Empty;

		GameObject chipPrefab = GetChipPrefabObject(chipMoney);
		if (chipPrefab != null) {
			UISprite sprite = chipPrefab.GetComponent<UISprite>();
			if (sprite != null) {
				spriteName = sprite.spriteName;
			}
		}

		return spriteName;
	}

	private long GetMinChipMoney()
	{
		if (chips == null)
			return 0;

        long minMoney = 0;
		for( int i = 0; i < chips.Length; ++i )
		{
			if( chips[i] != null )
			{
                // A running value of zero or less counts as unset, so the first non-null chip
                // seeds the minimum; with no chips the result stays 0.
                if (minMoney <= 0) {
                    minMoney = PokerChipsCommon.ChipMoneyToLong(chips[i].chipMoney);
                } else {
                    minMoney = Math.Min(
                        minMoney,
                        PokerChipsCommon.ChipMoneyToLong(
						    chips[i].chipMoney
					    ));
                }
			}
		}

		return minMoney;
	}

	private PokerChipsCommon.CHIPMONEY FindProperChipMoney( long money )
	{
		if (chips == null)
			return PokerChipsCommon.CHIPMONEY.Chip_NONE;

		// Scanning from the end returns the first chip whose value fits, which is the largest only
		// when the array is ordered by ascending value.
		for( int i = chips.Length - 1; i >= 0; --i )
		{
			if (money >= PokerChipsCommon.ChipMoneyToLong(chips[i].chipMoney))
				return chips[i].chipMoney;
		}

		return PokerChipsCommon.CHIPMONEY.Chip_NONE;
	}
}
