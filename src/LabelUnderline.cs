/*
 * Stretches an underline object to the label's width when the component starts, and shows the
 * underline only while the pointer hovers.
 */
using UnityEngine;

public class LabelUnderline : MonoBehaviour {

	[SerializeField]
	private GameObject underLine;

	void Start()
	{
		UILabel label = gameObject.GetComponent<UILabel>();

		// relativeSize is in font units, so multiplying by the font size gives the width in local
		// units.
		float width = label.relativeSize.x * label.font.size;
		underLine.transform.localScale = new Vector3(width, underLine.transform.localScale.y, underLine.transform.localScale.z);
	}

	void OnHover(bool isOver)
	{ //마우스 위치시
		underLine.SetActive(isOver);
	}
}
