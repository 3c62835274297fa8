/*
 * Shows its GameObject only when more than 30 minutes have passed since the ClientInfo cool time,
 * checked against UTC. It subscribes in Awake and unsubscribes in OnDestroy, not in OnEnable and
 * OnDisable. Its handler therefore stays attached while it is hidden and can reactivate the
 * object. Start applies the current value once.
 */
using DataPool;
using DrareVo.Common;
using UnityEngine;

public class CoolTimeAlert : MonoBehaviour
{
    private void Awake()
    {
        ZalbeZa<DataPool.ClientInfo>.Instance.OnCoolTime += OnCoolTime;
    }

    private void OnDestroy()
    {
        // Skips unsubscribing when the ClientInfo singleton is no longer active.
        if (ZalbeZa<DataPool.ClientInfo>.IsActive == false)
            return;
        ZalbeZa<DataPool.ClientInfo>.Instance.OnCoolTime -= OnCoolTime;
    }

    private void Start()
    {
        OnCoolTime(ZalbeZa<DataPool.ClientInfo>.Instance.CoolTime);
    }

    private void OnCoolTime(System.DateTime coolTime)
    {
        if (System.DateTime.UtcNow.Subtract(coolTime).TotalMinutes > 30.0)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }
}
