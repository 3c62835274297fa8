using UnityEngine;
using JOB;


public class BJM_MissionAlertPopup : MonoBehaviour {
	[SerializeField] GameObject popupObj;
	bool popupObjectVisible;
	
	void Start()
	{
		CommonTools.SetActive(popupObj, false);
	}
	/// <summary>
	/// Repeat calls with an unchanged state are ignored, so the open or close animation is not
	/// restarted.
	/// </summary>
	public void Visiblepopup(bool visible)
	{
		if (popupObj == null)
			return;
		
		if (popupObjectVisible == visible)
			return;
		
		popupObjectVisible = visible;
		if (popupObjectVisible == true)
		{
			CommonTools.SetActive(popupObj, true);
		}
		else
		{
			// The object is hidden 3 s later so the close animation can play first.
			// HidePopupObject sets the flag to false again.
			Invoke("HidePopupObject", 3f); //미션활성화 이전에 Visiblepopup(false) 를 호출할 경우 팝업이 활성화되기 전에 애니메이션이 끝나버린다.
		}
		
		Animation animation = popupObj.GetComponent<Animation>();
		bool ret = animation.Play((visible == true)?"AlertHighTable.Open":"AlertHighTable.Close");
	}
	void HidePopupObject()
	{
		popupObjectVisible = false;
		CommonTools.SetActive(popupObj, false);
	}

	/// <summary>
	/// The popup closes once dealing starts or the game is waiting to clear.
	/// </summary>
	public void UpdateStatus()
	{
		switch (GameModule.GameMain.CurrentGameState)
	    {
		case GameState.GS_DEALCARD_MAIN:
		case GameState.GS_WAIT_GAMECLEAR:
			// 악마의 블랙잭 미션 게임 시작하면 미션 패널 알려줌 해제.
			Visiblepopup(false);
			break;
		default:
			break;
	    }
	}
}
