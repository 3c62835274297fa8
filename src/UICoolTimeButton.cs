/*
 * Disables the target button on click and re-enables it after coolTime seconds. The coroutine is
 * started by name so that Off can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/CoolTime Button")]
[ExecuteInEditMode]
public class UICoolTimeButton : MonoBehaviour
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
            CommonTools.SetButtonEnable(targetObject, false);
        }

        StartCoroutine("OnCoolTimeOut");
    }

    public void Off()
    {
        // Stops only a pending re-enable, so a button disabled by OnClick stays disabled.
        StopCoroutine("OnCoolTimeOut");
    }

    IEnumerator OnCoolTimeOut()
    {
        // With a coolTime of zero or less there is no wait, so the button is re-enabled as soon as
        // the coroutine starts.
        if (coolTime > 0)
            yield return new WaitForSeconds(coolTime);

        CommonTools.SetButtonEnable(targetObject, true);
    }
}
