/*
 * First-purchase offer popup that shows only sale entries with option "2". The verify callback is
 * registered in Awake and removed in OnDestroy, so it stays registered while the popup is
 * disabled. OnEnable resets the purchase flag. For user class "2" it shows either a countdown or a
 * message, and it closes if the offer has expired. Start closes the popup unless the option-"2"
 * entries fill every row exactly. It then opens a tracking group and sets the tracking name that
 * PopupProductItem uses. OnClose skips the lobby effect after a verified purchase, ends the
 * matching tracking group, and asks the lobby to continue its popup chain.
 */
using UnityEngine;
using System;
using System.Linq;
using DrareVo.Common;
using DrareVo.Network;

public class PopupSpecialOffer : PopupBase<PopupSpecialOffer>
{
    [SerializeField] private FlipClock flipClock;
    [SerializeField] private GameObject timerObj;
    [SerializeField] private GameObject specialMsgObj;

    // 구매 승인 여부
    private bool isPurchaseVerify = false;

    protected override void Awake()
    {
        InAppBuy.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);
        base.Awake();
    }

    protected override void OnEnable()
    {
        isPurchaseVerify = false;

        if (flipClock != null)
        {
            // 유저클래스가 2 일때만 플립 시작
            if (ContentsInfo.Instance.ShopInfoData.userClassInfo.userClass == "2")
            {
                TimeSpan timeSpan = (ContentsInfo.Instance.ShopInfoData.userClassInfo.endDateTime - ContentsInfo.Instance.ShopInfoData.serverDateTime - (DateTime.UtcNow - ContentsInfo.Instance.ShopInfoData.localDateTime));
                
                // An expired offer closes the popup before base.OnEnable runs.
                if (timeSpan.TotalSeconds <= 0)
                {
                    OnClose();
                    return;
                }
                // Under a day, a countdown is shown. Otherwise a message is shown. For classes
                // other than "2" neither object is touched, and whichever state they hold decides
                // the tracking label in Start.
                if (timeSpan.TotalSeconds < 24 * 60 * 60)
                {
                    flipClock.SetTargetTime(timeSpan);
                    timerObj.SetActive(true);
                    specialMsgObj.SetActive(false);
                }
                else
                {
                    timerObj.SetActive(false);
                    specialMsgObj.SetActive(true);
                }
            }
        }

        base.OnEnable();
    }

    protected override void Start()
    {
        // 이미 데이터 로드 가된 상태여서 특별구매창 조건에 부합하지 않음
        if (ContentsInfo.Instance.ShopInfoData.saleList.Count < 2)
        {
            OnClose();
            return;
        }

        var productItems = gameObject.GetComponentsInChildren<PopupProductItem>(true);

        int index = 0;
        foreach (var data in ContentsInfo.Instance.ShopInfoData.saleList)
        {
            if (index >= productItems.Length)
            {
                // 아이템 항목보다 상품항목이 더 많음
                break;
            }

            if (data.Value.option != "2")
            {
                continue;
            }
            productItems[index].gameObject.SetActive(true);
            productItems[index++].Set(data.Value);
        }

        // 아이템 갯수와 데이터 수가 같지 않으면 stand alone popup으로 떨군다.
        if (index != productItems.Length)
        {
            OnClose();
            return;
        }

        // The group name chosen here must match the one OnClose ends, and both are chosen by the
        // same specialMsgObj test.
        if (specialMsgObj.activeSelf)
        {
            UserTracking.Instance.BeginGroupEvent("첫 구매 유도 팝업: NBU 2-6일차");
            PopupProductItem.TrackEventName = "첫 구매 유도 팝업: NBU 2-6일차";
        }
        else
        {
            UserTracking.Instance.BeginGroupEvent("첫 구매 유도 팝업: NBU 7일차");
            PopupProductItem.TrackEventName = "첫 구매 유도 팝업: NBU 7일차";
        }
        base.Start();
    }

    protected override void OnDestroy()
    {
        if (InAppBuy.IsActive)
        {
            InAppBuy.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);
        }

        base.OnDestroy();
    }

    protected override void OnDisable()
    {
        if (InAppBuy.IsActive)
        {
            // 구입 결과 메니져 비우기
            InAppBuy.Instance.OnPurchaseResultStart(null);
        }
        base.OnDisable();
    }

    public void OnPurchaseVerify(object message)
    {
        // Hides the loading indicator. A guest in the lobby then gets the account-upgrade warning,
        // and the popup closes.
        PopupTools.ShowLoading(false);

        isPurchaseVerify = true;

        if (MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Guest && LobbyUI.IsActive)
        {
            // 1. 팝업 팝업 패킹창이 열려 있지 않을때만
            // 2. BU 계정 연결 안된 경우에만
            PopupTools.CreateAccoutUpgradeWarningPopup(transform.localPosition, AccountWarningType.BU);
        }

        OnClose();
    }

    public override void OnClose()
    {
        // NBU가 닫았을 경우에만 연출
        if (!isPurchaseVerify)
        {
            if (LobbyUI.IsActive)
            {
                LobbyUI.Instance.PlayFBConnectEffectCloseShop();
            }
        }

        if (specialMsgObj.activeSelf)
        {
            UserTracking.Instance.EndGroupEvent("첫 구매 유도 팝업: NBU 2-6일차", false);
        }
        else
        {
            UserTracking.Instance.EndGroupEvent("첫 구매 유도 팝업: NBU 7일차", false);
        }

        PopupProductItem.TrackEventName = string.Empty;

        base.OnClose();

        // Runs after base.OnClose so the lobby can open or finish its next queued popup.
        if (LobbyUI.IsActive)
        {
            // 연속 팝업 리스트 2중 체크. 메세지 하나 띄우고 연속 팝업 닫는 처리.
            LobbyUI.Instance.CheckLobbyContinuousPopup();
        }
    }

    public void TimeIsZero()
    {
        // Starter 팩이 일정 시간 후에 종료되었습니다.
        PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.StarterPack.expired"), 5, () =>
        {
            OnClose();
        });
    }
}
