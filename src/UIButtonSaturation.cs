/*
 * Sets the collider's enabled state and moves tweenTarget's saturation to enableSaturation or
 * disableSaturation with a 0.15 second tween. OnEnable applies the current state at once instead
 * of tweening.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Saturation")]
public class UIButtonSaturation : MonoBehaviour {
  public GameObject tweenTarget;
  [Range(0.0f, 1.0f)]
  public float disableSaturation = 0.0f;
  [Range(0.0f, 1.0f)]
  public float enableSaturation = 1.0f;

  public new bool isEnabled {
    get {
      Collider col = GetComponent<Collider>();
      return col && col.enabled;
    }
    set {
      Collider col = GetComponent<Collider>();
      if (!col) return;

      if (col.enabled != value) {
        col.enabled = value;
        UpdateSaturation(value, false);
      }
    }
  }

  /// <summary>
  /// Ensure proper initialization.
  /// </summary>
  protected void OnEnable() { UpdateSaturation(isEnabled, true); }

  public void UpdateSaturation(bool shouldBeEnabled, bool immediate) {
    if (tweenTarget) {
      float saturation = shouldBeEnabled ? enableSaturation : disableSaturation;
      TweenSaturation tws = TweenSaturation.Begin(tweenTarget, 0.15f, saturation);

      // The tween is given its end value and then disabled, so the change shows at once with no
      // animation.
      if (immediate) {
        tws.saturation = saturation;
        tws.enabled = false;
      }
    }
  }
}
