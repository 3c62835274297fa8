using UnityEngine;

/// <summary>
/// Holds a bool value set in the Inspector.
/// </summary>
public class DummyValueBool : MonoBehaviour
{
    #region Inspect Variables

    //인스펙터 창에 보여지는 변수
    public bool value = false;

    #endregion
}
