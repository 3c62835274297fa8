/*
 * Mirrors this object's active state onto two serialized lists. When it is enabled, each non-null
 * syncList entry is activated and each syncInverseList entry is deactivated. When it is disabled,
 * the reverse happens. Two flags let either direction be skipped on its own.
 */
using UnityEngine;

public class ActivateSync : MonoBehaviour
{
    [SerializeField]
    private GameObject[] syncList;//함께 activate될 오브젝트들
    [SerializeField]
    private GameObject[] syncInverseList;//함께 inverse activate될 오브젝트들
    [SerializeField]
    private bool onEnable = true;
    [SerializeField]
    private bool onDisable = true;

    private void OnEnable()
    {
        if (onEnable == false) return;

        // Null arrays and null slots are skipped, so empty or partly filled lists are fine.
        if (syncList != null)
        {
            for (int i = 0; i < syncList.Length; ++i)
            {
                if(syncList[i] != null)
                    syncList[i].SetActive(true);
            }
        }

        if (syncInverseList != null)
        {
            for (int i = 0; i < syncInverseList.Length; ++i)
            {
                if (syncInverseList[i] != null)
                    syncInverseList[i].SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        if (onDisable == false) return;

        if (syncList != null)
        {
            for (int i = 0; i < syncList.Length; ++i)
            {
                if(syncList[i] != null)
                    syncList[i].SetActive(false);
            }
        }

        // The inverse list is turned back on here, so toggling this object swaps which group is
        // shown.
        if (syncInverseList != null)
        {
            for (int i = 0; i < syncInverseList.Length; ++i)
            {
                if (syncInverseList[i] != null)
                    syncInverseList[i].SetActive(true);
            }
        }
    }
}
