using UnityEngine;
using DrareVo;
using DrareVo.Common;
using App.Models;

/// <summary>
/// 여러명의 플레이어UI를 가지고 있는 상위 클래스
/// - 이곳의 Start() 에서 BaccaratCallback 을 이용해 게임서버로부터 응답받는 패킷 처리를 해준다. ( tid callback ) 
/// </summary>
public class BaccaratPlayerUIRoot : MonoBehaviour
{
	#region Inspector settings
	/// <summary>
	/// 실제 화면의 각각의 player ui
	/// </summary>
	[SerializeField] private BaccaratPlayerUI[]	playerUI	= null;
	#endregion

	/// <summary>
	/// 각 게임별 Player index를 지정
	/// </summary>
	void Awake()
	{
		if (playerUI != null)
		{
			for (int i = 0; i < playerUI.Length; i++)
			{
				// Seat indexes follow the order of the inspector array, so the array order must
				// match the server seat order that FindPlayerSeatIndex returns.
				playerUI[i].playerIdx = i;
			}
		}
	}

	void Start()
	{
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvResultNtf", OnRcvResultNtf);
		ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvPlayerInfoNtf", OnRcvPlayerInfoNtf);
	}

	/// <summary>
	/// board UI 등에서 playerUI 를 사용하기 때문에 public 으로 접근
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public GamePlayerUI GetPlayerUI(int index)
	{
		// There is no range check, so an index outside the array throws.
		return playerUI[index];
	}

	/// <summary>
	/// 서버에서 플레이어 리스트에 대한 정보 받음
	/// </summary>
	public void OnRcvPlayerInfoNtf(object param)
	{
	}

	/// <summary>
	/// PlayerUIRoot 에 public 함수를 만들어 GamePlayerUI 를 Override 한 BaccaratPlayerUI 에 접근한다.
	/// </summary>
	public void OnRcvResultNtf(object param)
	{

		Section result_ntf = param as Section;

		long prize_amount = 0;
		int mined_usn = (int)GameDefine.MyUSN;
		for (int i = 0, iCount1 = result_ntf.Parts.Count; i < iCount1; i++)
		{
			prize_amount = 0;
			Bundle userPool = result_ntf.Parts[i];
			ProfileRecord pc_base = userPool.Payload;
			int idx = GameModule.GameMain.FindPlayerSeatIndex(pc_base.Code);
			for (int j = 0, iCount2 = userPool.Batch.BetList.Count; j < iCount2; j++)
			{
				Sample bet = userPool.Batch.BetList[j];
				// A positive Start counts as a stake lost; otherwise End counts as a payout. With
				// Start 100 on one bet and End 250 on another, the net is +150.
				if (bet.Start > 0)
				{
					prize_amount -= bet.Start;
				}
				else
				{
					prize_amount += bet.End;
				}
			}
			// Note : 유저 결과 상태는 바카라 결과시 해당정보를 받은 후 ShowGetMoney 에서 겸하여 보여주기로 함.
			playerUI[idx].ShowGetMoney(prize_amount, mined_usn == pc_base.Code);
		}
	}
}
