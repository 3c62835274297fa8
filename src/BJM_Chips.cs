/*
 * Shows a chip stack on a fixed set of child sprites instead of creating new objects.
 * MakeChipStack asks BJM_ChipManager.Instance for the chip values and keeps slot 0 as a base that
 * is always shown. It fills slots from 1 upward and hides the rest, and the position methods
 * report where the topmost shown slot sits.
 */
using UnityEngine;
using System.Collections.Generic;

public class BJM_Chips : MonoBehaviour 
{
    [SerializeField]
    private List<UISprite> chipSprite = new List<UISprite>();

    void Awake()
    {
        // Slots are taken from the children in hierarchy order, but only when none were assigned
        // in the inspector.
        if (chipSprite.Count == 0)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                chipSprite.Add(this.transform.GetChild(i).GetComponent<UISprite>());
            }
        }
    }

    /// <summary>
    /// 쌓기.
    /// </summary>
    /// <param name="money"></param>
    public void MakeChipStack(long money)
    {
        if (chipSprite.Count <= 1)
            return;

        int maxCount = 0;

        maxCount = chipSprite.Count-1;

        // One slot is reserved for the base, e.g. five sprites allow at most four chips.
        var chipStackList = BJM_ChipManager.Instance.BuildChipStackInfo( money , maxCount);

        if (chipStackList == null)
            return;

        // An amount too small for any chip hides the whole stack.
        if (chipStackList.Count <= 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        else
            this.gameObject.SetActive(true);

        CommonTools.SetActive(chipSprite[0], true);

        int chipCount = 0;
        for (int i = 0; i < chipStackList.Count; i++)
        {
            if (i + 1 >= chipSprite.Count)
                break;

            chipSprite[i + 1].spriteName = BJM_ChipManager.Instance.GetChipSpriteName(chipStackList[i]);
            CommonTools.SetActive(chipSprite[i + 1], true);
            chipCount++;
        }

        int otherClean = chipCount + 1;
        for (int i = otherClean; i < chipSprite.Count; i++)
        {
            CommonTools.SetActive(chipSprite[i], false);
        }
    }

    public Vector3 GetLastChipLocalPosistion()
    {
        Vector3 originChipLocalPosition = this.transform.localPosition;

        if (!this.gameObject.activeSelf)
            return originChipLocalPosition;

        Vector3 lastChipLocalPosition = Vector3.zero;
        // The last active slot in list order wins; activeSelf ignores whether parent objects are
        // active.
        for (int i = 0; i < chipSprite.Count; i++)
        {
            if (chipSprite[i].cachedGameObject.activeSelf)
                lastChipLocalPosition = chipSprite[i].cachedTransform.localPosition;
        }

        return originChipLocalPosition + lastChipLocalPosition;
    }

    public Vector3 GetLastChipPosition()
    {
        // Subtracting the own local position again leaves only the slot's offset, which
        // TransformPoint converts to world space.
        return this.transform.TransformPoint(GetLastChipLocalPosistion() - this.transform.localPosition);
    }
}
