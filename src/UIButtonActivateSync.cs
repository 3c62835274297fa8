/*
 * Sets the active state of syncList objects to match the collider's enabled state and inverseList
 * objects to its opposite.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Activate Sync")]
public class UIButtonActivateSync : MonoBehaviour {
  public GameObject[] syncList;
  public GameObject[] inverseList;

  public new bool isEnabled {
    get {
      Collider col = GetComponent<Collider>();
      return col && col.enabled;
    }
    set {
      Collider col = GetComponent<Collider>();
      if (!col) return;

      // The lists are updated only when the state really changes.
      if (col.enabled != value) {
        col.enabled = value;
        ActivateSync(value);
      }
    }
  }

  private void ActivateSync(bool enable) {
    for (int i = 0; i < syncList.Length; i++)
      syncList[i].SetActive(enable);

    for (int i = 0; i < inverseList.Length; i++)
      inverseList[i].SetActive(!enable);
  }
}
