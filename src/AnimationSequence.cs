/*
 * Plays a list of steps on the attached Animation component from a coroutine, where each step
 * either plays one of the component's clips or waits. Awake collects the clip states in
 * enumeration order and parses each step's comma-separated text into numbers, and OnEnable then
 * starts the loop. Each chosen clip index or delay is appended to selectedValue. With reuseRandom
 * set, later passes replay those stored choices instead of drawing new ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationSequence : MonoBehaviour
{
	public enum SequenceType {
		Animation	= 0,
		Delay		= 1
	}

	[System.Serializable]
	public class SequenceData {
		[SerializeField] private SequenceType type;
		[SerializeField] private float[] paramList;
		[SerializeField] private string param = string.Empty;

		public SequenceType Type {
			get { return type; }
			set { type = value; }
		}

		public float[] ParamList {
			get { return paramList; }
		}
		public string Param {
			get { return param; }
			set { param = value; }
		}

		/// <summary>
		/// Parses the comma-separated param text into floats and skips empty entries, so "0,2,"
		/// gives {0, 2}. If the text is empty, paramList keeps whatever value it already had.
		/// </summary>
		public void MakeParamList() {
			if (param.Length <= 0)
				return;

			string[] paramArray = param.Split(',');
			List<float> list = new List<float>();
			for (int i=0; i<paramArray.Length; i++) {
				if (paramArray[i].Length <= 0)
					continue;
				list.Add(float.Parse(paramArray[i]));
			}
			paramList = list.ToArray();
		}
	}

	private Animation animationComponent;
	[SerializeField] private bool loop = true;
	[SerializeField] private bool reuseRandom = false;
	[SerializeField, HideInInspector] private SequenceData[] sequenceList;
	private AnimationState[] animationList;
	private SequenceData currentSequence = null;
	private List<float> selectedValue = new List<float>();

	public SequenceData[] SequenceList {
		get { return sequenceList; }
		set { sequenceList = value; }
	}
	public AnimationState[] AnimationList {
		get { return animationList; }
	}
	public SequenceData CurrentSequence {
		get { return currentSequence; }
	}

	void Awake() {

		animationComponent = GetComponent<Animation>();
		if (animationComponent == null)
			return;

		animationList = new AnimationState[animationComponent.GetClipCount()];
		if (animationList.Length == 0)
			return;

		animationComponent.playAutomatically = false;

		int i = 0;
		foreach (AnimationState animState in animationComponent) {
			animationList[i++] = animState;
		}

		// Reached only when an Animation with clips exists; PlaySequence reads ParamList, so the
		// parsing must happen here first.
		for (int i1=0; i1<sequenceList.Length; i1++)
			sequenceList[i1].MakeParamList();
	}

	void OnEnable () {

		if (sequenceList == null || sequenceList.Length == 0 || animationList.Length == 0) {
			return;
		}

		Coroutine playRoutine = StartCoroutine(PlaySequenceList());
	}

	IEnumerator PlaySequenceList() {

		int i = 0;
		while (true) {
			yield return StartCoroutine(PlaySequence(sequenceList[i], i));

			i++;
			if (i >= sequenceList.Length) {

				if (loop) {

					// Wraps back to the first step. Without reuseRandom, the stored choices are
					// cleared so the next pass draws fresh values.
					i = i % sequenceList.Length;
					if (!reuseRandom) {
						selectedValue.Clear();
					}

				} else
					break;
			}
		}
	}

	IEnumerator PlaySequence(SequenceData data, int index) {
		if (animationComponent == null)
			yield break;

		if (data.ParamList.Length == 0)
			yield break;

		currentSequence = data;
		animationComponent.Stop();
		if (data.Type == SequenceType.Animation) {
			int animIndex = 0;
			// A choice already stored at this step's index from an earlier pass is reused;
			// otherwise a new one is drawn and appended.
			if (reuseRandom) {
				if (index < selectedValue.Count)
					animIndex = (int)selectedValue[index];
				else {
					animIndex = GetAnimationIndex(data.ParamList);
					selectedValue.Add(animIndex);
				}
			} else {
				animIndex = GetAnimationIndex(data.ParamList);
				selectedValue.Add(animIndex);
			}
			if (animIndex >= animationList.Length)
				yield break;

			animationComponent.Play( animationList[ animIndex ].name );
			yield return new WaitForSeconds( animationList[ animIndex ].length );
		} else {
			float duration = 0;
			if (reuseRandom && index < selectedValue.Count)
				duration = selectedValue[index];
			else {
				// Two or more values give a random delay between the first two, and a single value
				// is a fixed delay.
				if (data.ParamList.Length > 1)
					duration = Random.Range(data.ParamList[0], data.ParamList[1]);
				else
					duration = data.ParamList[0];

				selectedValue.Add(duration);
			}

			yield return new WaitForSeconds(duration);
		}

		currentSequence = null;
	}

	/// <summary>
	/// Non-negative params are candidate clip indexes, and a negative value -n removes the choice
	/// stored at position n-1 of selectedValue. For example, {1, 2, -1} with 2 stored at position 0
	/// leaves {1}. Returns 0 when no candidate remains.
	/// </summary>
	int GetAnimationIndex(float[] paramList) {
		List<int> priorityList = new List<int>();
		List<int> negativeIndexList = new List<int>();

		for (int i=0; i<paramList.Length; i++) {
			if ((int)paramList[i] >= 0)
				priorityList.Add((int)paramList[i]);
			else
				negativeIndexList.Add((int)paramList[i] * -1 - 1);
		}

		for (int i=0; i<negativeIndexList.Count; i++) {
			if (selectedValue.Count > negativeIndexList[i])
				priorityList.Remove((int)selectedValue[negativeIndexList[i]]);
		}

		if (priorityList.Count > 0)
			return priorityList[Random.Range(0, 10000) % priorityList.Count];

		return 0;
	}
}
