/*
 * Toggle button that flips on each click. Each UITweener in toggleIcons plays forward when the
 * toggle is on and backward when it is off, and the target object is shown only while it is on.
 * AdjustWidgets centres the label and icons inside the background sprite. It runs in Awake and
 * from Update whenever the label text differs from the cached text field.
 */
using UnityEngine;

//플레이테이블 토글 버튼
[AddComponentMenu("GALVELIO/NGUI Extension/Toggle Button")]
public class UIButtonToggle : MonoBehaviour {

	public bool toggle;
	public GameObject target;

	/*콤보를 위해 넣음*/
	public UITweener[] toggleIcons;
	
	//button 설정
	public UISprite		background;		// 배경 버튼
	public UILabel		label;			// label
	public float 		left;			// 왼쪽 여백
	public float 		margine;		// 오브젝트 간 거리

	private string text = string.Empty;

	private void Update()
	{
		if((null != label) && (text != label.text))
		{ // 문자열이 변경된 경우
			AdjustWidgets();
		}
	}

	private void AdjustWidgets()
	{
		if((null == label) || (null == toggleIcons))
		{
			return;
		}

		Transform tf 				= label.cachedTransform;
		Vector3 scale 				= background.cachedTransform.localScale;
		Vector3 position 			= label.cachedTransform.localPosition;

		Vector3 labelScale 			= tf.localScale;
		// Only the first icon's width is used for layout; the method reads background and
		// toggleIcons[0], so both must be set.
		Vector3 toggleIconScale 	= toggleIcons[0].transform.localScale;				// 배열 첫번째 아이콘의 크기
		Vector3 labelSize 			= (Vector3)this.label.relativeSize;
	
		// Label Scale 조정
		labelSize.x 				*= labelScale.x;
		labelSize.y 				*= labelScale.y;
		labelSize.z 				= 1.0f;
	
		// Label Position 조정
		float x 					= ((scale.x - (labelSize.x + margine + toggleIconScale.x)) / 2) + left;

		this.label.transform.localPosition = new Vector3(x, position.y, position.z);
		for(int i = 0; i < toggleIcons.Length; i++)
		{
			toggleIcons[i].transform.localPosition = new Vector3(x + labelSize.x + margine, toggleIcons[i].transform.localPosition.y, toggleIcons[i].transform.localPosition.z);
		}
	}

	void Awake()
	{
		AdjustWidgets();
	}

	void Start()
	{
		OnToggle();
	}

	/// <summary>
	/// Setting the value also replays the icons and updates the target, unlike writing the toggle
	/// field directly.
	/// </summary>
	public bool Toggle
	{
		get
		{
			return this.toggle;
		}
		set
		{
			this.toggle = value;
			OnToggle();			
		}
	}

	private void OnToggle()
	{
		if(toggleIcons != null)
		{
			for(int i =0; i< toggleIcons.Length; i++)
			{
				toggleIcons[i].Play(toggle);
			}
		}

		if(null != target)
		{
			NGUITools.SetActive(target, toggle);
		}
	}
	void OnClick()
	{
		toggle = !toggle;
		OnToggle();

	}
}
