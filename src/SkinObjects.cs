/*
 * Restyles UI elements listed in the inspector, but only when the current room category appears in
 * categorys. Awake runs a check-and-apply pass once. Sprite atlas and name, label font, tints and
 * button state colors are each replaced only when an override is given. A color with alpha 0 is
 * the default and means "leave as is". ApplyList walks an array by index and hands each index to a
 * callback, which reads the matching entry from its own field.
 */
using UnityEngine;
using System;
using DrareVo.Common;

[Serializable]
public class SkinSprite
{
    public UISprite targetSprite;
    public UIAtlas atlas;
    public string spriteName = string.Empty;
    /// <summary>
    /// A zero-alpha default means no tint is applied unless a visible color is chosen.
    /// </summary>
    public Color tintColor = new Color(0f, 0f, 0f, 0f);
}
[Serializable]
public class SkinLable
{
    public UILabel targetLabel;
    public UIFont font;
    public Color tintColor = new Color(0f, 0f, 0f, 0f);
}
[Serializable]
public class SkinButton
{
    public UIButton targetBtn;
    public Color hoverColor = new Color(0f, 0f, 0f, 0f);
    public Color PressedColor = new Color(0f, 0f, 0f, 0f);
    public Color DisableColor = new Color(0f, 0f, 0f, 0f);
}

public class SkinObjects : MonoBehaviour {

    [SerializeField]
    public int[] categorys;

    [SerializeField]
    public SkinSprite[] skinSprites;
    [SerializeField]
    public SkinLable[] skinLables;
    [SerializeField]
    public SkinButton[] skinButtons;

    delegate void Apply_Data(int i);
    void Awake()
    {
        // The room category is read once in Awake; a later category change does not re-skin this
        // object.
        int nCategory = (int)ZalbeZa<GameDataMan>.Instance.GetRoomCategory();
        bool isCorrectSkin = false;
        // An empty categorys array never matches, so nothing is applied.
        for (int i = 0; i < categorys.Length; ++i)
        {
            if (categorys[i] == nCategory)
            {
                isCorrectSkin = true;
                break;
            }
        }

        if (isCorrectSkin)
        {
            ApplyList(skinSprites, ApplySprite);
            ApplyList(skinLables, ApplyLable);
            ApplyList(skinButtons, ApplyBtn);
        }
    }

    /// <summary>
    /// The callback gets only the index, so the array passed must be the same field the callback
    /// reads, or the indices will not line up.
    /// </summary>
    void ApplyList(Array array , Apply_Data call)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            call(i);
        }
    }

    private void ApplySprite(int i)
    {
        SkinSprite set = skinSprites[i];
        if (set == null) return;

        if (set.targetSprite != null)
        {
            if (set.atlas != null)
            {
                set.targetSprite.atlas = set.atlas;
                // The sprite name is applied only together with an atlas, so a name without an
                // atlas is ignored.
                set.targetSprite.spriteName = set.spriteName;
            }
            // Alpha 0 means no override, so a fully transparent tint cannot be set through this.
            if (set.tintColor.a != 0)
            {
                set.targetSprite.color = set.tintColor;
            }

        }
    }

    private void ApplyLable(int i)
    {
        SkinLable set = skinLables[i];
        if (set == null) return;

        if (set.targetLabel != null)
        {
            if (set.font != null)
            {
                set.targetLabel.font = set.font;
            }
            if (set.tintColor.a != 0)
            {
                set.targetLabel.color = set.tintColor;
            }
        }
    }

    private void ApplyBtn(int i)
    {
        SkinButton set = skinButtons[i];
        if (set == null) return;

        if (set.targetBtn != null)
        {
            if (set.hoverColor.a != 0)
            {
                // Each button color is replaced only when its override has nonzero alpha; the
                // others keep the button's own values.
                set.targetBtn.hover = set.hoverColor;
            }
            if (set.PressedColor.a != 0)
            {
                set.targetBtn.pressed = set.PressedColor;
            }
            if (set.DisableColor.a != 0)
            {
                set.targetBtn.disabledColor = set.DisableColor;
            }
        }
    }

    private void ChangeAllInstance(GameObject obj)
    {
    }
}
