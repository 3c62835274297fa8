using UnityEngine;

public class UICustomDraggablePanel : UIDraggablePanel {
  public enum DragDirection : int {
    Horizontal, Vertical, Both, None
  }

  UICustomGrid customGrid = null;
  DragDirection dragDirection = DragDirection.None;

  Vector3 firstPosition = Vector3.zero;
  Vector3 currentPosition = Vector3.zero;

  public Vector3 CurrentPosition { get { return currentPosition; } }

  protected override void Awake() {
    base.Awake();

    //! NGUI의 Draggable Panel의 크기를 조절하면 Scale 값이 변하므로, 이 값을 이용해서 카메라의 Drag 방향을 설정한다.
    dragDirection = DragDirection.None;
    // Drag direction is taken from which scale axis equals 1. If both axes equal 1 it is Both, and
    // if neither does it is None.
    if (scale.x == 1.0f) {
      dragDirection = DragDirection.Horizontal;
    }
    if (scale.y == 1.0f) {
      dragDirection = (dragDirection == DragDirection.None ? DragDirection.Vertical : DragDirection.Both);
    }

    //! Custom Grid Compornent를 찾아서 Culling 설정을 추가한다.
    if (dragDirection == DragDirection.Horizontal || dragDirection == DragDirection.Vertical) {
      customGrid = base.gameObject.GetComponentInChildren<UICustomGrid>();
      if (customGrid != null) {
        customGrid.SetClip(
            dragDirection == DragDirection.Horizontal ? mPanel.clipRange.z : 0.0f,
            dragDirection == DragDirection.Vertical ? mPanel.clipRange.w : 0.0f
            );
      }
    }
  }

  protected override void Start() {
    base.Start();

    //! 첫 위치 값을 저장해 둔다.
    firstPosition = base.transform.localPosition;
  }

  public override void ResetPosition() {
    base.ResetPosition();

    // Only currentPosition is reset, not firstPosition, and the grid is not culled again here.
    currentPosition = Vector3.zero;
  }

  public override void MoveRelative(Vector3 relative) {
    base.MoveRelative(relative);

    //! Custom Grid의 cull 설정을 갱신한다.
    CalcurateScrollPosition();
  }

  public override void OnStartSpring(SpringPanel springPanel) {
    base.OnStartSpring(springPanel);

    //! 스프링 팬에 이벤트를 추가하고, Custom Grid의 cull 설정을 갱신한다.
    if (springPanel != null) {
      // Culling is updated on every spring step as well, so items stay correct while the panel
      // eases back.
      springPanel.onUpdate = CalcurateScrollPosition;
    }
  }

  public override void SetDragAmount(float x, float y, bool updateScrollbars) {
    base.SetDragAmount(x, y, updateScrollbars);

    //! Custom Grid의 cull 설정을 갱신한다.
    CalcurateScrollPosition();
  }

  public override void UpdateScrollbars(bool recalculateBounds) {
    //! Custom Grid의 cull 설정을 갱신한다.
    CalcurateScrollPosition();

    base.UpdateScrollbars(recalculateBounds);
  }

  void CalcurateScrollPosition() {
    if (customGrid == null || !customGrid.isActiveAndEnabled) {
      return;
    }

    float cullPosition;
    if (dragDirection == DragDirection.Horizontal) {
      // Scrolling left lowers the local x, so the offset is reversed to keep it positive. Vertical
      // scrolling raises y and needs no reversal.
      currentPosition = firstPosition - base.transform.localPosition;
      cullPosition = currentPosition.x;
    }
    else {
      currentPosition = base.transform.localPosition - firstPosition;
      cullPosition = currentPosition.y;
    }

    customGrid.Culling(cullPosition);
  }
}
