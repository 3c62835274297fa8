/*
 * Drives a level-mission button: checkboxes mark the current target level, labels show its reward
 * and sprite, and an animation plays once the player's level reaches the target. Awake subscribes
 * to level mission updates and OnEnable redraws from the current data. A click plays the click
 * animation to its end, then asks for the mission to be applied and redraws. After the final
 * target is applied the button stays disabled under an overlay.
 */
using System.Collections;
using DrareVo.Common;
using DrareVo.Network;
using DataPool;
using UnityEngine;

//레벨 미션 (레벨미션 -> 레벨미션)
public class PopupLvMission : MonoBehaviour
{
    [SerializeField]
    private UICheckbox[] levelCheck;

    [SerializeField]
    private UILabel reward;

    [SerializeField]
    private UISprite targetLevel;

    [SerializeField]
    private Animation levelAni;

    [SerializeField]
    private GameObject disable = null;

    private UIButton button;

    /// <summary>
    /// Format for the target-level icon; target 30 gives "ico_lvmission_30".
    /// </summary>
    private string sprName = "ico_lvmission_{0}";

    void Awake()
    {
        ContentsInfo.Instance.OnLevelMissionInfo += this.OnLevelMissionInfo;

        if (this.button == null)
        {
            this.button = this.GetComponent<UIButton>();
        }
    }

    void OnEnable()
    {
        // Stops a click sequence left running and resets the animation and overlay before
        // redrawing.
        StopCoroutine("LvMissionClick");
        levelAni.Stop();
        disable.SetActive(false);

        OnLevelMissionInfo(ContentsInfo.Instance.LevelMissionInfoData);
    }

    void OnDestroy()
    {
        if (ContentsInfo.IsActive == true)
            ContentsInfo.Instance.OnLevelMissionInfo -= this.OnLevelMissionInfo;
    }

    private void Update()
    {
    }

    void OnClick()
    {
        // Clicks below the target level do nothing, matching the disabled button.
        if (MyInfo.Instance.Level < ContentsInfo.Instance.LevelMissionInfoData.targetLevel)
            return;
        
        this.StartCoroutine("LvMissionClick");
    }

    IEnumerator LvMissionClick()
    {
        levelAni.Stop("lvMission.active");

		levelAni.Play("lvMission.click");

        // Waits one frame at a time until the click animation ends, so the apply request follows
        // it.
        while(levelAni.IsPlaying("lvMission.click"))
            yield return null;

        SequenceContents.Instance.ApplyLevelMission();
        OnLevelMissionInfo(ContentsInfo.Instance.LevelMissionInfoData);
    }

    private void SetToDisableLvMission()
    {
        CommonTools.SetButtonEnable(button, false);
        levelAni.gameObject.SetActive(false);
        this.disable.SetActive(true);
    }

    private void OnLevelMissionInfo(LevelMissionInfo info)
    {
        // Checkbox i is checked when the target equals entry i; target 40 checks the third box.
        // levelCheck must have no more than four entries.
        int[] target = new int[]{20, 30, 40, 50};
        for (int level = 0; level < this.levelCheck.Length; ++level)
        {
            this.levelCheck[level].isChecked = target[level] == info.targetLevel;
        }

		reward.text = CommonTools.MoneyFormat((long)info.targetReward, MoneyType.OneUnit);
        targetLevel.spriteName = string.Format(sprName, info.targetLevel);
        targetLevel.MakePixelPerfect();

        // Once level 50 has been applied, the button stays disabled with the overlay, and the
        // return skips re-enabling.
        if (info.lastApplyLevel == 50)
        {
            SetToDisableLvMission();
            return;
        }

        CommonTools.SetButtonEnable(button, MyInfo.Instance.Level >= info.targetLevel);
        // The animation object is shown only while the button is enabled, and plays its active
        // clip then.
        levelAni.gameObject.SetActive(button.isEnabled);
        if (button.isEnabled == true)
            levelAni.Play("lvMission.active");
        else
            levelAni.Stop();
    }
}
