using UnityEngine;

/// <summary>
/// Holds an Animation reference set in the Inspector.
/// </summary>
public class DummyValueAnimation : MonoBehaviour
{
    #region Inspect Variables

    //인스펙터 창에 보여지는 변수
    [SerializeField]
    public Animation    ani;

    #endregion
}
