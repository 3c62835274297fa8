/*
 * Blocks repeated clicks by switching off the target's collider on click and back on after
 * coolTime seconds. The target defaults to this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/CoolTime Collider")]
[ExecuteInEditMode]
public class UICoolTimeCollider : MonoBehaviour
{
    [SerializeField] private GameObject targetObject;
    [SerializeField] private float coolTime = 1;

    void Awake()
    {
        if (targetObject == null)
            targetObject = gameObject;
    }

    void OnClick()
    {
        if (targetObject != null
            && targetObject.GetComponent<Collider>() != null)
        {
            UICamera.selectedObject = null;
            targetObject.GetComponent<Collider>().enabled = false;
        }

        // Each click starts its own timer, and none of these timers can be cancelled.
        StartCoroutine(OnCoolTimeOut());
    }

    IEnumerator OnCoolTimeOut()
    {
        if (coolTime > 0)
            yield return new WaitForSeconds(coolTime);

        // The target and its collider are looked up again after the wait, and the collider is only
        // re-enabled if both still exist.
        if (targetObject != null)
            if (targetObject.GetComponent<Collider>() != null)
                targetObject.GetComponent<Collider>().enabled = true;
    }
}
