/*
 * Shows a one-time popup offering to move the local player to the next-higher channel, and moves
 * them when they accept. Each change of acting player, delivered through
 * GameDefine.onChangePlayerMe, refreshes the money limits and calls UpdateStatus. UpdateStatus can
 * show the popup in the start or wait-for-clear states and hides it when main dealing begins.
 * VisiblePopup plays the open or close animation, and a close deactivates the object after a
 * three-second Invoke.
 */
using UnityEngine;

/// <summary>
/// 상위 채널로 이동하는 팝업창을 컨트롤 하는 스크립트
/// </summary>
public class BJM_ChangeChannelPopup : MonoBehaviour
{
    [SerializeField]
    private GameObject popupObj;
    /// <summary>
    /// Cleared once the popup has been shown, which blocks any later showing for the rest of this
    /// component's life.
    /// </summary>
    private bool onceShowPopup = true;
    private bool popupObjectVisible;
    private bool enableByMoney;

    private long minMoney;
    private long entryLimitMoney = 2000000000000L;

    public bool IsVisible
    {
        get { return popupObjectVisible; }
    }

    // Use this for initialization
    void Start()
    {
        entryLimitMoney = 2000000000000L;
        onceShowPopup = true;

        // 플레이어가 바뀔때 콜백.
        GameDefine.onChangePlayerMe += OnChangePlayerMe;

        CommonTools.SetActive(popupObj, false);
    }

    void OnDestroy()
    {
        GameDefine.onChangePlayerMe -= OnChangePlayerMe;
    }

	public void UpdateStatus()
	{
        if (popupObj == null)
            return;

        //황제안방(최고 채널) 이면 return,
        int iHighChannel = 0;
        // Finds the largest noi among the categories; a player already in that category never sees
        // the popup.
        for (int i = 0; i < GameDefine.Categories.Count; i++)
        {
            if (iHighChannel < GameDefine.Categories[i].noi)
            {
                iHighChannel = GameDefine.Categories[i].noi;
            }
        }
        if (iHighChannel == (int)DrareVo.Common.ZalbeZa<GameDataMan>.Instance.GetRoomCategory())
            return;

        //현재 게임 스테이트에서는 숨김.
        int gameStateFlag = 0;
        switch (GameModule.GameMain.CurrentGameState)
        {
            case GameState.GS_START:
                gameStateFlag = 1;
                break;
            case GameState.GS_WAIT_GAMECLEAR:
                gameStateFlag = 1;
                break;
            case GameState.GS_DEALCARD_MAIN:
                gameStateFlag = 2;
                break;
            default:
                break;
        }

		// 딱 처음에만 보여준다.
        if (gameStateFlag == 1 && onceShowPopup && enableByMoney )
		{
			// enableByMoney reflects money at the last player change, while this test reads
			// MyTotalMoney at the time of the call.
			if (entryLimitMoney < GameDefine.MyTotalMoney) {
				VisiblePopup(true);
				onceShowPopup = false;	// 한번 보였으면 숨김.
			}
		}
		else if(gameStateFlag == 2)
		{
			VisiblePopup(false);    //딜 카드 시점에서 꺼짐.
		}
	}

    void OnChangePlayerMe(bool isPlayerMe)
    {
        // 플레이어 이외에는 숨김.
        if (isPlayerMe == false || onceShowPopup == false)
        {
            VisiblePopup(false);
            return;
        }

        // 최소 베팅금.
        minMoney = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_MinBetMoney();

        // 서버에서 주는 값 사용.
        entryLimitMoney = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_EntryLimitMoney();

        // 베팅금 가능 여부.
        if (minMoney <= GameDefine.MyTotalMoney && GameDefine.MyTotalMoney <= entryLimitMoney)
        {
            // The range is inclusive at both ends, e.g. with min 100, limit 1000 and money 1000
            // the flag is set to true.
            enableByMoney = true;
        }
        else
        {
            enableByMoney = false;
        }

        // 상태 갱신.
        UpdateStatus();
    }

	// 상위채널로 이동.
	public void OnClickChangeChannel()
	{
		// 현재 카테고리 / 다음 카테고리
        uint currCategory = (uint)(DrareVo.Common.ZalbeZa<GameDataMan>.Instance.GetRoomCategory());
		// A move happens only if some category has noi equal to the current category plus one;
		// otherwise the loop ends with no action.
		uint nextCategory = currCategory + 1;

        // For 문을 돌면서 다음 카테고리 채널로 이동
        for (int i = 0; i < GameDefine.Categories.Count; ++i)
		{
            if (GameDefine.Categories[i] == null)
				continue;

            if (GameDefine.Categories[i].noi == (int)nextCategory)
            {
                GameMain gameMain = GameModule.GameMain;
                if (gameMain != null)
                {
                    // 팝업창 숨기기.
                    VisiblePopup(false);

					// 채널 이동.
                    var rmID = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.GetRoomID();
                    // The room ID's Height is set to the target category before the exit request
                    // goes out with RESERVE_JOIN_OTHERROOM.
                    rmID.Height = nextCategory;

                    gameMain.OnClickExitGame(MSG_DEF.RESERVE_JOIN_OTHERROOM, rmID);

					// 유져 트랙킹 로그.
					DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("블랙잭 상위 채널 이동 알림 팝업", "상위 채널로 이동 버튼");
                }
                break;
            }
		}
    }

    private void VisiblePopup(bool visible)
    {
        if (popupObj == null)
            return;

        // Returning on an unchanged state keeps the animation and the tracking events from
        // repeating.
        if (popupObjectVisible == visible)
            return;

        popupObjectVisible = visible;

        if (popupObjectVisible)
        {
            CommonTools.SetActive(popupObj, true);

            DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("블랙잭 상위 채널 이동 알림 팝업");
        }
        else
        {
            //팝업 종료 후 비활성화.
            Invoke("HidePopupObject", 3f);
        }
        popupObj.GetComponent<Animation>().Play((visible) ?
            "AlertHighTable.Open" :
            "AlertHighTable.Close");
    }

    /// <summary>
    /// Called by name through Invoke three seconds after a hide, so renaming it silently drops the
    /// delayed deactivation; it also ends the tracking group that began when the popup showed.
    /// </summary>
    private void HidePopupObject()
    {
        popupObjectVisible = false;
        CommonTools.SetActive(popupObj, false);
        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("블랙잭 상위 채널 이동 알림 팝업", false);
    }
}
