/*
 * Holds a bonus kind set in the Inspector and returns it unchanged.
 */
using UnityEngine;
using App.Models;

public class BaccaratBettingZone : MonoBehaviour
{
    [SerializeField]
    private BonusKind zone;

    public BonusKind GetBettingZone()
    {
        return zone;
    }
}
