/*
 * Provides public Show and Hide methods and matching coroutines that each yield one frame and then
 * end.
 */
using System.Collections;
using UnityEngine;

public class BaccaratTableStuffRoot : MonoBehaviour
{
  public void Show() { }
  IEnumerator _Show() { yield return null; }

  public void Hide() { }
  IEnumerator _Hide() { yield return null; }
}
