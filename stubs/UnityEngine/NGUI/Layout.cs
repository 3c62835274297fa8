// Stand-in of NGUI 2.x (layout and fields): UIGrid, UITable, UIPopupList, UIInput.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Places its children in cells of cellWidth x cellHeight, left to right then downwards (or the other way).</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool repositionNow, sorted, hideInactive = true;

    public static int SortByName(Transform a, Transform b) => string.CompareOrdinal(a.name, b.name);

    void Start() => Reposition();
    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

    public void Reposition()
    {
        List<Transform> list = NGUITools.Children(transform, hideInactive);
        if (sorted) list.Sort(SortByName);
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
    }
}

/// <summary>Lays its children out by their widget bounds in rows of `columns` (1 = one column going down).</summary>
public class UITable : MonoBehaviour
{
    public enum Direction { Down, Up }

    public int columns = 1;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool sorted, hideInactive = true, repositionNow;

    void Start() => Reposition();
    void LateUpdate() { if (repositionNow) { repositionNow = false; Reposition(); } }

    public void Reposition()
    {
        List<Transform> list = NGUITools.Children(transform, hideInactive);
        if (sorted) list.Sort(UIGrid.SortByName);
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = (list.Count + cols - 1) / cols;
        Bounds[] b = new Bounds[list.Count];
        float[] colW = new float[cols], rowH = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            b[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
            colW[i % cols] = Mathf.Max(colW[i % cols], b[i].size.x);
            rowH[i / cols] = Mathf.Max(rowH[i / cols], b[i].size.y);
        }
        for (int i = 0; i < list.Count; i++)
        {
            float x = padding.x, y = padding.y;
            for (int c = 0; c < i % cols; c++) x += colW[c] + padding.x * 2f;
            for (int r = 0; r < i / cols; r++) y += rowH[r] + padding.y * 2f;
            float z = list[i].localPosition.z;
            list[i].localPosition = direction == Direction.Down
                ? new Vector3(x - b[i].min.x, -y - b[i].max.y, z) : new Vector3(x - b[i].min.x, y - b[i].min.y, z);
        }
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
    }
}

/// <summary>A choice among items; setting the selection calls onSelectionChange and sends functionName to eventReceiver.</summary>
public class UIPopupList : MonoBehaviour
{
    /// <summary>
    /// In this stub no click or press opens a list of items, and an item only becomes the selection
    /// through OnItemClick; NGUI's UIPopupList builds and shows the list of items itself when it is
    /// clicked.
    /// </summary>
    public delegate void OnSelectionChange(string item);

    public static UIPopupList current;
    public List<string> items = new List<string>();
    public UILabel textLabel;
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";
    public OnSelectionChange onSelectionChange;
    [SerializeField] string mSelectedItem = "";

    public string selection
    {
        get => mSelectedItem;
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (textLabel != null) textLabel.text = value;
            UIPopupList before = current;
            current = this;
            onSelectionChange?.Invoke(value);
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
            current = before;
        }
    }

    /// <summary>A touched item of the opened list (`send <list> OnItemClick <item>`) becomes the selection.</summary>
    void OnItemClick(string item) { if (items.Contains(item)) selection = item; }

    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem)) { if (items.Count > 0) selection = items[0]; }
        else if (textLabel != null) textLabel.text = mSelectedItem;
    }
}

/// <summary>A text field shown through its label. Typing arrives as OnInput(string) ('\b' erases, a line end submits);
/// a submit calls onSubmit and sends functionName (text as argument) to eventReceiver, or to its own object.</summary>
public class UIInput : MonoBehaviour
{
    public delegate void OnSubmit(string inputString);

    public static UIInput current;
    public UILabel label;
    public int maxChars;
    public string caratChar = "|";
    public bool useLabelTextAtStart;
    public Color activeColor = Color.white;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public OnSubmit onSubmit;

    string mText = "", mDefaultText = "";
    Color mDefaultColor = Color.white;
    bool mDoInit = true;

    void Init()
    {
        if (!mDoInit || label == null) return;
        mDoInit = false;
        mDefaultText = label.text;
        mDefaultColor = label.color;
        if (useLabelTextAtStart) mText = label.text;
    }

    /// <summary>Setting it shows the text (or the placeholder when empty) on the label.</summary>
    public string text
    {
        get { Init(); return mText; }
        set { Init(); mText = value ?? ""; UpdateLabel(); }
    }

    public bool selected
    {
        get => UICamera.selectedObject == gameObject;
        set
        {
            if (!value && UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
            else if (value) UICamera.selectedObject = gameObject;
        }
    }

    void UpdateLabel()
    {
        if (label == null) return;
        bool sel = selected;
        string shown = string.IsNullOrEmpty(mText) && !sel ? mDefaultText : mText;
        label.supportEncoding = false;
        label.text = sel ? shown + caratChar : shown;
        label.showLastPasswordChar = sel;
        label.color = sel || shown != mDefaultText ? activeColor : mDefaultColor;
    }

    void OnSelect(bool isSelected) { Init(); UpdateLabel(); }

    void OnInput(string input)
    {
        if (!enabled || string.IsNullOrEmpty(input)) return;
        Init();
        string before = mText;
        foreach (char ch in input)
        {
            if (ch == '\b') { if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1); }
            else if (ch == '\r' || ch == '\n') { UpdateLabel(); Submit(); }
            else if (ch >= ' ' && (maxChars <= 0 || mText.Length < maxChars)) mText += ch;
        }
        UpdateLabel();
        if (mText != before) SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
    }

    public void Submit()
    {
        UIInput before = current;
        current = this;
        onSubmit?.Invoke(mText);
        GameObject go = eventReceiver != null ? eventReceiver : gameObject;
        if (!string.IsNullOrEmpty(functionName)) go.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
        current = before;
    }
}
