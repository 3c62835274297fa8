using UnityEngine;

/// <summary>
/// Base of the in-game widgets (players, their UI, hands, popups, buttons). A change of data calls
/// Invalidate; the view is redrawn once, in the next Update, through OnUpdateUI.
/// </summary>
public class GameWnd : MonoBehaviour
{
	private bool isInvalidate = false;

	/// <summary>
	/// Marks the view for a redraw in the next Update.
	/// </summary>
	public void Invalidate()
	{
		isInvalidate = true;
	}

	protected virtual void Update()
	{
		if (isInvalidate)
		{
			isInvalidate = false;
			OnUpdateUI();
		}
	}

	/// <summary>
	/// 화면 갱신. 자식 클래스에서 오버라이딩 해서 사용.
	/// </summary>
	protected virtual void OnUpdateUI()
	{
	}

	public virtual void SetActive(bool value)
	{
		CommonTools.SetActive(gameObject, value);
	}
}
