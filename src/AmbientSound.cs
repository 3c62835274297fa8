/*
 * While the object is enabled, plays a clip in a loop. It waits a random initial delay, plays the
 * clip, then waits the clip's length plus a random gap.
 */
using System.Collections;
using UnityEngine;

public class AmbientSound : MonoBehaviour
{
	[SerializeField]
	private AudioClip ambientSound;
	[SerializeField]
	private float delayMin;
	[SerializeField]
	private float delayMax;
	[SerializeField]
	private float intervalMin;
	[SerializeField]
	private float intervalMax;

	private Coroutine ambientCoroutine;

	private void OnEnable()
	{
		// This check keeps a repeated OnEnable from starting a second parallel loop.
		if (ambientCoroutine == null)
			ambientCoroutine = StartCoroutine(UpdateAmbient());
	}

	// 오브젝트 비활성화 시 코루틴을 중단한다.
	private void OnDisable()
	{
		if (ambientCoroutine != null)
		{
			StopCoroutine(ambientCoroutine);
			ambientCoroutine = null;
		}
	}

	private IEnumerator UpdateAmbient()
	{
		yield return new WaitForSeconds(Random.Range(this.delayMin, this.delayMax));
		do
		{
			var audio = SoundSystem.Instance.PlaySound(ambientSound, 0f, false, false, 1f);
			// Adding the clip length makes the random interval silence after the clip ends.
			yield return new WaitForSeconds(ambientSound.length + Random.Range(this.intervalMin, this.intervalMax));
		}while (true);
	}
}
