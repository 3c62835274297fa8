using UnityEngine;

/// <summary>
/// Holds an int value set in the Inspector.
/// </summary>
public class DummyValueInt : MonoBehaviour
{
    #region Inspect Variables

    //인스펙터 창에 보여지는 변수
    [SerializeField]
    public int    value;

    #endregion
}
