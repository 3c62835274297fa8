// Stand-in of NGUI 2.x (widgets): UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIFont. State only; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mDepth;

    public Color color { get => mColor; set => mColor = value; }
    public float alpha { get => mColor.a; set { Color c = mColor; c.a = value; mColor = c; } }
    public int depth { get => mDepth; set => mDepth = value; }
    public Pivot pivot { get => mPivot; set => mPivot = value; }
    public Transform cachedTransform => transform;
    public GameObject cachedGameObject => gameObject;

    /// <summary>Offset of the widget's corner from its pivot, in widget units: x 0..-1 from left to right, y 0..1 from top to bottom.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2(-(p % 3) * 0.5f, (p / 3) * 0.5f);
        }
    }

    /// <summary>Size in units of the transform's scale (NGUI 2.x widgets are sized by localScale).</summary>
    public virtual Vector2 relativeSize => Vector2.one;

    public virtual void MarkAsChanged() { }
    public virtual void MakePixelPerfect() { }
    public void ParentHasChanged() { }
}

public class UILabel : UIWidget
{
    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    public int lineWidth;
    public int lineHeight;
    public int maxLineCount;
    public bool multiLine = true;
    public bool password;
    public bool showLastPasswordChar;
    public bool supportEncoding = true;
    public bool shrinkToFit;
    public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;

    public UIFont font { get => mFont; set => mFont = value; }
    public string text { get => mText; set => mText = value ?? ""; }
    /// <summary>The text as shown: no wrapping is done, a password shows as asterisks.</summary>
    public string processedText => password ? new string('*', mText.Length) : mText;

    /// <summary>Printed size in font-size units: about half an em a character, one unit a line.</summary>
    public override Vector2 relativeSize
    {
        get
        {
            string[] lines = processedText.Split('\n');
            int w = 0;
            foreach (string l in lines) w = Math.Max(w, l.Length);
            return new Vector2(w * 0.5f, lines.Length);
        }
    }
}

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";
    public float fillAmount = 1f;

    public UIAtlas atlas { get => mAtlas; set => mAtlas = value; }
    public string spriteName { get => mSpriteName; set => mSpriteName = value ?? ""; }
    public bool isValid => mAtlas != null && mAtlas.GetSprite(mSpriteName) != null;

    /// <summary>Sprite border (left, bottom, right, top) from the atlas's inner rectangle.</summary>
    public Vector4 border
    {
        get
        {
            UIAtlas.Sprite s = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
            if (s == null) return Vector4.zero;
            return new Vector4(s.inner.xMin - s.outer.xMin, s.outer.yMax - s.inner.yMax, s.outer.xMax - s.inner.xMax, s.inner.yMin - s.outer.yMin);
        }
    }

    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite s = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
        if (s != null && s.outer.width > 0 && s.outer.height > 0)
            cachedTransform.localScale = new Vector3(s.outer.width, s.outer.height, 1f);
    }
}

public class UITexture : UIWidget
{
    [SerializeField] Material mMat;
    [SerializeField] Texture mTex;

    public Material material { get => mMat; set => mMat = value; }
    public Texture mainTexture
    {
        get => mTex != null ? mTex : mMat != null ? mMat.mainTexture : null;
        set { mTex = value; if (mMat != null) mMat.mainTexture = value; }
    }

    public override void MakePixelPerfect()
    {
        Texture t = mainTexture;
        if (t != null && t.width > 0 && t.height > 0) cachedTransform.localScale = new Vector3(t.width, t.height, 1f);
    }
}

public class UIAtlas : MonoBehaviour
{
    [Serializable]
    public class Sprite
    {
        public string name = "";
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
        public Rect inner = new Rect(0f, 0f, 1f, 1f);
    }

    public List<Sprite> spriteList = new List<Sprite>();

    /// <summary>The atlas art is not in the repository: a name it lacks gets a blank sprite, as if the art held it.</summary>
    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (Sprite s in spriteList) if (s != null && s.name == name) return s;
        Sprite n = new Sprite { name = name };
        spriteList.Add(n);
        return n;
    }
}

public class UIFont : MonoBehaviour
{
    public enum Alignment { Left, Center, Right }
    public enum SymbolStyle { None, Uncolored, Colored }

    public int size = 16;

    /// <summary>No glyph metrics: the text is taken to fit as it is.</summary>
    public bool WrapText(string text, out string finalText, float width, float height, int lines, bool encoding, SymbolStyle symbolStyle)
    {
        finalText = text ?? "";
        return true;
    }

    public string GetEndOfLineThatFits(string text, float lineWidth, bool encoding, SymbolStyle symbolStyle) => text ?? "";
}
