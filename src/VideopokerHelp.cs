/*
 * Shows a speech bubble with an animated bird, then hides it after a delay. Each public message
 * method shows the bubble, stores a localization key, sets the label from that key through
 * OnSettings, and restarts the Hide coroutine, so only the newest call's delay counts. Hiding
 * stops the bird animation and puts the bird back at the local position captured in Start.
 */
using UnityEngine;
using System.Collections;
using Arrow.Casino.Proto;

public class VideopokerHelp : MonoBehaviour {

	public Animation bird;
	public GameObject messageObject;
	public UILabel message;
	
	/// <summary>
	/// Set by Delay just before Hide restarts; Hide reads it when its wait begins.
	/// </summary>
	private float hideDelay;
	
	private Vector3 birdPosition;
	/// <summary>
	/// Key that OnSettings turns into label text; each message method overwrites it before
	/// localizing.
	/// </summary>
	private string currentMsgKey = "Videopoker.ChoiceCard";
	
	// Use this for initialization
	void Start () {
		// Hiding restores this position to undo any movement from the bird animation; before Start
		// runs it is Vector3.zero.
		birdPosition = bird.transform.localPosition;
	}
	
	// reset
	public void Reset () {
		ShowMessage(false);
	}
	
	// 메세지 출력
	public void ShowMessage (bool show) {
		if (show) {
			messageObject.SetActive(true);
			bird.Play();

		} else {
			bird.Stop();
			bird.transform.localPosition = birdPosition;
			messageObject.SetActive(false);
		}
	}
	
	// 딜레이
	IEnumerator Hide () {
		yield return new WaitForSeconds(hideDelay);
		ShowMessage(false);
	}
	
	// hide delay
	private void Delay (float delay) {
		hideDelay = delay;
		// The string overload lets a pending Hide be stopped. Example: a 2 s message, then another
		// at 1 s with a 5 s delay; without this stop the first Hide would close the second message
		// at 2 s.
		StopCoroutine("Hide");
		StartCoroutine("Hide");
	}
	
	// custom message
	public void Log(string msg, float delay) {
		ShowMessage(true);
		// The key must be stored before OnSettings, which reads it.
		currentMsgKey = msg;
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}
	
	// 카드를 고르라는 메세지
	public void ChoiceCard(float delay = VideopokerDefine.HELP_DELAY) {
		ShowMessage(true);
        currentMsgKey = "Videopoker.ChoiceCard";
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}
	
	// 돈 부족
	public void NotEnoughMoney(float delay = VideopokerDefine.HELP_DELAY) {
		ShowMessage(true);
        currentMsgKey = "Videopoker.NotEnoughMoney";
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}
	
	// 돈 부족 충전해라
	public void NotEnoughMoneyDoRefill(float delay = VideopokerDefine.HELP_DELAY) {
		ShowMessage(true);
        currentMsgKey = "Videopoker.NotEnoughMoney.DoRefill";
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}

	// 최대 배팅
	public void MaxMoney (float delay = VideopokerDefine.HELP_DELAY) {
		ShowMessage(true);
        currentMsgKey = "Videopoker.MaxMoney";
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}
	
	// 최소 배팅
	public void MinMoney (float delay) {
		ShowMessage(true);
        currentMsgKey = "Videopoker.MinMoney";
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}
	
	// 더블게임 시작 
	public void StartDoubleGame (float delay = VideopokerDefine.HELP_DELAY) {
		ShowMessage(true);
        currentMsgKey = "Videopoker.StartDoubleGame";
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}
	
	// 비디오포커 다운 에러
	public void DownloadError (float delay = VideopokerDefine.HELP_DELAY) {
		ShowMessage(true);
        currentMsgKey = "Videopoker.DownloadError";
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}

	// 비디오포커 다운 취소
	public void DownloadCancel (float delay = VideopokerDefine.HELP_DELAY) {
		ShowMessage(true);
        currentMsgKey = "Videopoker.DownloadCancel";
        OnSettings(SettingSystem.SettingTypes.Localization);
		Delay(delay);
	}
    
    // 언어 갱신
    private void OnSettings(SettingSystem.SettingTypes type) {
        switch (type) {
        case SettingSystem.SettingTypes.Localization:
            // Only the Localization setting updates the label; any other type leaves it unchanged.
            message.text = SettingSystem.Instance.Localize(currentMsgKey);
            break;
        }
    }
}
