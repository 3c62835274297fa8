/*
 * Drives a horizontally scrolling row of NGUI betting chips. SettingChips stores the default chip
 * value, the chip values to show and the preferred centre values, and raises a flag. Update sees
 * that flag on the next frame and runs UpdateChips, which shows only the listed chips, lays out
 * the grid, scrolls to a starting position and enables the chips the player's table money covers.
 * Table-money changes arrive through GameDefine.onChangeMyTableMoney and re-run
 * UpdateAvailableChips, which also decides the selected chip and ticks its checkbox. Scroll
 * buttons, drags and clicks all finish in RestrictWithinBounds, which springs the panel back
 * inside its clip area. Clicks also try to centre the chosen chip first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BettingChip : MonoBehaviour
{
    [SerializeField] public SpringPanel.OnFinished onFinished;
    [SerializeField] public UIDraggablePanel dragPanel;
    [SerializeField] public UIGrid listGrid;
    [SerializeField] public UICenterOnChild uiCenter;
    /// <summary>
    /// Chip slots in grid order. Entries set to Chip_NONE are hidden by UpdateChips and left out of
    /// itemDic. UpdateAvailableChips ticks itemList[0] when no affordable chip can be selected.
    /// </summary>
    [SerializeField] public PokerChip[] itemList;
    [SerializeField] public UIButton scrollLeft;
    [SerializeField] public UIButton scrollRight;
    [SerializeField] public float springStrength = 15f;

    /// <summary>
    /// Filled once in Start from the grid's children and read only by SelectedChipName, so
    /// checkboxes added to the grid later are not seen.
    /// </summary>
    private List<UICheckbox> checkboxList = new List<UICheckbox>();
    /// <summary>
    /// Maps a chip's long value to its slot. Two slots with the same chip value make Dictionary.Add
    /// throw in Start.
    /// </summary>
    private Dictionary<long, PokerChip> itemDic = new Dictionary<long, PokerChip>();

    public PokerChipsCommon.CHIPMONEY selectedChip = PokerChipsCommon.CHIPMONEY.Chip_NONE; 
    /// <summary>
    /// Read by UpdateAvailableChips only while selectedChip is Chip_NONE, and reset to Chip_NONE as
    /// soon as it has been used.
    /// </summary>
    private PokerChipsCommon.CHIPMONEY lastSelctedChip = PokerChipsCommon.CHIPMONEY.Chip_NONE; 
    /// <summary>
    /// Invoked with the chip's long value by SetSelectedChip; OnClickChip changes the selection
    /// without invoking it.
    /// </summary>
    public Action<long> onSelectedChip; 
    /// <summary>
    /// ScrollUp passes this amount to dragPanel.Scroll as is, and ScrollDown passes its negative.
    /// </summary>
    public float scrollAmount = 1f;
    private long defaultChipMoney;
    private List<long> chipMoneys;
    private List<long> centerChipMoneys;

    /// <summary>
    /// Set by SettingChips and cleared by Update, so any number of SettingChips calls within one
    /// frame lead to a single UpdateChips on the next frame.
    /// </summary>
    private bool updateChipsNow;
    /// <summary>
    /// Remembered from Enable so that UpdateAvailableChips keeps affordable chips disabled while
    /// betting is switched off.
    /// </summary>
    private bool enableBetting = true;

    private void Start()
    {
        // The panel's own restriction is turned off; RestrictWithinBounds springs the panel back
        // using this component's springStrength instead.
        if (dragPanel != null) dragPanel.restrictWithinPanel = false;

        selectedChip = PokerChipsCommon.CHIPMONEY.Chip_NONE;

        if (listGrid != null)
        {
            checkboxList.Clear();
            checkboxList.AddRange(listGrid.GetComponentsInChildren<UICheckbox>());
        }

        if (itemList != null)
        {
            itemDic.Clear();
            for (int i = 0; i < itemList.Length; i++)
            {
                // Only slots with a real chip value are keyed, by their long amount.
                if (itemList[i] != null)
                    if (itemList[i].chipMoney != PokerChipsCommon.CHIPMONEY.Chip_NONE) itemDic.Add(PokerChipsCommon.ChipMoneyToLong(itemList[i].chipMoney), itemList[i]);
            }
        }

        if (dragPanel != null)
        {
            dragPanel.onDragFinished = OnDragFinished;
        }
        // The event is static, so OnDestroy removes this handler again; otherwise the event would
        // still call into a destroyed component.
        GameDefine.onChangeMyTableMoney += OnChangeMoney;
    }

    void OnDestroy()
    {
        GameDefine.onChangeMyTableMoney -= OnChangeMoney;
    }

    /// <summary>
    /// chips is kept by reference and read as ascending grid order. GetPossibleBetIndex scans it
    /// from the end, so the first affordable value it meets is taken as the largest.
    /// </summary>
    public void SettingChips(long target, List<long> chips, List<long> centers)
    {
        defaultChipMoney = target;
        chipMoneys = chips;
        centerChipMoneys = centers;
        // Clearing both selections makes the next UpdateAvailableChips start from
        // defaultChipMoney.
        selectedChip = PokerChipsCommon.CHIPMONEY.Chip_NONE;
        lastSelctedChip = PokerChipsCommon.CHIPMONEY.Chip_NONE;
        updateChipsNow = true;
    }

    void Update()
    {
        if (updateChipsNow)
        {
            updateChipsNow = false;
            UpdateChips();
        }
    }

    void UpdateChips()
    {
        // Without both lists nothing is shown or repositioned, and the previous layout stays.
        if (chipMoneys == null || chipMoneys.Count <= 0) return;
        if (centerChipMoneys == null || centerChipMoneys.Count <= 0) return;

        for (int i = 0; i < itemList.Length; i++)
        {
            if (itemList[i] != null)
            {
                if (itemList[i].chipMoney == PokerChipsCommon.CHIPMONEY.Chip_NONE)
                { 
                    CommonTools.SetActive(itemList[i].gameObject, false);
                    continue;
                }
                long chipMoney = PokerChipsCommon.ChipMoneyToLong(itemList[i].chipMoney);
                // A slot is shown only when its value appears in chipMoneys.
                CommonTools.SetActive(itemList[i].gameObject, chipMoneys.Exists(element => element == chipMoney));
            }
        }

        if (dragPanel != null)
        {
            var clipRange = dragPanel.panel.clipRange;
            // Minus one cell's share of the clip width. For example, cell 100, grid scale 1 and
            // clip width 500 give a factor of -0.2.
            var screenSize = -listGrid.cellWidth / listGrid.transform.localScale.x / clipRange.z;
            dragPanel.scrollWheelFactor = screenSize * 1f;
        }

        // Repositioning happens after the active flags change so that scrolling uses the new
        // layout.
        listGrid.Reposition();

        PosLeftIndex(GetPossibleBetIndex());
        UpdateAvailableChips(GameDefine.MyTableMoney);
    }

    public void OnChangeMoney(long money)
    {
        UpdateAvailableChips(money);
        RestrictWithinBounds();
    }

    /// <summary>
    /// Re-applies the money rules and then scrolls back to the start position computed from the
    /// current table money.
    /// </summary>
    public void OnUpdateRoomInfo()
    {
        OnChangeMoney(GameDefine.MyTableMoney);
        int index = GetPossibleBetIndex();
        PosLeftIndex(index);
    }

    void PosLeftIndex(int index)
    {
        float maxIndex = 0f;
        // maxIndex is how far the leftmost visible slot can move. With 10 chips and 5 visible it
        // is 5, so index 7 is clamped to 5 (drag amount 1) and index 2 gives 0.4. When every chip
        // fits, it becomes 1 so the division is defined, and index 0 gives 0.
        if (chipMoneys != null && chipMoneys.Count > 0) maxIndex = (chipMoneys.Count - GetVisibleCount());
        if (maxIndex <= 0) maxIndex = 1;

        float target = index <= maxIndex ? index : maxIndex;
        // SetDragAmount runs only while this object is active. The bounds spring below runs in
        // either case.
        if(gameObject.activeSelf) dragPanel.SetDragAmount(target / maxIndex, 0, false);

        OnDragFinished();
    }

    /// <summary>
    /// 플레이어에게 가능한 만큼의 칩 금액을 보여주기 위해 칩의 가운데 위치를 반환
    /// </summary>
    public int GetPossibleBetIndex()
    {
        long money = GameDefine.MyTableMoney;
        if (centerChipMoneys == null || centerChipMoneys.Count == 0)
        {
            return 0;
        }

        // Only the first centre value is used. If the player can afford it, its position in
        // chipMoneys is returned; if it is not in chipMoneys, the fallback scan below runs.
        if (money >= centerChipMoneys[0])
        {
            for (int i = 0; i < chipMoneys.Count; i++)
            {
                if (chipMoneys[i] == centerChipMoneys[0])
                {
                    return i;
                }
            }
        }

        int maxDisplayCount = GetVisibleCount();
        // Falls back to 5 slots when the panel or grid is missing or the clip is narrower than one
        // cell.
        if (maxDisplayCount <= 0) maxDisplayCount = 5;

        for (int i = chipMoneys.Count - 1; i >= 0; i--)
        {
            if (money >= chipMoneys[i])
            {
                // Puts the largest affordable chip at the right edge. With 10 chips, 5 visible and
                // an affordable maximum at index 6, the result is 2, so slots 2 to 6 show. Money
                // below every chip gives 0.
                return (i - (maxDisplayCount - 1)) >= 0 ? i - (maxDisplayCount - 1) : 0; /* 우선 왼쪽 기준 */
            }
        }
        return 0;
    }

    private int GetVisibleCount()
    {
        if (dragPanel.panel == null || listGrid == null) return 0;

        var clipRange = dragPanel.panel.clipRange;
        // The result is truncated: a clip width of 520 with cell 100 and scale 1 gives 5.
        int count = (int)((clipRange.z / listGrid.cellWidth / listGrid.transform.localScale.x));

        return count;
    }

    public PokerChipsCommon.CHIPMONEY GetSelectedChip()
    {
        return selectedChip;
    }

    public long GetSelectedChipMoney()
    {
        return PokerChipsCommon.ChipMoneyToLong(selectedChip);
    }

    /// <summary>
    /// Every grid child needs a PokerChip. A value that is not found returns 0, the same as the
    /// first child.
    /// </summary>
    public int FindChipIndexByMoney(long chipMoney)
    {
        for (int i = 0, count = listGrid.transform.childCount; i < count; ++i)
        {
            Transform t = listGrid.transform.GetChild(i);
            long money = PokerChipsCommon.ChipMoneyToLong(t.GetComponent<PokerChip>().chipMoney);
            if (money == chipMoney)
                return i;
        }
        return 0;
    }

    //보유칩보다 큰 금액의 칩들은 비활성으로 변경
    public void Enable(bool enable)
    {
        enableBetting = enable;

        long tableMoney = GameDefine.MyTableMoney;
        for (int i = 0; i < listGrid.transform.childCount; i++)
        {
            GameObject go = listGrid.transform.GetChild(i).gameObject;
            if (go.GetComponentsInChildren<PokerChip>() == null) continue;
            // Inactive children are included, and the first chip found decides the value of that
            // button.
            PokerChip[] chips = go.GetComponentsInChildren<PokerChip>(true);
            if (chips == null || chips.Length == 0) continue;

            long money = PokerChipsCommon.ChipMoneyToLong(chips[0].chipMoney);
            // A chip is enabled only while betting is on and the table money covers its value.
            CommonTools.SetButtonEnable(go, enableBetting ? tableMoney >= money ? true : false : false);
        }
        CommonTools.SetButtonEnable(scrollLeft, enable);
        CommonTools.SetButtonEnable(scrollRight, enable);
    }

    /// <summary>
    /// Returns the slot of at counted from the leftmost visible chip. It is clamped to visibleCount
    /// - 1, and gives 0 when at sits left of that chip or is not a grid child.
    /// </summary>
    public int Index(GameObject at)
    {
        int visibleCount = GetVisibleCount();
        var clipRange = dragPanel.panel.clipRange;
        var panelTransform = dragPanel.panel.cachedTransform;
        var panelCenter = panelTransform.localPosition;
        // Moves the point to the centre of the first cell at the clip's left edge.
        panelCenter.x += clipRange.x - clipRange.z * 0.5f + listGrid.cellWidth / listGrid.transform.localScale.x / 2;
        panelCenter.y += clipRange.y * 0.5f;
        // Converted to world space so it can be compared with the children's world positions.
        panelCenter = panelTransform.parent.TransformPoint(panelCenter);

        var closest = float.MaxValue;
        var closestIndex = 0;
        for (int i = 0, imax = listGrid.transform.childCount; i < imax; ++i)
        {
            var t = listGrid.transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            float sqrDist = (t.position - panelCenter).sqrMagnitude;
            if (sqrDist < closest)
            {
                closest = sqrDist;
                closestIndex = i;
            }
        }

        // The search starts at the leftmost visible child, so earlier children never match.
        for (int i = closestIndex, imax = listGrid.transform.childCount; i < imax; ++i)
        {
            var t = listGrid.transform.GetChild(i);
            if (at == t.gameObject)
                return (i - closestIndex >= visibleCount) ? visibleCount - 1 : (i - closestIndex);
        }

        return 0;
    }

    public void ScrollUp()
    {
        if (dragPanel != null)
            dragPanel.Scroll(scrollAmount);
        OnDragFinished();
    }

    /// <summary>
    /// ScrollLeft shares ScrollUp's positive scroll, and ScrollRight shares ScrollDown's negative
    /// one.
    /// </summary>
    public void ScrollLeft()
    {
        ScrollUp();
    }

    public void ScrollDown()
    {
        if (dragPanel != null)
            dragPanel.Scroll(scrollAmount * -1f);
        OnDragFinished();
    }

    public void ScrollRight()
    {
        ScrollDown();
    }

    /// <summary>
    /// Name of the first ticked checkbox in checkboxList, or an empty string when none is ticked.
    /// </summary>
    public string SelectedChipName
    {
        get
        {
            if (checkboxList != null)
            {
                for (int i = 0; i < checkboxList.Count; i++)
                {
                    if (checkboxList[i] != null)
                    {
                        if (checkboxList[i].isChecked)
                            return checkboxList[i].name;
                    }
                }
            }
            return string.Empty;
        }
    }

    private void OnDragFinished()
    {
        RestrictWithinBounds();
    }

    /// <summary>
    /// Builds the clip rectangle from clipRange (centre x,y, size z,w) and asks
    /// NGUIMath.ConstrainRect for the offset that moves the content bounds into it. The result is
    /// zero when the bounds already fit.
    /// </summary>
    public Vector3 CalculateConstrainOffset(UIPanel panel, Vector2 min, Vector2 max)
    {
        var halfW = panel.clipRange.z * 0.5f;
        var halfH = panel.clipRange.w * 0.5f;

        var minRect = new Vector2(min.x, min.y);
        var maxRect = new Vector2(max.x, max.y);
        var minArea = new Vector2(panel.clipRange.x - halfW, panel.clipRange.y - halfH);
        var maxArea = new Vector2(panel.clipRange.x + halfW, panel.clipRange.y + halfH);

        return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
    }

    private void RestrictWithinBounds(bool instant = false)
    {
        if (dragPanel.panel == null) return;

        Bounds b = dragPanel.bounds;
        var constraint = CalculateConstrainOffset(dragPanel.panel, b.min, b.max);

        // Offsets below 0.001 are ignored, so rounding noise does not restart the spring.
        if (constraint.magnitude > 0.001f)
        {
            // This spring moves dragPanel.panel's object, while Centering springs dragPanel's
            // object and attaches onFinished.
            var sp = SpringPanel.Begin(dragPanel.panel.gameObject, dragPanel.panel.cachedTransform.localPosition + constraint, springStrength);
        }
    }


    /// <summary>
    /// The selection and callback apply only when the chip's slot has both a UIButton and a
    /// UICheckbox.
    /// </summary>
    private void SetSelectedChip(PokerChipsCommon.CHIPMONEY chip)
    {
        long money = PokerChipsCommon.ChipMoneyToLong(chip);

        if (itemDic != null)
        {
            if (itemDic[money] != null)
            {
                UIButton btn = itemDic[money].GetComponent<UIButton>();
                UICheckbox chk = itemDic[money].GetComponent<UICheckbox>();
                if (btn != null)
                {
                    if (chk != null)
                    {
                        selectedChip = chip;

                        if (onSelectedChip != null) onSelectedChip(money);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the selection straight from the clicked PokerChip, centres its value, nudges the panel
    /// by 0.025, and then restricts the panel to its bounds.
    /// </summary>
    private void OnClickChip(GameObject chip)
    {
        if (chip == null) return;

        var selChip = chip.GetComponent<PokerChip>();

        selectedChip = selChip.chipMoney;

        long selectedChipMoney = PokerChipsCommon.ChipMoneyToLong(selChip.chipMoney);

        TryToCenterMoney(selectedChipMoney);

        if (dragPanel != null) dragPanel.Scroll(0.025f);

        OnDragFinished();
    }

    /// <summary>
    /// Chooses which chip to centre so that the visible window never runs past either end of the
    /// list.
    /// </summary>
    private void TryToCenterMoney(long selectedMoney)
    {
        if (chipMoneys == null || chipMoneys.Count == 0 || listGrid == null || listGrid.transform.childCount == 0) return;
        int visibleCount = GetVisibleCount();

        // When fewer chips exist than fit on screen there is nothing to scroll.
        if (chipMoneys.Count < visibleCount) return; //가운데로 이동시킬 리스트가 없는 경우

        long tryCenterMoney = 0;
        for (int i = 0; i < chipMoneys.Count; i++)
        {
            if (chipMoneys[i] == selectedMoney)
            {
                int count = chipMoneys.Count;
                int centerIndex = i;
                // With 10 chips and 5 visible, the centre is kept between 2 and 7: index 0 centres
                // 2, index 9 centres 7, and index 4 stays 4.
                if (i < (visibleCount - 1) / 2)
                {
                    centerIndex = (visibleCount - 1) / 2;
                }
                else if (i > count - (visibleCount / 2 + 1))
                {
                    centerIndex = count - (visibleCount / 2 + 1);
                }
                tryCenterMoney = chipMoneys[centerIndex];
                break;
            }
        }
        // A value not found in chipMoneys leaves 0, and no centring happens.
        if (tryCenterMoney != 0) Centering(tryCenterMoney);
    }

    private void Centering(long centerChipMoney)
    {
        if (dragPanel.panel == null || listGrid == null)
            return;
        var clipRange = dragPanel.panel.clipRange;
        var panelTransform = dragPanel.panel.cachedTransform;
        var panelCenter = panelTransform.localPosition;
        panelCenter.x += clipRange.x;
        // With an even number of visible slots the middle falls between two cells, so the target
        // moves half a cell left.
        if (GetVisibleCount() % 2 == 0)
            panelCenter.x -= (listGrid.cellWidth / listGrid.transform.localScale.x) / 2;
        panelCenter.y += clipRange.y;
        panelCenter = panelTransform.parent.TransformPoint(panelCenter);
        // 연출이 깨질 가능성이 있는 모멘텀을 리셋한다.
        dragPanel.currentMomentum = Vector3.zero;

        Transform selectedChip = null;
        for (int i = 0; i < listGrid.transform.childCount; i++)
        {
            // 스크롤뷰의 아이템 각각을 체크해서
            Transform t = listGrid.transform.GetChild(i);
            if (t != null)
            {
                PokerChip chip = t.gameObject.GetComponent<PokerChip>();
                if (chip != null)
                {
                    long money = PokerChipsCommon.ChipMoneyToLong(chip.chipMoney);
                    if (money == centerChipMoney)
                    {
                        selectedChip = t;
                        break;
                    }
                }
            }
        }
        if (selectedChip == null) return;
        var targetLocalPos = panelTransform.InverseTransformPoint(selectedChip.position);
        var panelCenteredLocalPos = panelTransform.InverseTransformPoint(panelCenter);
        var springOffset = panelCenteredLocalPos - targetLocalPos;
        // Axes that the drag panel does not move along get no offset.
        if (dragPanel.scale.x == 0f) springOffset.x = 0f;
        if (dragPanel.scale.y == 0f) springOffset.y = 0f;
        if (dragPanel.scale.z == 0f) springOffset.z = 0f;

        if (springOffset.magnitude > 0.001f)
        {
            var sp = SpringPanel.Begin(dragPanel.gameObject, panelTransform.localPosition + springOffset, springStrength);
            // The spring's onFinished is taken from the serialized callback.
            sp.onFinished = onFinished;
        }
    }

    /// <summary>
    /// The first pass enables the listed chips the player can afford and tracks the largest of them
    /// in maxMoney. The later passes pick and tick the selected chip.
    /// </summary>
    public void UpdateAvailableChips(long myMoney)
    {
        if (itemList == null || chipMoneys == null) return;

        long maxMoney = 0;
        for (int i = itemList.Length - 1; i >= 0; i--)
        {                
            if (itemList[i] != null)
            {
                long money = PokerChipsCommon.ChipMoneyToLong(itemList[i].chipMoney);
                if (chipMoneys.Contains(money))
                {
                    // Money of zero or below disables every listed chip.
                    if (myMoney >= money && myMoney > 0)
                    {
                        CommonTools.SetButtonEnable(itemList[i].gameObject, enableBetting);
                        maxMoney = maxMoney > money ? maxMoney : money;
                    }
                    else CommonTools.SetButtonEnable(itemList[i].gameObject, false);                    
                }                 
            }
        }        


        //자동으로 칩을 설정 되었는지 체크
        if (selectedChip == PokerChipsCommon.CHIPMONEY.Chip_NONE)
        {
            // Uses the remembered last chip once; otherwise it falls back to the default chip
            // value from SettingChips.
            if (lastSelctedChip == PokerChipsCommon.CHIPMONEY.Chip_NONE)
            {
                selectedChip = PokerChipsCommon.LongToChipMoney(defaultChipMoney);
            }
            else
            {
                selectedChip = lastSelctedChip;
                lastSelctedChip = PokerChipsCommon.CHIPMONEY.Chip_NONE;
            }
        }


        // An unaffordable selection drops to the largest affordable chip. With nothing affordable,
        // maxMoney stays 0 and no checkbox below matches.
        if (myMoney < PokerChipsCommon.ChipMoneyToLong(selectedChip))
            selectedChip = PokerChipsCommon.LongToChipMoney(maxMoney);

        bool found = false;
        for (int i = itemList.Length - 1; i >= 0; i--)
        {
            if (itemList[i] == null) continue;
            
            long chipMoney = PokerChipsCommon.ChipMoneyToLong(itemList[i].chipMoney);
            if (chipMoneys.Contains(chipMoney) == false)
                continue;

            var checkbox = itemList[i].GetComponent<UICheckbox>();
            // Only the selected chip's checkbox is ticked; this loop never unticks the others.
            if (checkbox != null && itemList[i].chipMoney == selectedChip)
            {
                if (chipMoney <= myMoney && 0 < myMoney)
                {
                    checkbox.isChecked = true;
                    found = true;
                }
            }        
        }        

        // With no affordable selected chip, the selection is cleared and the first slot's checkbox
        // is ticked.
        if (found == false)
        {
            selectedChip = PokerChipsCommon.CHIPMONEY.Chip_NONE;
            lastSelctedChip = PokerChipsCommon.CHIPMONEY.Chip_NONE;

            var leastBettingChip = itemList[0].GetComponent<UICheckbox>();
            if (leastBettingChip != null)
            {
                leastBettingChip.isChecked = true;
            }
        }
    }

    /// <summary>
    /// Breaks money into chip sprite names, greedily from the last chipMoneys entry backwards, with
    /// at most 10 of each value. Values without a sprite add no names.
    /// </summary>
    public List<string> MoneyToChipName(long money)
    {
        List<string> listChipsName = new List<string>();
        for (int i = chipMoneys.Count - 1; i >= 0; i--)
        {
            if (money <= 0)
                break;

            if (chipMoneys[i] <= 0 || money < chipMoneys[i])
                continue;

            // For 30 with chips 1, 10 and 100: the 100 is skipped, the 10 gives three names, and
            // the remainder 0 stops the loop.
            long chipCount = money / chipMoneys[i];
            if (chipCount >= 10)
                chipCount = 10;

            string spriteName = ChipMoneyToSpriteName(chipMoneys[i]);
            if (string.IsNullOrEmpty(spriteName) == false)
            {
                for (int cnt = 0; cnt < chipCount; cnt++)
                    listChipsName.Add(spriteName);
            }
            // The remainder is taken against the chips counted. For 250 with a 10 chip, the count
            // caps at 10 and money becomes 250 % 100 = 50 for the smaller chips.
            money %= chipMoneys[i] * chipCount;
        }
        return listChipsName;
    }

    /// <summary>
    /// Uses the first slot with that value and its first child UISprite. It returns an empty string
    /// when none is found.
    /// </summary>
    private string ChipMoneyToSpriteName(long chipMoney)
    {
        if (itemList == null)
            return string.Empty;

        for (int i = 0; i < itemList.Length; i++)
        {
            if (itemList[i] != null)
            {
                if (PokerChipsCommon.ChipMoneyToLong(itemList[i].chipMoney) == chipMoney)
                {
                    UISprite sprite = itemList[i].GetComponentInChildren<UISprite>(); //해당 스프라이트 이름 찾기
                    if (sprite != null)
                    {
                        return sprite.spriteName;
                    }
                }
            }
        }
        return string.Empty;
    }
}
