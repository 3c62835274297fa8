/*
 * Marks a chip GameObject with the denomination it represents, which PokerChipsStack reads when
 * naming and accepting chips.
 */
using System;
using UnityEngine;



[Serializable]
public class PokerChip : MonoBehaviour
{
    [SerializeField]
    public PokerChipsCommon.CHIPMONEY chipMoney;


	
}
