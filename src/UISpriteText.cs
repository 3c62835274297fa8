/*
 * Shows a string as a row of sprites, one per character, with each sprite named from a prefix plus
 * its character. It then shrinks and shifts their shared parent container so the text fits a
 * canvas box and lines up by the chosen alignment. Awake records the container's original scale
 * and the bounds of all sprites shown together, and ResetScale restores those values later. Text
 * set before Awake is only stored and is applied once initialization is done. When updateAlways is
 * set, Update reapplies the current text each frame.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Sprite Text")]
public class UISpriteText : MonoBehaviour
{
	[SerializeField]
	private string characterPrefix = string.Empty;
	[SerializeField]
	private UISprite[] characterSprites;
	[SerializeField]
	private UIFont.Alignment align = UIFont.Alignment.Center;
	[SerializeField]
	private BoxCollider characterSetBoundary;
	[SerializeField]
	private BoxCollider canvasBoundary;

	[SerializeField]
	bool updateAlways = false;

	Vector3 containerScale;
	Bounds maxTextBoundary;
	Vector3 maxTextBoundarySize;
	string text = string.Empty;

	bool initialized = false;

	protected UISprite[] CharacterSprites
	{
		get
		{
			return this.characterSprites;
		}

		set
		{
			characterSprites = value;
		}
	}

	protected virtual Transform Container()
	{
		if(this.characterSprites == null || this.characterSprites.Length <= 0)
		{
			return null;
		}

		// The container is the parent of the first sprite, and UpdateText scales and moves that
		// transform.
		return this.characterSprites[0].transform.parent;
	}

	/// <summary>
	/// Sprite가 차지하고 있는 영역을 반환합니다.
	/// </summary>
	protected virtual Bounds CalculateTextBoundary()
	{
		// Bounds are measured in the container's parent space, so they include the container's
		// current scale.
		return NGUIMath.CalculateRelativeWidgetBounds(Container().parent, Container());
	}

	// Use this for initialization
	protected virtual void Awake ()
	{
		// All sprites are enabled before the measurement, so maxTextBoundarySize is the full width
		// that the alignment offsets use as a reference.
		for(int i = 0; i < this.characterSprites.Length; i++)
		{
			this.characterSprites[i].enabled = true;
		}

		containerScale = Container().localScale;
		maxTextBoundarySize = this.CalculateTextBoundary().size;
		initialized = true;
		// Reset clears the text field, so any pending text is saved first.
		string pendingText = this.text;
		this.Reset();

		if(!string.IsNullOrEmpty(pendingText))
		{
			UpdateText(pendingText, false);
		}
	}

	protected virtual void Update()
	{
		if(updateAlways == true)
		{
			Text = Text;
		}
	}

	/// <summary>
	/// 컴포넌트가 비활성화 되면 Sprite들을 리셋합니다.
	/// </summary>
	protected virtual void OnDisable()
	{
		this.Reset();
	}

	/// <summary>
	/// SpriteFont를 초기상태로 reset합니다.
	/// </summary>
	public virtual void Reset()
	{
		this.text = string.Empty;
		this.ResetSprites();
		this.ResetScale();
	}

	public void ResetSprites()
	{
		// Before Awake sets initialized, OnDisable and Reset change no sprites or scale.
		if(false == this.initialized) return;

		if(this.characterSprites != null)
		{
			for(int i = 0; i < this.characterSprites.Length; i++)
			{
				if(characterSprites[i].enabled)
				{
					this.characterSprites[i].enabled = false;
				}
			}
		}
	}

	public void ResetScale()
	{
		if(false == this.initialized) return;

		if(this.Container() != null)
		{
			this.Container().localScale = this.containerScale;
		}
		// Only the size of maxTextBoundary is used, and restoring it undoes earlier shrinking.
		this.maxTextBoundary.size = this.maxTextBoundarySize;
	}

	/// <summary>
	/// 표시할 문자열입니다.
	/// </summary>
	public string Text
	{
		get
		{
			return this.text;
		}

		set
		{
			this.UpdateText(value, false);
		}
	}
		
	public void UpdateText(string text, bool resetScale)
	{
		this.text = text;
		if(false == initialized) return;

		if(resetScale == true)
		{
			this.ResetScale();
		}

		// Update Texts
		int characterSpritesLength = this.characterSprites.Length;
		int j = 0;
		// The string is read from the end while sprites are filled from index 0, so "123" puts '3'
		// on sprite 0 and '1' on sprite 2. Characters beyond the sprite count are skipped.
		for(int i = (text.Length - 1); i >= 0; i--, j++)
		{
			// Display corresponding character
			if(j < characterSpritesLength)
			{
				UISprite sprite = this.characterSprites[j];
				sprite.enabled = true;
				// With a prefix of "num_", the character '7' selects the sprite named "num_7".
				sprite.spriteName = this.characterPrefix + text[i];				
				sprite.MakePixelPerfect();
			}
		}

		// Disable unused sprites
		for(; j < characterSpritesLength; j++)
		{
			// Sprites left over from longer earlier text are hidden.
			this.characterSprites[j].enabled = false;
		}

		// Update Text Boundary
		Bounds textBoundary = CalculateTextBoundary();

		// Resize and RePosition Text
		float scaleRatio;

		if (this.canvasBoundary == null)
			scaleRatio = 1.0f;
		else
			scaleRatio = this.canvasBoundary.size.x / textBoundary.size.x;

		// The ratio only shrinks the text: a canvas 100 wide and text 125 wide give 0.8. Because
		// the scale is multiplied in, the shrink builds on earlier ones unless resetScale is true.
		if(scaleRatio < 1.0f)
		{
			this.Container().localScale *= scaleRatio;
			this.maxTextBoundary.size *= scaleRatio;

			// The bounds are measured again so the offset uses the shrunk width.
			textBoundary = CalculateTextBoundary();
		}

		float offsetX = textBoundary.size.x - (characterSetBoundary.size.x + maxTextBoundary.size.x) / 2;

		switch(this.align)
		{
		case UIFont.Alignment.Left:
			offsetX = textBoundary.size.x - (characterSetBoundary.size.x + maxTextBoundary.size.x) / 2;
			break;
		case UIFont.Alignment.Center:
			// With a maximum width of 200 and text 120 wide, the offset is -40.
			offsetX = (maxTextBoundary.size.x - textBoundary.size.x) / -2;
			break;
		case UIFont.Alignment.Right:
			offsetX = (characterSetBoundary.size.x - maxTextBoundary.size.x) / 2;
			break;
		}

		// Only x changes, and y and z keep their current values.
		this.Container().localPosition = new Vector3(offsetX, this.Container().localPosition.y, this.Container().localPosition.z);
	}
}
