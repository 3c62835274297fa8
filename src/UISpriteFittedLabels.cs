using UnityEngine;

/// <summary>
/// Sprite를 특정 모양에 Text Fit하도록 조정한다
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("GALVELIO/NGUI Extension/Sprite Fitted Labels")]
public class UISpriteFittedLabels : MonoBehaviour	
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
	private UILabel[] label;
	[SerializeField]
	private UISprite sprite;

	[SerializeField]
	AdjustSize adjustSize;

	void Awake()
	{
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
				// Sliced sprite borders are added to each label's size so text stays inside the
				// frame.
				adjustSize.width = sprite.border.x + sprite.border.z;
				adjustSize.height = sprite.border.y + sprite.border.w;
			}
		}

		ResizeSpriteFittedLabel();
	}

	// Use this for initialization
	void Start ()
	{
		updateNow = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Throws if the label array is unassigned; an empty array skips resizing.
		if(label.Length > 0)
		{
			if(sprite != null && updateNow == true)
			{
				// Cleared before resizing, so a resize is requested again only through UpdateNow.
				updateNow = false;
				ResizeSpriteFittedLabel();
			}
		}
	}

	public void UpdateNow(bool value)
	{
		updateNow = value;
	}

	void ResizeSpriteFittedLabel()
	{
		if(label.Length > 0)
		{
			if(sprite != null == true)
			{
				// Starting at 1 keeps the sprite scale at least 1 when every label is null or
				// tiny.
				Vector3 biggestLabelBound = new Vector3(1f, 1f, 1f);
				UnityEngine.Transform spriteT = sprite.cachedTransform;

				// 모든 Label들 중 가장 큰 것에 맞춰 Scale 녀석 재료
				for(int i = 0; i < label.Length; i++)
				{
					UILabel l = label[i];
					// Null entries are skipped, so gaps in the array are allowed.
					if(l == null) continue;
					
					UnityEngine.Transform labelT = l.cachedTransform;
					Vector3 labelScale = labelT.localScale;
					Vector3 labelBoundSize = l.relativeSize;

					labelBoundSize.x *= labelScale.x;
					labelBoundSize.y *= labelScale.y;

					// NGUI sliced sprite는 외부가 border로 이루어져 있어 Text Bound 크기에 border 크기를 추가해준다
					if(adjustSize != null)
					{
						labelBoundSize.x += adjustSize.width;
						labelBoundSize.y += adjustSize.height;
					}

					labelBoundSize.z = 1;
					biggestLabelBound.x = Mathf.Max(biggestLabelBound.x, labelBoundSize.x);
					biggestLabelBound.y = Mathf.Max(biggestLabelBound.y, labelBoundSize.y);
				}

				// The sprite covers the widest and tallest label, which may be different labels.
				spriteT.localScale = biggestLabelBound;
			}
		}
	}
}
