/*
 * A component whose only member is an empty OnEnable.
 */
using UnityEngine;

public class SelectLogin : MonoBehaviour
{
	void OnEnable()
	{
	}
}
