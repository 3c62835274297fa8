// Stand-in of NGUI 2.x (helpers): NGUITools, NGUIMath, BetterList<T>, ByteReader, Localization.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
    /// <summary>
    /// In this stub the clipboard is only a string kept in this property; NGUI's
    /// NGUITools.clipboard reads and writes the system clipboard.
    /// </summary>
    public static string clipboard { get; set; } = "";

    /// <summary>A new empty child at the parent's origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>A copy of the prefab under the parent (a blank child when the prefab is missing).</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null) return AddChild(parent);
        GameObject go = Object.Instantiate(prefab) as GameObject;
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = 0;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth + 1);
        GameObject child = AddChild(go);
        child.name = typeof(T).Name;
        T widget = child.AddComponent<T>();
        widget.depth = depth;
        child.transform.localScale = new Vector3(100f, 100f, 1f);
        return widget;
    }

    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>Detaches a game object from its parent at once, then destroys it (at the end of the frame).</summary>
    public static void Destroy(Object obj)
    {
        // This stub always calls Object.Destroy; NGUI's NGUITools.Destroy does so only while the
        // game is playing and otherwise calls Object.DestroyImmediate, as the editor needs.
        if (obj == null) return;
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }

    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (Camera cam in Camera.allCameras) if ((cam.cullingMask & mask) != 0) return cam;
        return null;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static GameObject GetRoot(GameObject go) => go != null ? go.transform.root.gameObject : null;

    public static void MarkParentAsChanged(GameObject go)
    {
        if (go == null) return;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) w.ParentHasChanged();
    }

    /// <summary>Removes NGUI's colour codes ([rrggbb] and [-]).</summary>
    public static string StripSymbols(string text) => text == null ? null : Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}|-)\]", "");

    /// <summary>Direct children, the inactive ones left out when asked.</summary>
    internal static List<Transform> Children(Transform parent, bool activeOnly)
    {
        var list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!activeOnly || t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }
}

public static class NGUIMath
{
    public static float WrapAngle(float angle)
    {
        while (angle > 180f) angle -= 360f;
        while (angle < -180f) angle += 360f;
        return angle;
    }

    /// <summary>Offset that moves the rectangle inside the area; a rectangle larger than the area is kept covering it.</summary>
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        Vector2 offset = Vector2.zero;
        float extraX = (maxRect.x - minRect.x) - (maxArea.x - minArea.x);
        float extraY = (maxRect.y - minRect.y) - (maxArea.y - minArea.y);
        if (extraX > 0f) { minArea.x -= extraX; maxArea.x += extraX; }
        if (extraY > 0f) { minArea.y -= extraY; maxArea.y += extraY; }
        if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
        if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
        if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
        if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
        return offset;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans) => CalculateRelativeWidgetBounds(trans, trans);

    /// <summary>Bounds, in root's space, of the active widgets under child (each widget is relativeSize x its scale around its pivot).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        bool any = false;
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        if (root == null || child == null) return b;
        foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
        {
            Vector2 size = w.relativeSize, po = w.pivotOffset;
            float x0 = po.x * size.x, y1 = po.y * size.y;
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = new Vector3(x0 + ((i & 1) != 0 ? size.x : 0f), y1 - ((i & 2) != 0 ? size.y : 0f), 0f);
                Vector3 p = root.InverseTransformPoint(w.cachedTransform.TransformPoint(corner));
                if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
                else b.Encapsulate(p);
            }
        }
        return b;
    }
}

/// <summary>NGUI's growable list with a public size.</summary>
public class BetterList<T> : IEnumerable<T>
{
    /// <summary>
    /// This stub keeps its items in a private List and gives size as a read-only count; NGUI's
    /// BetterList exposes a public buffer array and a public size field.
    /// </summary>
    readonly List<T> items = new List<T>();

    public int size => items.Count;
    public T this[int i] { get => items[i]; set => items[i] = value; }
    public void Add(T item) => items.Add(item);
    public bool Remove(T item) => items.Remove(item);
    public void RemoveAt(int index) => items.RemoveAt(index);
    public bool Contains(T item) => items.Contains(item);
    public void Clear() => items.Clear();
    public T[] ToArray() => items.ToArray();
    public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
}

/// <summary>Reads a text asset line by line; ReadDictionary takes "key = value" lines (// comments skipped, \n in values made a line break).</summary>
public class ByteReader
{
    readonly StringReader reader;

    public ByteReader(byte[] bytes) { reader = new StringReader(bytes != null ? Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') : ""); }
    public ByteReader(TextAsset asset) : this(asset != null ? asset.bytes : null) { }

    public string ReadLine() => reader.ReadLine();

    public Dictionary<string, string> ReadDictionary()
    {
        var dict = new Dictionary<string, string>();
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            if (line.TrimStart().StartsWith("//")) continue;
            int eq = line.IndexOf('=');
            if (eq <= 0) continue;
            string key = line.Substring(0, eq).Trim();
            if (key.Length > 0) dict[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        return dict;
    }
}

/// <summary>Texts by key from the current language's file (a TextAsset named after the language, from `languages` or
/// Resources); a key with no text gives the key itself. The language is kept in PlayerPrefs("Language").</summary>
public class Localization : MonoBehaviour
{
    static Localization mInstance;
    public string startingLanguage = "English";
    public TextAsset[] languages;
    Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    string mLanguage;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
                if (mInstance == null)
                {
                    GameObject go = new GameObject("_Localization");
                    Object.DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    void Awake() { if (mInstance == null) mInstance = this; }
    void OnDestroy() { if (mInstance == this) mInstance = null; }

    public string currentLanguage
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage))
            {
                string lang = PlayerPrefs.GetString("Language", "");
                if (string.IsNullOrEmpty(lang)) lang = startingLanguage;
                if (string.IsNullOrEmpty(lang) && languages != null && languages.Length > 0 && languages[0] != null) lang = languages[0].name;
                if (!string.IsNullOrEmpty(lang)) currentLanguage = lang;
            }
            return mLanguage ?? "";
        }
        set
        {
            if (string.IsNullOrEmpty(value) || value == mLanguage) return;
            TextAsset asset = null;
            if (languages != null) foreach (TextAsset a in languages) if (a != null && a.name == value) asset = a;
            if (asset == null) asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
            mDictionary = asset != null ? new ByteReader(asset).ReadDictionary() : new Dictionary<string, string>();
            mLanguage = value;
            PlayerPrefs.SetString("Language", value);
            UIRoot.Broadcast("OnLocalize", this);
        }
    }

    public string Get(string key)
    {
        if (mLanguage == null) { string unused = currentLanguage; }
        return key != null && mDictionary.TryGetValue(key, out string val) ? val : key;
    }

    public static string Localize(string key) => instance != null ? instance.Get(key) : key;
}
