/*
 * Keeps the chip objects in the betting pot and shows the current bet as formatted money. Deal
 * saves the sprite names of those chips, so Rebet can rebuild the same chips later;
 * RebetOnReconnect instead builds chips from a money amount. Win moves the chips toward the player
 * chip box and destroys each one when its fade ends. Lose plays "stranding" and clears isSailing,
 * so the next Reset plays "sailing" again. Both return their duration in seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class VideopokerPot : MonoBehaviour {

	public GameObject pot;
	public GameObject potMoney;
	public UILabel potMoneyText;
	public GameObject playerChipbox;
	public UIAtlas chipAtlas;
	
	/// <summary>
	/// Live chip objects; Clear destroys them and empties the list.
	/// </summary>
	private List<GameObject> currentChips = new List<GameObject>();
	/// <summary>
	/// Sprite names only; Clear leaves them, so Rebet can still use them afterwards.
	/// </summary>
	private List<string> lastChips = new List<string>();
	
	/// <summary>
	/// Stops repeated Resets from restarting "sailing" until Lose clears the flag.
	/// </summary>
	private bool isSailing = false;
	
	// reset
	public void Reset () {
		Clear();
		if (!isSailing) {
			isSailing = true;
			this.GetComponent<Animation>().Play("sailing");
		}
	}
	
	// 칩을 추가함
	public void AddChip (GameObject chip) {
		currentChips.Add(chip);
		UpdatePotMoney();
		potMoney.SetActive(true);
	}
	
	// pot money 갱신
	public void UpdatePotMoney () {
		// Returns with the text unchanged while there is no manager, e.g. if OnSettings runs
		// first.
		if (Videopoker.Instance.MG == null) {
			return;
		}
		potMoneyText.text = CommonTools.MoneyFormat(Videopoker.Instance.MG.BettingMoney, CasinoDefine.MONEY_CURRENCY);
	}
	
	// 현재 칩들을 지움. 배팅창 나갈때 호출됨
	public void Clear () {
		potMoney.SetActive(false);
		for (int i=0; i<currentChips.Count; i++) {
			OnClearChip(currentChips[i]);
		}
		currentChips.Clear();
	}
	
	// 칩지우기
	public void OnClearChip (GameObject chip) {
		Destroy(chip);
	}
	
	// 돈 준다
	public float Win () {
		potMoney.SetActive(false);
		for (int i=0; i<currentChips.Count; i++) {
			GameObject currentChip = currentChips[i];
			iTween.MoveTo(currentChip, iTween.Hash("position", playerChipbox.transform.position, "time", 0.7f, "easeType","easeOutQuart"));
			// When the fade ends, OnClearChip runs on this object with the chip as its argument
			// and destroys it. Clearing the list right after is fine because each tween holds its
			// own reference.
			iTween.FadeTo(currentChip, iTween.Hash("alpha", 0, "time", 0.7f, "easeType","easeInQuart", "oncomplete", "OnClearChip", "oncompletetarget", gameObject, "oncompleteparams", currentChip));
		}
		currentChips.Clear();
		// Matches the 0.7 s tween time, so callers can wait for the chips to leave.
		return 0.7f;
	}
	
	// 돈 뺏김
	public float Lose () {
		potMoney.SetActive(false);
		isSailing = false;
		this.GetComponent<Animation>().Play("stranding");
		// The length of the stranding clip, so callers can wait for it to finish.
		return this.GetComponent<Animation>().GetClip("stranding").length;
	}
	
	private void OnSailing () {
        this.GetComponent<Animation>().Play("ship");
	}
	
	// deal
	public void Deal () {
		// Replaces the old snapshot with the chips in the pot right now.
		lastChips.Clear();
		for (int i=0; i<currentChips.Count; i++) {
			GameObject chip = currentChips[i];
			lastChips.Add(chip.GetComponent<UISprite>().spriteName);
		}
	}
	
	// 현재 칩을 다시 출력함. 시작 전용
	public void Rebet () {
		potMoneyText.text = CommonTools.MoneyFormat(Videopoker.Instance.MG.BettingMoney, CasinoDefine.MONEY_CURRENCY);
		potMoney.SetActive(true);
		// New chips are added to currentChips without clearing it first.
		for (int i=0; i<lastChips.Count; i++) {
			string chipName = lastChips[i];
			UISprite chipSprite = NGUITools.AddSprite(pot, chipAtlas, chipName);
			// A random offset scatters the rebuilt chips across the pot area; the scale is fixed.
			chipSprite.transform.localPosition = new Vector3(Random.Range(2f, 30f), Random.Range(-30f, -21f), 0);
			chipSprite.transform.localScale = new Vector3(24f, 25f, 1);

			currentChips.Add(chipSprite.gameObject);
		}
	}

	/// <summary>
	/// Rebets the on reconnect. 머니만으로 액면가에 맞춰서 다시 칩을 세팅한다.
	/// </summary>
	public void RebetOnReconnect(long bettingMoney)
	{
		// 배팅 머니가 없을 때는 아무일도 일어나지 않아야 한다.
		if (Videopoker.Instance.MG.BettingMoney == 0)
		{
			return;
		}

		potMoneyText.text = CommonTools.MoneyFormat(Videopoker.Instance.MG.BettingMoney, CasinoDefine.MONEY_CURRENCY);
		potMoney.SetActive(true);

		// Both lists restart, so lastChips matches the rebuilt chips and a later Rebet can
		// reproduce them.
		this.currentChips.Clear();
		this.lastChips.Clear();

		List<string> chipList = new List<string>();
		chipList = Videopoker.Instance.MG.bettingScript.MoneyToChipName(bettingMoney);
		for (int i = 0; i < chipList.Count; i++)
		{
			string chipName = chipList[i];
			// Empty names and failed sprite creation are skipped, so fewer chips may appear than
			// names returned.
			if (string.IsNullOrEmpty(chipName))
			{
				continue;
			}

			UISprite chipSprite = NGUITools.AddSprite(pot, chipAtlas, chipName);
			if (chipSprite == null)
			{
				continue;
			}
			chipSprite.transform.localPosition = new Vector3(Random.Range(2f, 30f), Random.Range(-30f, -21f), 0);
			chipSprite.transform.localScale = new Vector3(24f, 25f, 1);

			this.currentChips.Add(chipSprite.gameObject);
			this.lastChips.Add(chipName);
		}
	}

    // 현재 칩 리스트
	public List<string> GetCurrentChips () {
		List<string> nameList = new List<string>();
		for (int i=0; i<currentChips.Count; i++) {
			GameObject chip = currentChips[i];
			string spriteName = chip.GetComponent<UISprite>().spriteName;
			nameList.Add(spriteName);
		}
		return nameList;
	}
    
    // 세팅
    private void OnSettings(SettingSystem.SettingTypes type) {
        switch (type) {
        case SettingSystem.SettingTypes.Localization:
            // A language change reformats the pot money text.
            UpdatePotMoney();
            break;
        }
    }
}
