/*
 * Sizes a sprite to cover its label's text plus the sprite's border, so a sliced background grows
 * and shrinks with the text, and it runs in the editor too. Awake finds the label and sprite among
 * the children if they are unassigned, builds the border padding from the sprite, and resizes
 * once. Update resizes again only when the label's text differs from the cached text field or
 * updateNow is set. The cached text is refreshed only after a resize that had both label and
 * sprite.
 */
using UnityEngine;

/// <summary>
/// Sprite를 특정 모양에 Text Fit하도록 조정한다
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("GALVELIO/NGUI Extension/Sprite Fitted Label")]
public class UISpriteFittedLabel : MonoBehaviour	
{
	[System.Serializable]
	class AdjustSize
	{
		public float width;
		public float height;
	};

	[SerializeField]
	private bool updateNow;
	[SerializeField]
	private UILabel label;
	[SerializeField]
	private UISprite sprite;
	string text = string.Empty;

	[SerializeField]
	AdjustSize adjustSize;
	[SerializeField]
	bool keepSpriteMinSize;
	[SerializeField]
	Vector3 spriteMinSize = Vector3.zero;

	void Awake()
	{
		if(label == null)
		{
			label = GetComponentInChildren<UILabel>();
		}

		if(sprite == null)
		{
			sprite = GetComponentInChildren<UISprite>();
		}

		// Setup Size Adjust
		if(adjustSize == null)
		{
			if(sprite != null)
			{
				adjustSize = new AdjustSize();
				// Opposite border edges are summed per axis, so borders of 8, 6, 8, 6 give padding
				// of 16 by 12.
				adjustSize.width = sprite.border.x + sprite.border.z;
				adjustSize.height = sprite.border.y + sprite.border.w;
			}
		}

		ResizeSpriteFittedLabel();
	}

	// Use this for initialization
	void Start ()
	{
		// Makes the first Update resize again even if the text has not changed since Awake.
		updateNow = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(label != null && sprite != null)
		{
			// UILabel의 텍스트가 바뀌는것 감시
			if(text != label.text) updateNow = true;

			if(updateNow)
			{
				ResizeSpriteFittedLabel();
				updateNow = false;
			}
		}
	}

	void ResizeSpriteFittedLabel()
	{
		if(label != null)
		{
			if(sprite != null == true)
			{
				Transform spriteT = sprite.cachedTransform;
				Transform labelT = label.cachedTransform;
				Vector3 labelScale = labelT.localScale;
				int lineWidth = label.lineWidth;
				Vector3 labelBoundSize = label.relativeSize;
				// For text of at most one line, lineWidth is cleared and the label is marked
				// changed so relativeSize gives the unwrapped text width, and then the original
				// lineWidth is put back.
				if(lineWidth > 0 && labelBoundSize.y <= 1f)
				{
					// 라인 폭이 있더라도 한줄인 경우 자동 조정
					label.lineWidth = 0;
					label.MarkAsChanged();
					labelBoundSize = label.relativeSize;

					label.lineWidth = lineWidth;
				}

				// relativeSize is in label-local units, so a size of 5 by 1 at scale 20 gives 100
				// by 20.
				labelBoundSize.x *= labelScale.x;
				labelBoundSize.y *= labelScale.y;

				// NGUI sliced sprite는 외부가 border로 이루어져 있어 Text Bound 크기에 border 크기를 추가해준다
				if(adjustSize != null)
				{
					labelBoundSize.x += adjustSize.width;
					labelBoundSize.y += adjustSize.height;
				}

				labelBoundSize.z = 1;

				if(keepSpriteMinSize)
				{
					// Each axis is clamped on its own, so a computed width of 40 with a minimum of
					// 64 becomes 64 while the height keeps its value.
					if(labelBoundSize.x < spriteMinSize.x) labelBoundSize.x = spriteMinSize.x;
					if(labelBoundSize.y < spriteMinSize.y) labelBoundSize.y = spriteMinSize.y;
					if(labelBoundSize.z < spriteMinSize.z) labelBoundSize.z = spriteMinSize.z;
				}

				spriteT.localScale = labelBoundSize;				
				text = label.text;
			}
		}
	}
}
