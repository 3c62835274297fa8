/*
 * Shows a user's avatar either as a named sprite from an atlas or as a texture loaded from a URL,
 * keeping only one of the two visible. URL avatars are requested from the ImageLoader, and the
 * default sprite stands in until OnLoadImage reports the same URL. Sprite names that do not
 * resolve to a valid sprite fall back to the default sprite.
 */
using DrareVo.Common;
using UnityEngine;

public class UserAvatar : MonoBehaviour, IImageCallback {
    public UITexture wwwAvatar;
    public UISprite spriteAvatar;

    [SerializeField]
    private bool useSmallSpriteAvatar = false;

    public enum AvatarMode {
        invalid,
        sprite,
        www,
    }
    
    /// <summary>
    /// Records which kind of avatar was last requested, so that image callbacks arriving late can
    /// be ignored.
    /// </summary>
    AvatarMode mode = AvatarMode.invalid;
    string wwwAvatarName = string.Empty;

    public void SetAvatar(string usertype, string image)
    {
        if (usertype == MembershipUtil.GetMembershipType(MembershipInfo.MemberType.Facebook))
        {
            SetWWWAvatar(image);
        }
        else
        {
            SetSpriteAvatar(image);
        }
    }

    public void SetAvatar(string image)
    {
        if (image.ToLower().StartsWith("http://") || image.ToLower().StartsWith("https://"))
        {
            SetWWWAvatar(image);
        }
        else
        {
            SetSpriteAvatar(image);
        }
    }

    public void SetWWWAvatar(string image)
    {
        mode = AvatarMode.www;
        wwwAvatarName = image;
        // When CheckImage returns false, the default sprite is shown until the loader calls
        // OnLoadImage.
        if (ZalbeZaMono<ImageLoader>.Instance.CheckImage(image, this) == false)
        {
            ShowDefaultSprite();
        }
    }

    public void SetSpriteAvatar(string image)
    {
        mode = AvatarMode.sprite;
        wwwAvatarName = string.Empty;

        bool strictNameCheck = true;
        SetSpriteAvatar(image, strictNameCheck);
    }

    /// <summary>
    /// In sprite mode the name is read back from the sprite in lower case and includes any "-s"
    /// suffix.
    /// </summary>
    public string GetAvatarName()
    {
        if (mode == AvatarMode.sprite)
        {
            return GetSpriteName();
        }
        else if (mode == AvatarMode.www)
        {
            return wwwAvatarName;
        }

        return string.Empty;
    }

    string GetSpriteName()
    {
        var sprite = GetSprite();
        if (sprite != null)
        {
            return sprite.spriteName.ToLower();
        }
        return string.Empty;
    }

    /// <summary>
    /// With the small option, "-s" is appended to every name, including the default one.
    /// </summary>
    void SetSpriteAvatar(string image, bool strictNameCheck)
    {
        if (useSmallSpriteAvatar)
        {
            image += "-s";
        }

        var sprite = GetSprite();
        if (sprite != null)
        {
            if (strictNameCheck == false)
            {
                sprite.spriteName = image;
                sprite.MarkAsChanged();
                ShowSpriteTexture(true, false);
            }
            else
            {
                sprite.spriteName = image;
                // The name is accepted only if the sprite reports itself valid with that exact
                // name; otherwise the default sprite is shown.
                if (sprite.isValid && sprite.spriteName == image)
                {
                    sprite.MarkAsChanged();
                    ShowSpriteTexture(true, false);
                }
                else
                {
                    ShowDefaultSprite();
                }
            }
        }
    }

    public void ShowDefaultSprite()
    {
        bool strictNameCheck = false;
        SetSpriteAvatar("chavatar-00", strictNameCheck);
    }

    UISprite GetSprite()
    {
        return spriteAvatar;
    }

    UITexture GetTexture()
    {
        return wwwAvatar;
    }

    /// <summary>
    /// Each part is switched both as a component and as a GameObject.
    /// </summary>
    void ShowSpriteTexture(bool showSprite, bool showTexture)
    {
        UISprite sprite = GetSprite();
        if (sprite != null)
        {
            sprite.enabled = showSprite;
            if (sprite.transform != null)
            {
                if (sprite.transform.gameObject != null)
                {
                    sprite.transform.gameObject.SetActive(showSprite);
                }
            }
        }

        UITexture texture = GetTexture();
        if (texture != null)
        {
            texture.enabled = showTexture;
            if (texture.transform != null)
            {
                if (texture.transform.gameObject != null)
                {
                    texture.transform.gameObject.SetActive(showTexture);
                }
            }
        }
    }

    public void OnLoadImage(string url)
    {
        // Ignores callbacks for an earlier URL or for a request made before the avatar was
        // switched to a sprite.
        if (mode != AvatarMode.www || wwwAvatarName != url)
        {
            return;
        }

        Texture2D texture = null;
        if (ZalbeZaMono<ImageLoader>.Instance.dictionary.TryGetValue(url, out texture))
        {
            if (texture != null)
            {
                var t = GetTexture();
                if (t != null)
                {
                    t.material.mainTexture = texture;
                }
                ShowSpriteTexture(false, true);
            }
        }
    }
}
