using System;
using UnityEngine;

/// <summary>
/// The tutorial of a game scene. Each step is shown once per user and game; onHide tells which step
/// was closed.
/// </summary>
public class GameTutorial : MonoBehaviour
{
	[Serializable]
	public class Step
	{
		public int id;
		public GameObject root;
	}

	private static GameTutorial instance = null;

	[SerializeField]
	private Step[] steps;

	private Step current = null;

	public System.Action<int> onHide;

	public zalderen.GALVELIOGameSSN GameSSN { get; set; }

	public static GameTutorial Instance
	{
		get { return instance; }
	}

	public static bool IsActive
	{
		get { return instance != null; }
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public bool IsPlaying()
	{
		return current != null;
	}

	/// <summary>
	/// Shows a step unless it was seen before (force shows it again); remember stores it as seen.
	/// Returns whether the step is shown.
	/// </summary>
	public bool Show(int step, bool force = false, bool remember = true)
	{
		if (current != null || steps == null)
			return false;

		Step found = Array.Find(steps, s => s != null && s.id == step);
		if (found == null)
			return false;

		string key = CommonTools.GetStringConcatUSN("Tutorial." + (int)GameSSN + "." + step);
		if (!force && PlayerPrefs.GetInt(key, 0) == 1)
			return false;
		if (remember)
			PlayerPrefs.SetInt(key, 1);

		current = found;
		CommonTools.SetActive(found.root, true);
		return true;
	}

	public void OnClickClose()
	{
		if (current == null)
			return;

		Step closed = current;
		current = null;
		CommonTools.SetActive(closed.root, false);

		if (onHide != null)
			onHide(closed.id);
	}
}
