/*
 * Scrolls an NGUI panel one grid cell at a time with two arrow buttons. Start wires both arrows to
 * ClickArrowBtns through UIButtonMessage and hooks the SpringPanel finish event. Each click first
 * refreshes the grid and child list through InitDraggableItem, which ScrollEnd depends on. It then
 * checks the panel's ends and starts a spring move. movePanel blocks further clicks until
 * OnMoveFinished clears it.
 */
using UnityEngine;
using System;

/// <summary>
/// 버튼으로 스크롤할 수 있도록.
/// </summary>

public class ScrollByButton : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	
	[SerializeField] GameObject targetScrollPanel;
	[SerializeField] GameObject leftArraow;
	[SerializeField] GameObject rightArrow;
	[SerializeField] float moveSpeed = 12f;
	Transform[] dragContensPanelTransform;
	private enum DirectionWay
	{
		Right,
		Left,
	}

	UIGrid uiGrid;
	SpringPanel springPanel;
	Vector3 itemSize = new Vector3 (0f,0f,0f);
	float datumPoint;
	bool movePanel;

	void Start () 
	{
		UIButtonMessage leftUiButtonMessage = leftArraow.AddComponent<UIButtonMessage>();
		leftUiButtonMessage.target = gameObject;
		leftUiButtonMessage.functionName = "ClickArrowBtns";
		
		UIButtonMessage rightUiButtonMessage = rightArrow.AddComponent<UIButtonMessage>();
		rightUiButtonMessage.target = gameObject;
		rightUiButtonMessage.functionName = "ClickArrowBtns";					

		if(springPanel == null)
		{
			springPanel = targetScrollPanel.GetComponent<SpringPanel>();
			if(springPanel == null)
			{
				springPanel = targetScrollPanel.AddComponent<SpringPanel>();
			}
		}
		
		// Without this hook movePanel would never reset, and every click after the first would be
		// ignored.
		springPanel.onFinished = OnMoveFinished;
	}

	private void InitDraggableItem()
	{
		uiGrid = targetScrollPanel.GetComponentInChildren<UIGrid>();
		itemSize = new Vector3 (uiGrid.cellWidth, uiGrid.cellHeight, 0f);
		dragContensPanelTransform = targetScrollPanel.GetComponentsInChildren<Transform>();

	}

	void ClickArrowBtns(UnityEngine.Object callerObject)
	{
		InitDraggableItem();
		MoveItem(callerObject.name);
	}

	void MoveItem(string objectName)
	{
		Vector3 goalPos = targetScrollPanel.transform.localPosition;
		if(!movePanel)
		{
			if(!ScrollEnd(objectName))
			{
				movePanel = true;
				
				// The arrows are told apart by GameObject name, so they need distinct names; with
				// a cell width of 100 at x 0, left moves the panel to 100 and right moves it to
				// -100.
				if(objectName == leftArraow.name)
					goalPos.x += itemSize.x;
				
				if(objectName == rightArrow.name)
					goalPos.x -= itemSize.x;

				// The finish handler is set again on the component returned by Begin, so the flag
				// resets even if Begin adds a new SpringPanel.
				SpringPanel.Begin(targetScrollPanel, goalPos, moveSpeed).onFinished = OnMoveFinished;
			}
		}

	}
	/// <summary>
	/// 이동될 Scroll 패널의 끝을 판단한다.
	/// </summary>
	/// <returns><c>true</c>, 끝, <c>false</c> 끝이 아님.</returns>
	bool ScrollEnd(string objectName)
	{
		// Both extremes start at zero, so the rightmost and leftmost item positions are measured
		// against the origin.
		Vector3 outerRightVector = new Vector3(0f,0f,0f);
		Vector3 outerLeftVector = new Vector3(0f,0f,0f);
		float dragContentsItemWidth = uiGrid.cellWidth;
		UIPanel uiPanel = null;

		for (int i = 0; i < dragContensPanelTransform.Length; i++) 
		{
			Transform tmpCount = dragContensPanelTransform[i];
			// Only drag contents that are not themselves the draggable panel count as items.
			if(tmpCount.GetComponent<UIDragPanelContents>() != null)
			{
				if(tmpCount.GetComponent<UIDraggablePanel>() == null)
				{
					if(outerRightVector.x <= tmpCount.localPosition.x)
					{
						outerRightVector = tmpCount.localPosition;
					}else if(outerLeftVector.x >= tmpCount.localPosition.x)
					{
						outerLeftVector = tmpCount.localPosition;
					}
				}
			}

		}

		uiPanel = targetScrollPanel.GetComponent<UIPanel>();
		datumPoint = uiPanel.transform.localPosition.x;

		// With a cell width of 100, the leftmost item at 0 and the panel at 0, -100 < 0 holds, so
		// a left click is refused.
		if( (outerLeftVector.x - dragContentsItemWidth) < datumPoint)
		{
			if(objectName == leftArraow.name)
				return true;
		}
		// With a cell width of 100 and the rightmost item at 400, panel x 0 gives -100 < -200,
		// which is false, so moving is allowed; at panel x -200, -300 < -200 stops further right
		// moves.
		if( (datumPoint - dragContentsItemWidth) < ( -(outerRightVector.x) + dragContentsItemWidth * 2) 
		   && objectName == rightArrow.name)
			return true;

		return false;
	}

	void OnMoveFinished()
	{
		movePanel = false;
	}
}
