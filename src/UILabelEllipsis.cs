using UnityEngine;
using System;
using System.Text;
using System.Globalization;

[AddComponentMenu("GALVELIO/NGUI Extension/Label Ellipsis")]
[ExecuteInEditMode]
public class UILabelEllipsis : MonoBehaviour
{
	[SerializeField]
	private UILabel label;
	
	/// <summary>
	/// 라벨 설정에서 리사이즈 한것중 가로폭 넓이를 셋팅.
	/// </summary>
	[SerializeField]
	private float constMaxTextWidth = 0; 

	/// <summary>
	/// 가로폭 계산이 안끝난 상태에서 입력이 들어갔을때 바로 계산함.
	/// </summary>
	[SerializeField]
	private bool updateLabelTextNow = false;

	/// <summary>
	/// 한줄에 대한 라벨을 표현하기 위한 설정 값.
	/// </summary>
	[SerializeField]
	private float maxLineCount = 1; 

	/// <summary>
	/// 라벨 설정에서 사용할 생략부호.
	/// </summary>
	[SerializeField]
	private string ellipsis = "...";

	public UILabel Label
	{
		get { return label; }
	}
	public string text
	{
		get
		{	
			if(label != null)
				return label.text;
			
			return string.Empty;
		}
		set
		{
			if(label == null)
				return;
			
			// 폰트가 생성이 안된 상태를 대비해서
			if(label.font == null)
				return;
			
			// A width below the label's x scale leaves the label untouched.
			if(constMaxTextWidth < label.cachedTransform.localScale.x)
				return;

			label.lineWidth = (int)constMaxTextWidth;
			// One extra line lets overflow show up as more lines than maxLineCount; e.g. 2 allows
			// 3.
			label.maxLineCount = maxLineCount > 1 ? (int)maxLineCount + 1 : (int)maxLineCount;
			label.text = value;
			
			// The texts differ when wrapping inserted breaks or the line limit cut text off.
			if(text != label.processedText)
			{
				var lines = label.processedText.Split('\n');
				
				if(lines != null)
				{
					var lineCount = lines.Length;
					
					if(maxLineCount > 1 ? lines.Length > (int)maxLineCount : lines.Length >= maxLineCount)
					{
						// Keeps at most maxLineCount lines; the last is trimmed one text element
						// at a time until it plus the ellipsis fits unwrapped, or is empty.
						lineCount = lines.Length > (int)maxLineCount ? (int)maxLineCount : lines.Length;
                        var lastText = lines[lineCount - 1];
						// Wrapping is off here so the measured width is the whole line.
						label.lineWidth = 0;
						label.maxLineCount = 1;
						
						while(true)
						{
							label.text = lastText + ellipsis;
							
							if(GetLabelTextWidth(label) <= constMaxTextWidth || lastText.Length == 0)
							{
								break;
							}
							
							lastText = SafeSubstring(lastText, lastText.Length - 1);
						}
						lines[lineCount - 1] = lastText + ellipsis;
					}

					StringBuilder sb = new StringBuilder();
					for(var i = 0; i < lineCount; i++)
					{
						sb.Append(lines[i]);
						if(i < lineCount - 1)
							sb.Append('\n');
					}
					label.text = sb.ToString();
				}
			}
			
			// label의 wordWrap 설정에서 lineWidth, maxLineCount 를 0으로 해야 기본적으로 보이니 기본 설정 값으로 처리
			label.lineWidth = 0; 
			label.maxLineCount = 0;
		}
	}
	

	/// <summary>
	/// Removes whole text elements from the end until the UTF-16 length is at most length, so
	/// surrogate pairs are never split; "ab😀" (4 units) at length 3 gives "ab". A length of 0 or
	/// less gives an empty string.
	/// </summary>
	public static string SafeSubstring(string text, int length)
	{
		if(length >= text.Length)
		{
			return text;
		}

		while (true)
		{
			StringInfo strInfo = new StringInfo(text);
			
			if(strInfo.LengthInTextElements == 0)
			{
				break;
			}

			text = strInfo.SubstringByTextElements(0, strInfo.LengthInTextElements - 1);
			
			if(text.Length <= length)
			{
				break;
			}
		}

		return text;
	}

	private float GetLabelTextWidth(UILabel label)
	{	
		float textWidth = 0f;
		if(label != null)
		{	
			// Scaled to parent units to compare with constMaxTextWidth.
			textWidth = label.relativeSize.x * label.cachedTransform.localScale.x;
			
		}
		return textWidth;
	}

#region MonoBehaviour Function

	void Awake()
	{
		if(label == null)
			label = GetComponent<UILabel>();

		// 최대라인 수는 최소 1줄이상 출력하기위해
		if(maxLineCount < 1)
			maxLineCount = 1;
	}

	void Start()
	{
		updateLabelTextNow = true;
		// label WordWrap 처리를 사용하면 안됨.
		if(label != null)
		{
			if(label.lineWidth != 0)
				label.lineWidth = 0;
		}
	}
	
	void Update()
	{
		if(updateLabelTextNow == true)
		{
			// Re-runs the setter once so the truncation is applied.
			text = text;
			updateLabelTextNow = false;
		}
	}

#endregion
}
