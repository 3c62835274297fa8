/*
 * Unity component whose two animation methods do nothing.
 */
using UnityEngine;

public class CardAnimation : MonoBehaviour
{
	private void StartAnimation()
	{
	}

	private void StopAnimation()
	{
	}
}
