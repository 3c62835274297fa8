/*
 * Plays the bonus character's start clip when enabled and then switches to a looping idle. Good
 * and Bad results are queued after the current clip, while PlayBad interrupts at once and returns
 * to the loop afterwards.
 */
using UnityEngine;

public class SlotMachineBonusGameCharacter : MonoBehaviour {

	public void OnEnable () {
		GetComponent<Animation>().Play("BONUSGAME.Char.Start");
		// The loop begins when the start clip's length has elapsed, so it follows the start clip
		// directly.
		Invoke("StartLoopAni", GetComponent<Animation>().GetClip("BONUSGAME.Char.Start").length);
	}
	
	private void StartLoopAni() {
		GetComponent<Animation>().wrapMode = WrapMode.Loop;
		GetComponent<Animation>().Play("BONUSGAME.Char.Loop");
	}
	
	public void ResultGood() {
		GetComponent<Animation>().wrapMode = WrapMode.Once;
		// PlayQueued starts the clip only after the clips already playing end, rather than cutting
		// them off.
		GetComponent<Animation>().PlayQueued("BONUSGAME.Char.Good");
	}
	
	public void ResultBad() {
		GetComponent<Animation>().wrapMode = WrapMode.Once;
		GetComponent<Animation>().PlayQueued("BONUSGAME.Char.Bad");
	}
	
	public void PlayBad() {
		GetComponent<Animation>().wrapMode = WrapMode.Once;
		GetComponent<Animation>().Play("BONUSGAME.Char.Bad");
		// The extra half second holds the last pose before the loop resumes.
		Invoke("StartLoopAni", GetComponent<Animation>().GetClip("BONUSGAME.Char.Bad").length + 0.5f);
	}
}
