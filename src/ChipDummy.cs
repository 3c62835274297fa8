/*
 * Shows an amount of money as stacks of small chip images. MakeChipDummuy breaks the amount into
 * chip kinds, taking its leading digit one place at a time. It splits each kind's count into
 * stacks no taller than the table's per-stack limit and turns on one child object per stack, with
 * as many chip images as the stack holds. Awake fills the stack objects from the children when
 * none are assigned and records the position that ResetPostion later restores. Amounts of zero or
 * less hide the whole object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChipDummy : MonoBehaviour
{
    [SerializeField]
    private GameObject[] chipDummyObjects;
    public GameObject[] ChipDummyObjects
    {
        get { return chipDummyObjects; }
    }

    /// <summary>
    /// Set in Awake so that ResetPostion only moves the object once constChipPos has been captured.
    /// </summary>
    private bool isAwake = false;

    private Vector3 constChipPos = Vector3.zero;
    public Vector3 ConstChipPos
    {
        get { return constChipPos; }
    }
            


    private enum ChipKind
    {
        Chip_1 = 0,
        Chip_10,
        Chip_100,
        Chip_1K,
        Chip_5K,
        Chip_1M,
        Chip_5M,
        Chip_1B,
        Chip_5B,
        Chip_1T,
        Chip_5T,
        Chip_1Q,
        Chip_5Q,
        Max
    }

    private class ConstChipInfo
    {
        ChipKind kind;
        long money;
        int countPerDummy;

        public ConstChipInfo(ChipKind kind, long money, int countPerDummy)
        {
            this.kind = kind;
            this.money = money;
            this.countPerDummy = countPerDummy;
        }

        public ChipKind Kind
        {
            get { return kind; }
        }
        public long Money
        {
            get { return money; }
        }
        public int CountPerDummy
        {
            get { return countPerDummy; }
        }
    }

    private class ChipCountPerKind
    {
        public ChipKind Kind
        {
            get;
            set;
        }
        public int Count
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Each entry is a kind, its value and the most chips in one stack. FindProperChip needs the
    /// values in ascending order.
    /// </summary>
    private ConstChipInfo[] constChipInfo = new ConstChipInfo[] {
        new ConstChipInfo(ChipKind.Chip_1, 1, 9),
        new ConstChipInfo(ChipKind.Chip_10, 10, 9),
        new ConstChipInfo(ChipKind.Chip_100, 100, 9),
        new ConstChipInfo(ChipKind.Chip_1K, 1000, 4),
        new ConstChipInfo(ChipKind.Chip_5K, 5000, 15),
        new ConstChipInfo(ChipKind.Chip_1M, 1000000, 4),
        new ConstChipInfo(ChipKind.Chip_5M, 5000000, 15),
        new ConstChipInfo(ChipKind.Chip_1B, 1000000000, 4),
        new ConstChipInfo(ChipKind.Chip_5B, 5000000000, 15),
        new ConstChipInfo(ChipKind.Chip_1T, 1000000000000, 4),
        new ConstChipInfo(ChipKind.Chip_5T, 5000000000000, 15),
        new ConstChipInfo(ChipKind.Chip_1Q, 1000000000000000, 4),
        new ConstChipInfo(ChipKind.Chip_5Q, 5000000000000000, 15) };

    /// <summary>
    /// Checked only after a whole kind has been split, so the stack list can end above this number.
    /// </summary>
    [SerializeField]
    private int constMaxChipDummyCount = 25;
    private List<ChipCountPerKind> chipDummyList = new List<ChipCountPerKind>();
    

    private void Awake()
    {
        // Without assigned stack objects, every direct child becomes one stack object, in child
        // order.
        if (chipDummyObjects == null || chipDummyObjects.Length == 0)
        {
            // 리소스 입력을 대신해서 작동하도록 한다.
            int count = this.transform.childCount;
            chipDummyObjects = new GameObject[count];
            for (int i = 0; i < this.transform.childCount; i++)
            {
                chipDummyObjects[i] = this.transform.GetChild(i).gameObject;
            }
        }

        constChipPos = this.transform.position;

        isAwake = true;
    }

    public void SetActive(bool value)
    {
        CommonTools.SetActive(this.gameObject, value);
    }

    /// <summary>
    /// Returns the index of the largest value not above money: 20000 gives index 4 (5000 ≤ 20000
    /// &lt; 1000000). Amounts past the last value give the last index, and amounts below 1 give -1.
    /// </summary>
    private int FindProperChip(long money)
    {
        if (constChipInfo == null || constChipInfo.Length <= 0)
            return -1;

        // 최소 칩 보다 작으면 비활성화 시킴.
        if (money < constChipInfo[0].Money)
            return -1;

        for (int i = 0; i < constChipInfo.Length - 1; i++)
        {
            if (money >= constChipInfo[i].Money && money < constChipInfo[i + 1].Money)
                return i;
        }

        return constChipInfo.Length - 1;
    }

    private ConstChipInfo GetChipInfo(ChipKind kind)
    {
        for (int i = 0; i < constChipInfo.Length; i++)
        {
            if (constChipInfo[i].Kind == kind)
                return constChipInfo[i];
        }
        return null;
    }

    public GameObject MakeChipDummuy(long money)
    {
        if (constChipInfo == null || constChipInfo.Length <= 0)
            return null;

        if (money <= 0)
        {
            this.SetActive(false);
            return null;
        }
        this.SetActive(true);

        List<ChipCountPerKind> resultChips = new List<ChipCountPerKind>();
        // For 23456 the steps are: 20000 as four 5K chips, 3000 as three 1K, 400 as four 100, 50
        // as five 10 and 6 as six 1. The loop ends when under 1 remains.
        while (money >= constChipInfo[0].Money)
        {
            string cutString = money.ToString().Remove(0, 1);
            long moneyToUse = money;
            if (cutString.Length > 0)
            {
                // Cutting the first digit keeps the leading digit's place value, so 23456 minus
                // 3456 gives 20000.
                moneyToUse = money - long.Parse(cutString);
            }
            

            money -= moneyToUse;

            int index = FindProperChip(moneyToUse);
            if (index >= 0 && index < constChipInfo.Length)
            {                 
                ChipKind makeChipKind = constChipInfo[index].Kind;
                long chipMoney = constChipInfo[index].Money;
                int chipCount = 0;
                if (chipMoney > 0)
                {
                    chipCount = (int)(moneyToUse / chipMoney);
                    // Value the chosen kind cannot cover goes back into money. For 7000 that means
                    // one 5K chip and 2000 returned, which then becomes two 1K chips.
                    money += (moneyToUse % chipMoney);
                }

                bool insert = true;
                // A kind produced again adds its count to the existing entry instead of adding a
                // second one.
                for (int i = 0; i < resultChips.Count; i++)
                {
                    ChipCountPerKind p = resultChips[i];
                    if (p.Kind == makeChipKind)
                    {
                        p.Count += chipCount;
                        insert = false;
                    }
                }
                if (insert)
                {
                    resultChips.Add(new ChipCountPerKind() { Kind = makeChipKind, Count = chipCount });
                }
            }
        }

        chipDummyList.Clear();

        for (int i = 0; i < resultChips.Count; i++)
        {
            ChipCountPerKind p = resultChips[i];
            ConstChipInfo info = GetChipInfo(p.Kind);
            if (info == null)
                continue;
            int count = p.Count;
            // Counts above the per-stack limit become several stacks. Twenty 5K chips with a limit
            // of 15 become stacks of 15 and 5.
            while (count > 0)
            {
                if (count > info.CountPerDummy)
                {
                    chipDummyList.Add(new ChipCountPerKind() { Kind = p.Kind, Count = info.CountPerDummy });
                    count -= info.CountPerDummy;
                }
                else
                {
                    chipDummyList.Add(new ChipCountPerKind() { Kind = p.Kind, Count = count });
                    count = 0;
                }
            }

            if (chipDummyList.Count >= constMaxChipDummyCount) // while 조건에 max 칩 개수 보다 많을 경우 멈추지 않으므로
                break;
        }
        // Stacks were added starting from the largest kind, so reversing puts the smallest kinds
        // first.
        chipDummyList.Reverse();

        if (ChipDummyObjects != null)
        {
            for (int i = 0; i < chipDummyObjects.Length; i++)
            {
                // Stack objects beyond the stack count are hidden, and stacks beyond the number of
                // objects are not shown.
                if (i < chipDummyList.Count)
                {
                    // dumpy list에 움직일 칩개수가 있으면
                    if (chipDummyList[i].Count > 0)
                    {
                        // 해당하는 칩을 활성화시키고 0번 칩부터, chipDummyList[i].Count만큼 활성화 시킨다.
                        chipDummyObjects[i].SetActive(true);

                        for (int cnt = 0; cnt < chipDummyObjects[i].transform.childCount; cnt++)
                        {
                            GameObject go = chipDummyObjects[i].transform.GetChild(cnt).gameObject;
                            if (go == null)
                                continue;

                            // Children 0 to Count are active, so a stack of Count shows Count + 1
                            // children. Child 0 keeps its position and sprite.
                            if (cnt <= chipDummyList[i].Count)
                            {
                                go.SetActive(true);

                                if (cnt > 0)
                                {
                                    // 조금씩 좌우로 이동시킨다.
                                    Vector3 pos = go.transform.localPosition;
                                    // Each chip above the bottom one gets a random x offset
                                    // between -1 and 1.
                                    pos.x = UnityEngine.Random.Range(-1f, 1f);
                                    go.transform.localPosition = pos;

                                    // 스프라이트를 변경시킨다
                                    UISprite chipSprite = go.GetComponent<UISprite>();
                                    if (chipSprite != null)
                                    {
                                        chipSprite.spriteName = GetChipSpriteName(chipDummyList[i].Kind);
                                    }
                                }
                            }
                            else
                            {
                                go.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        // 0개 인 칩이면 비활성시킨다
                        chipDummyObjects[i].SetActive(false);
                    }
                }
                else
                {
                    // 비활성 시킴.
                    chipDummyObjects[i].SetActive(false);
                }
            }
        }

        return this.gameObject;
    }

    /// <summary>
    /// Kinds without a case, such as Chip_1Q and Chip_5Q, get an empty string.
    /// </summary>
    private string GetChipSpriteName(ChipKind kind)
    {
        string spriteName = string.Empty;
        switch(kind)
        {
            case ChipKind.Chip_1: spriteName = "smallchip_00"; break;
            case ChipKind.Chip_10: spriteName = "smallchip_01"; break;
            case ChipKind.Chip_100: spriteName = "smallchip_02"; break;
            case ChipKind.Chip_1K: spriteName = "smallchip_04"; break;
            case ChipKind.Chip_5K: spriteName = "smallchip_05"; break;
            case ChipKind.Chip_1M: spriteName = "smallchip_06"; break;
            case ChipKind.Chip_5M: spriteName = "smallchip_07"; break;
            case ChipKind.Chip_1B: spriteName = "smallchip_08"; break;
            case ChipKind.Chip_5B: spriteName = "smallchip_09"; break;
            case ChipKind.Chip_1T: spriteName = "smallchip_10"; break;
            case ChipKind.Chip_5T: spriteName = "smallchip_11"; break;
        }
        return spriteName;
    }

    public void ResetPostion()
    {
        if (!this.isAwake)
            return;

        // Restores the world position recorded in Awake.
        this.transform.position = constChipPos;

    }



}
