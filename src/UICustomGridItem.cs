/*
 * On destroy, removes this item's transform from the grid it was given, if any.
 */
using UnityEngine;

public class UICustomGridItem : MonoBehaviour {
  UICustomGrid customGrid = null;

  public UICustomGrid CustomGrid {
    set { this.customGrid = value; }
  }

  void OnDestroy() {
    if (customGrid != null) {
      customGrid.RemoveItem(this.transform);
    }
  }
}
