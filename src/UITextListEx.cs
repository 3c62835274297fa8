using UnityEngine;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Text list can be used with a UILabel to create a very efficient chat log, or a simple scroll-able news feed.
/// </summary>

[AddComponentMenu("GALVELIO/NGUI Extension/Text List Extended")]
public class UITextListEx : MonoBehaviour
{
	public enum Style
	{
		/// <summary>
		/// Text scrolls from top to bottom.
		/// </summary>
		Text,

		/// <summary>
		/// Text scrolls from bottom to top. The newest text is at the bottom. Outdated text scrolls up.
		/// </summary>
		Chat,
	}

	/// <summary>
	/// Style determines whether text is laid out in chat or text style.
	/// </summary>
	public Style style;

	/// <summary>
	/// Maximum number of entries in the text list.
	/// </summary>
	public int maxEntries = 50;

	/// <summary>
	/// Label whose text will be filled out by the list.
	/// </summary>
	public UILabel textLabel;

	/// <summary>
	/// Maximum width of the text area. Taken from the collider if not set.
	/// </summary>
	public float maxWidth;

	/// <summary>
	/// Maximum height of the text area. Taken from the collider if not set.
	/// </summary>
	public float maxHeight;

	/// <summary>
	/// Whether to enable mouse scroll support for the list. Should be disabled if you are using OnScroll or OnDrag events for other purposes.
	/// </summary>
	public bool supportScrollWheel = true;

	/// <summary>
	/// Whether to enable dragging to scroll. Should be disabled if you are using OnScroll or ONDrag events for other purposes.
	/// </summary>
	public float dragToScrollDivide = 20f;

	/// <summary>
	/// Scroll value determines what part of the text list appears on screen.
	/// </summary>
	protected float mScroll = 0f;
	protected bool mSelected = false;
	protected List<Paragraph> mParagraphs = new List<Paragraph>();
	protected int mTotalLines = 0;

	protected char[] mSeparator = new char[] { '\n' };

	protected class Paragraph
	{
		public string text;
		public string[] lines;
	}

	/// <summary>
	/// Clear the text list, getting rid of all lines.
	/// </summary>
	public void Clear ()
	{
		mParagraphs.Clear();
		UpdateVisibleText();
	}

	/// <summary>
	/// Add a new paragraph to the list.
	/// </summary>
	public void Add (string text) { Add(text, true); }

	/// <summary>
	/// Add a new paragraph, optionally refreshing the visible text.
	/// </summary>
	protected void Add (string text, bool updateVisible)
	{
		Paragraph p = null;

		// Once full, the oldest paragraph is reused and moved to the end, keeping at most
		// maxEntries.
		if (mParagraphs.Count < maxEntries)
		{
			p = new Paragraph();
		}
		else
		{
			p = mParagraphs[0];
			mParagraphs.RemoveAt(0);
		}

		p.text = text;
		mParagraphs.Add(p);

		if (textLabel != null)
		{
			UIFont font = textLabel.font;

			if (font != null)
			{
				Vector3 scale = textLabel.cachedTransform.localScale;
				string wrapped;

				// Width and height are divided by the label scale because the font wraps in
				// unscaled units.
				bool hadData = font.WrapText(p.text, out wrapped,
					maxWidth / scale.x,
					maxHeight / scale.y,
					textLabel.maxLineCount,
					textLabel.supportEncoding,
					textLabel.symbolStyle);

				// Split the lines by the markers
				p.lines = wrapped.Split(mSeparator);

				// The total is recounted over all paragraphs since removing the oldest one changes
				// it.
				mTotalLines = 0;

				for (int i = 0, imax = mParagraphs.Count; i < imax; ++i)
				{
					mTotalLines += mParagraphs[i].lines.Length;
				}
			}
		}	

		if (updateVisible)
		{
			UpdateVisibleText();
		}
	}

	/// <summary>
	/// Cache some variables.
	/// </summary>
	void Awake ()
	{
		if (textLabel == null)
		{
			textLabel = GetComponentInChildren<UILabel>();
		}

		if (textLabel != null)
		{
			// Wrapping is done here per paragraph, so the label itself must not wrap again.
			textLabel.lineWidth = 0;
		}

		Collider c = GetComponent<Collider>();

		if (c != null)
		{
			if (maxHeight <= 0f)
			{
				// Collider size is divided by lossy scale to convert world size to local units.
				maxHeight = c.bounds.size.y / transform.lossyScale.y;
			}

			if (maxWidth <= 0f)
			{
				maxWidth = c.bounds.size.x / transform.lossyScale.x;
			}
		}
	}

	/// <summary>
	/// Respond to selection events.
	/// </summary>
	void OnSelect (bool selected)
	{
		mSelected = selected;
	}

	/// <summary>
	/// Update the visible text. To optimize this script further, I would have used the clipping planes.
	/// However with clipping planes, mouse scroll wheel no longer works either, even if UIDraggablePanel is used.
	/// It's simpler to just use substrings.
	/// </summary>
	protected void UpdateVisibleText ()
	{
		if (textLabel != null)
		{
			UIFont font = textLabel.font;

			if (font != null)
			{
				int offset = 0;
				// Visible lines are height divided by label scale, taking scale y as the line
				// height; with no height, effectively unlimited.
				int maxEntryLineCount = maxHeight > 0f?Mathf.FloorToInt(maxHeight / textLabel.cachedTransform.localScale.y):100000;
				int maxLines = Mathf.RoundToInt(mScroll);

				// Scroll is clamped so the last page never shows fewer lines than fit.
				if (maxEntryLineCount + maxLines > mTotalLines)
				{
					maxLines = Mathf.Max(0, mTotalLines - maxEntryLineCount);

					// We want to keep the background collider properly sized
					mScroll = maxLines;
				}

				if (style == Style.Chat)
				{
					// Chat counts scroll from the bottom, so lines skipped from the top are total
					// minus visible minus scroll.
					maxLines = Mathf.Max(0, mTotalLines - maxEntryLineCount - maxLines);
				}

				StringBuilder final = new StringBuilder();
				
				for (int i = 0, imax = mParagraphs.Count; i < imax; ++i)
				{
					Paragraph p = mParagraphs[i];

					for (int u = 0, umax = p.lines.Length; u < umax; ++u)
					{
						string txt = p.lines[u];

						if (maxLines > 0)
						{
							--maxLines;
						}
						else
						{
							if (final.Length > 0) final.Append("\n");

							final.Append(txt);
							++offset;

							if (offset >= maxEntryLineCount)
							{
								break;
							}
						}
					}

					if (offset >= maxEntryLineCount)
					{
						break;
					}
				}
				
				textLabel.text = final.ToString();
			}
		}
	}

	/// <summary>
	/// Adjust the scroll position when mouse scroll wheel changes.
	/// </summary>
	void OnScroll(float val)
	{
		if (supportScrollWheel)
		{
			// Each wheel step moves ten lines; the sign is flipped for Text style so the wheel
			// scrolls the same visual way.
			val *= (style == Style.Chat) ? 10f : -10f;

			mScroll = Mathf.Max(0, mScroll + val);
			UpdateVisibleText();
		}
	}

	/// <summary>
	/// If dragging is allowed, support it through adjusting scroll values.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if (dragToScrollDivide > 0f)
		{
			OnScroll(-delta.y / dragToScrollDivide);
		}
	}

	/// <summary>
	/// Go to end line (Chat mode only) which is 0.
	/// </summary>
	public void GotoEndLine()
	{
		mScroll = 0.0f;
		UpdateVisibleText();
	}
}
