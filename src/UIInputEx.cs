/*
 * Keeps an editable string in mText and mirrors it into an NGUI UILabel, adding the caret string
 * while this object is UICamera's selection. Input takes one of two paths: where a touch screen
 * keyboard is supported, Update polls the keyboard text and filters it; otherwise OnInput and
 * Ctrl+V feed characters through Append. Init lazily caches the label's starting text, color,
 * pivot and x position, and most entry points call it first. UpdateLabel draws the text and may
 * re-anchor the label, and RestoreLabel undoes that. Submitting calls onSubmit and then sends
 * functionName to eventReceiver, with current set to this only during those calls.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Input Extended")]
public class UIInputEx : MonoBehaviour
{
	/// <summary>
	/// The numbers are cast straight to TouchScreenKeyboardType in OnSelect, so each value must
	/// keep its numbering.
	/// </summary>
	public enum KeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	/// <summary>
	/// Currently selected UIInput.
	/// </summary>

	static public UIInputEx current;

	/// <summary>
	/// Label used to display the input's value.
	/// </summary>

	public UILabel label;

	/// <summary>
	/// Maximum amount of characters that can be entered.
	/// </summary>

	public int maxChars = 0;

	/// <summary>
	/// Additional validation to run against the text being entered.
	/// </summary>
	public delegate char Validator (string currentText, char nextChar);
	/// <summary>
	/// The returned character replaces the typed one, and returning 0 drops it.
	/// </summary>
	public Validator validator;
	public KeyboardType type = KeyboardType.Default;
	public bool isPassword = false;
	public bool autoCorrect = false;
	public string caratChar = "|";
	/// <summary>
	/// When true, the label's initial text becomes the value and is not treated as a placeholder.
	/// </summary>
	public bool useLabelTextAtStart = false;
	/// <summary>
	/// When true, Enter never submits; it inserts a newline in multi-line labels and is dropped
	/// otherwise.
	/// </summary>
	public bool wantReturn = false;
	public Color activeColor = Color.white;
	public GameObject selectOnTab;
	/// <summary>
	/// If left null, it is set to this GameObject at the first submit.
	/// </summary>
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	public delegate void OnSubmit(string inputString);
	
	/// <summary>
	/// Event delegate triggered when the input field receives an 'OnSubmit' call, generally from it receiving an enter key.
	/// </summary>
	public OnSubmit onSubmit;

	// Keep track of where the caret is so it can be easily moved around
	float mPosition = 0;

	// Value of the text before it gets changed
	string mText = string.Empty;
	/// <summary>
	/// The label's text at Init, which is shown as a placeholder while the value is empty and
	/// unselected.
	/// </summary>
	string mDefaultText = string.Empty;
	Color mDefaultColor = Color.white;
	/// <summary>
	/// Original pivot and x position, which RestoreLabel puts back after UpdateLabel right-anchors
	/// clipped text.
	/// </summary>
	UIWidget.Pivot mPivot = UIWidget.Pivot.Left;
	/// <summary>
	/// Last IME composition string seen in Update, which is committed to the text on deselect.
	/// </summary>
	string mLastIME = string.Empty;
	TouchScreenKeyboard mKeyboard;
	bool mDoInit = true;

	/// <summary>
	/// Text string being edited.
	/// </summary>

	public virtual string text
	{
		get
		{
			if (mDoInit)
			{
				Init();
			}
			return mText;
		}
		set
		{
			if (mDoInit)
			{
				Init();
			}
			
			mText = value;
			
			// Listeners are notified before the label is redrawn.
			SendMessage ("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
			
			if (TouchScreenKeyboard.isSupported)
			{
				if (mKeyboard != null && mKeyboard.active)
				{
					mKeyboard.text = text;
				}
			}

			if (label != null)
			{
				// Only the displayed text falls back to the placeholder; mText stays empty.
				if (string.IsNullOrEmpty(value))
					value = mDefaultText;

				label.supportEncoding = false;
				label.text = selected ? value + caratChar : value;
				label.showLastPasswordChar = selected;
				// The default color is used only when unselected and the shown text equals the
				// placeholder, even if that text was entered by the user.
				label.color = selected || value != mDefaultText ? activeColor : mDefaultColor;
			}
		}
	}

	/// <summary>
	/// Whether this input field is currently selected.
	/// </summary>

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			// Deselecting clears the selection only when this field holds it, so another field's
			// selection is untouched.
			if (!value && (UICamera.selectedObject == gameObject))
				UICamera.selectedObject = null;
			else if (value)
				UICamera.selectedObject = gameObject;
		}
	}

	public TouchScreenKeyboard GetKeyBoard()
	{
		return mKeyboard;
	}

	public string defaultText
	{
		get
		{
			return mDefaultText;
		}
		set
		{
			// The label is switched to the new placeholder only while it is showing the old one.
			if (label.text == mDefaultText)
				label.text = value;
			mDefaultText = value;
		}
	}

	/// <summary>
	/// Initialize the cached values.
	/// </summary>

	protected void Init ()
	{
		// Runs once; if no label is found, the component disables itself and is not retried.
		if (mDoInit)
		{
			mDoInit = false;

			if (label == null) 
				label = GetComponentInChildren<UILabel>();
			
			if (label != null)
			{
				if (useLabelTextAtStart)
					mText = label.text;
				mDefaultText = label.text;
				mDefaultColor = label.color;
				label.supportEncoding = false;
				label.password = isPassword;
				mPivot = label.pivot;
				mPosition = label.cachedTransform.localPosition.x;
			}
			else
			{
				enabled = false;
				return;
			}
		}
	}

	void OnEnable()
	{
		// OnEnable and OnDisable replay selection changes for a field that is still highlighted.
		if (UICamera.IsHighlighted(gameObject))
		{
			OnSelect(true);
		}
	}


	void OnDisable()
	{
		if (UICamera.IsHighlighted(gameObject))
		{
			OnSelect(false);
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			// Pressing a selected field whose keyboard was hidden reopens it, carrying over the
			// text read before it was reactivated.
			if (TouchScreenKeyboard.isSupported && mKeyboard != null)
			{
				string tmp = mKeyboard.text;
				if(selected)
				{
					if (!TouchScreenKeyboard.visible)
					{
						mKeyboard.active = true;
						mKeyboard.text = tmp;
						UpdateLabel ();
					}
				}
			}
		}
	}

	void OnSelect (bool isSelected)
	{
		if (mDoInit)
			Init();
		if (label != null)
		{
			if (enabled && NGUITools.GetActive(gameObject))
			{
				if (isSelected)
				{
					// The label text becomes the value unless it is the placeholder.
					mText = (useLabelTextAtStart || label.text != mDefaultText) ? label.text : string.Empty;
					label.color = activeColor;
					if (isPassword)
					{
						label.password = true;
					}

					if (TouchScreenKeyboard.isSupported)
					{
						// Password fields get a default, secure keyboard without autocorrect.
						if (isPassword)
							mKeyboard = TouchScreenKeyboard.Open (mText, TouchScreenKeyboardType.Default, false, false, true);
						else
							mKeyboard = TouchScreenKeyboard.Open (mText, (TouchScreenKeyboardType)(int)type, autoCorrect);
					}
					else
					{
						// Without a touch keyboard, IME is enabled and its composition window is
						// placed at a point offset by the label's height from its pivot offset,
						// converted to screen space.
						Input.imeCompositionMode = IMECompositionMode.On;
						Transform trans = label.cachedTransform;
						Vector3 pos = label.pivotOffset;
						pos.y += label.relativeSize.y;
						pos = trans.TransformPoint(pos);
						Input.compositionCursorPos = UICamera.currentCamera.WorldToScreenPoint(pos);
					}
					UpdateLabel();
				}
				else
				{
					if (mKeyboard != null)
					{
						mKeyboard.active = false;
						mKeyboard = null;
					}

					// With nothing typed and no pending input string, the placeholder, its color
					// and unmasked display are restored.
					if (string.IsNullOrEmpty (mText) && string.IsNullOrEmpty (Input.inputString)) {
						label.text = mDefaultText;
						label.color = mDefaultColor;
						if (isPassword)
						{
							label.password = false;
						}
					}
					else
					{
						if(!TouchScreenKeyboard.isSupported)
						{
							// A pending IME composition not already contained in the text is
							// appended to it.
							if (mText.Contains(mLastIME))
							{
								if (mText.LastIndexOf(mLastIME) == mText.Length - 1)
								{
									mText += string.Empty;
								}
							}
							else
							{
								mText += mLastIME;
							}
						}
						label.text = mText;
					}

					label.showLastPasswordChar = false;
					Input.imeCompositionMode = IMECompositionMode.Auto;
					RestoreLabel();
				}
			}
		}
	}

	void Update ()
	{
		if (TouchScreenKeyboard.isSupported)
		{
			if (mKeyboard != null && mKeyboard.active)
			{
				string keyboardText = mKeyboard.text;

				// The text is rebuilt from scratch, and each character is validated against what
				// has been accepted so far: with keyboard text "ab1" and a validator rejecting
				// digits, mText becomes "ab".
				if (mText != keyboardText)
				{
					mText = string.Empty;
					
					for (int i = 0; i < keyboardText.Length; ++i)
					{
						char ch = keyboardText[i];
						
						if (validator != null)
							ch = validator(mText, ch);
						
						if (ch != 0)
						{
							mText += ch;
						}
					}

					if (maxChars > 0)
					{
						if (mText.Length > maxChars)
						{
							mText = UILabelEllipsis.SafeSubstring (mText, maxChars);
						}
					}

					UpdateLabel ();
					// The filtered text is written back only when it differs, so the keyboard
					// shows what was accepted.
					if (mText != keyboardText)
						mKeyboard.text = mText;
					
					SendMessage ("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}

				// Finishing on the keyboard submits like Enter and then deselects the field.
				if (mKeyboard.done)
				{
					mKeyboard = null;
					current = this;
					if (onSubmit != null)
						onSubmit(mText);
					if (eventReceiver == null)
						eventReceiver = gameObject;
					eventReceiver.SendMessage (functionName, mText, SendMessageOptions.DontRequireReceiver);
					current = null;
					selected = false;
				}
			}
		}
		else if (selected)
		{
			if (selectOnTab != null && Input.GetKeyDown(KeyCode.Tab))
				UICamera.selectedObject = selectOnTab;
			
			if (Input.GetKeyDown (KeyCode.V))
			{
				// Pasting goes through Append, so it gets the same validation and length limit as
				// typed input.
				if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))
				{
					Append (NGUITools.clipboard);
				}
			}
			
			// UpdateLabel draws Input.compositionString, so it must run when the composition
			// changes.
			if (mLastIME != Input.compositionString)
			{
				mLastIME = Input.compositionString;
				UpdateLabel();
			}
		}
	}

	void OnInput (string input)
	{
		if (mDoInit)
			Init();
		if (selected && enabled && NGUITools.GetActive(gameObject))
		{
			// On Android and iPhone, text comes from keyboard polling in Update instead.
			if (Application.platform == RuntimePlatform.Android)
				return;
			if(RuntimePlatform.IPhonePlayer == Application.platform)
				return;
			Append(input);
		}
	}

	void Append (string input)
	{
		for (int i = 0, imax = input.Length; i < imax; ++i)
		{
			char ch = input[i];

			// Screen out control characters
			if (ch == 8)
			{
				// Backspace removes one UTF-16 unit.
				if (mText.Length > 0)
				{
					mText = mText.Substring(0, mText.Length - 1);
					SendMessage ("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (ch == '\r' || ch == '\n')
			{
				if (!wantReturn)
				{
					// Enter submits only if Return is a submit key of the current UICamera; in a
					// multi-line label, holding Ctrl skips this and inserts a newline.
					if (UICamera.current.submitKey0 == KeyCode.Return ||
						UICamera.current.submitKey1 == KeyCode.Return)
					{
						if (!label.multiLine || (!Input.GetKey (KeyCode.LeftControl) && !Input.GetKey (KeyCode.RightControl)))
						{
							current = this;
							if (onSubmit != null)
								onSubmit(mText);
							if (eventReceiver == null)
								eventReceiver = gameObject;
							eventReceiver.SendMessage (functionName, mText, SendMessageOptions.DontRequireReceiver);
							current = null;
							selected = false;
							return;
						}
					}
				}
				
				// After validation, both \r and \n become a single \n in multi-line labels and are
				// dropped in single-line ones.
				if (validator != null) ch = validator(mText, ch);
				if (ch == 0) continue;
				
				if (ch == '\n' || ch == '\r')
				{
					if (label.multiLine) mText += "\n";
				}
				else
				{
					mText += ch;
				}

				SendMessage ("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
			}			
			else if (ch >= ' ')
			{
				if (validator != null) ch = validator(mText, ch);
				if (ch == 0) continue;

				mText += ch;
				SendMessage ("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
			}
		}
		// The label is redrawn once after the whole input string is processed.
		UpdateLabel();
	}

	/// <summary>
	/// Update the text label by applying the visual changes.
	/// </summary>

	void UpdateLabel ()
	{
		if (mDoInit)
			Init();

		if (maxChars > 0)
		{
			// SafeSubstring drops whole text elements, so the result can be shorter than maxChars:
			// with maxChars 3 and "ab" plus a surrogate pair (4 units), the result is "ab".
			if (mText.Length > maxChars)
			{
				mText = UILabelEllipsis.SafeSubstring (mText, maxChars);
			}
		}

		if (label.font != null)
		{
			string fullText;
			// Password text shows one '*' per character, but the IME composition is appended
			// unmasked.
			if (isPassword && selected)
			{
				fullText = string.Empty;
				for (int i = 0, imax = mText.Length; i < imax; ++i) fullText += "*";
				fullText += Input.compositionString + caratChar;
			}
			else
				fullText = (selected ? mText + Input.compositionString + caratChar : mText);

			label.supportEncoding = false;

			if (!label.shrinkToFit)
			{
				// Figure out how many characters fit in the given width when hiding the overflow
				// If the label is a multi-line one, simply wrap the text
				Vector3 scale = label.cachedTransform.localScale;
				
				if (label.multiLine)
				{
					// Width and height are divided by the label's scale to convert them to font
					// units.
					bool retVal = label.font.WrapText(fullText, out fullText, label.lineWidth / scale.x, label.lineHeight / scale.y, 0,
						false, UIFont.SymbolStyle.None);
				}
				else
				{
					// A single-line label keeps only the tail that fits.
					string final = label.font.GetEndOfLineThatFits (fullText, label.lineWidth / scale.x, false, UIFont.SymbolStyle.None);

					if (final != fullText)
					{
						fullText = final;
						// Update the position to have the caret at the end of the visible text.
						Vector3 pos = label.cachedTransform.localPosition;
						// The label moves to its right edge so the caret stays visible; for
						// example, mPosition 10 and lineWidth 200 give x 210, and left pivots
						// switch to their right counterparts.
						pos.x = mPosition + label.lineWidth;
						
						if (mPivot == UIWidget.Pivot.Left)
						{
							label.pivot = UIWidget.Pivot.Right;
						}
						else if (mPivot == UIWidget.Pivot.TopLeft)
						{
							label.pivot = UIWidget.Pivot.TopRight;
						}
						else if (mPivot == UIWidget.Pivot.BottomLeft)
						{
							label.pivot = UIWidget.Pivot.BottomRight;
						}
						
						label.cachedTransform.localPosition = pos;
					}
					else RestoreLabel();
				}
			}

			label.text = fullText;
			label.showLastPasswordChar = selected;
		}
	}

	/// <summary>
	/// Restore the pivot point of the label to what it was.
	/// </summary>

	void RestoreLabel()
	{
		if (label != null)
		{
			label.pivot = mPivot;
			Vector3 pos = label.cachedTransform.localPosition;
			pos.x = mPosition;
			label.cachedTransform.localPosition = pos;
		}
	}
}
