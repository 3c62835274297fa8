using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Models;


namespace SlotMachine.TYPE.G00
{
  public class SlotMachineGRC : MonoBehaviour
  {
    // Static singleton instance
    static SlotMachineGRC instance;

    public static SlotMachineGRC Instance
    {
      get
      {
        // Instance required for the first time, we look for it
        if (instance == null)
        {
          // FindObjectOfType only finds an instance already in the scene; when none exists a new
          // GameObject is made so callers never get null.
          instance = FindObjectOfType(typeof(SlotMachineGRC)) as SlotMachineGRC;

          // Object not found, we create a temporary one
          if (instance == null)
          {
            instance = new GameObject("SlotMachineGRC").AddComponent<SlotMachineGRC>();
          }
        }

        return instance;
      }
    }

    protected void Awake()
    {
      if (instance == null)
      {
        // Only the first instance to wake claims the static slot; later copies keep running but
        // are not returned by Instance.
        instance = this;
      }
    }

    void OnDestroy()
    {
      // Make sure our static instance is removed as well
      if (instance == this)
        instance = null;
    }

    public bool UseLocalServer
    {
      get { return false; }
    }

    /// <summary>
    /// The game serial number of the room this machine was entered from.
    /// </summary>
    public uint GSSN
    {
      get { return GameDataMan.Instance.GetGSSN(); }
    }

    public float NetworkDelay
    {
      get
      {

        return 0f;
      }
    }

    /// <summary>
    /// Sending runs as a coroutine so an optional delay can precede dispatch; pairs of group and
    /// tag with no case below are silently dropped.
    /// </summary>
    public void SendToGRC(GroupId groupID, uint tagID, params object[] value)
    {
      Coroutine reqProc = StartCoroutine(OnSendToGRC(groupID, tagID, value));
    }

    IEnumerator OnSendToGRC(GroupId groupID, uint tagID, params object[] value)
    {
      // UseLocalServer is always false here, so the delay is skipped and the message is dispatched
      // on the coroutine's first step.
      if (UseLocalServer)
      {
        // 네트워크 딜레이를 보정해준다.
        yield return new WaitForSeconds(NetworkDelay);
      }

      // ... 그리고 아래의 핸들러에서 처리한다.
      if (groupID == GroupId.eSlotMachineFG)
      {
        switch (tagID)
        {
          case 1u:
            { OnRcvResetReq(groupID, tagID, value); }
            break;

          case 3u:
            { OnRcvBettingNtf(groupID, tagID, value); }
            break;

          case 4u:
            { OnRcvSpinReq(groupID, tagID, value); }
            break;

          case 6u:
            { OnRcvBonusGameReq(groupID, tagID, value); }
            break;
        }
      }
      else if (groupID == GroupId.eCommonFG)
      {
        switch (tagID)
        {
          case 1u:
            { OnRcvSetDeck(groupID, tagID, value); }
            break;
        }
      }
    }

    void OnRcvSetDeck(GroupId groupID, uint tagID, params object[] value)
    {
      // The "as" cast yields null when value[0] is not a Label2, and that null is what gets sent.
      Label2 req = value[0] as Label2;
      if (UseLocalServer)
      {
      }
      else
      {
        GameNetwork.Send(groupID, tagID, (IBinaryPacket)req);
      }
    }

    void OnRcvResetReq(GroupId groupID, uint tagID, params object[] value)
    {
      if (UseLocalServer)
      {
      }
      else
      {
        bool ReqInfo = GameNetwork.Send(groupID, tagID);

        // After the reset request, a second message goes to the eSlotMachineBG group with tag 3
        // and argument 0.
        GameNetwork.Send(GroupId.eSlotMachineBG, 3u, 0);
      }
    }

    void OnRcvBettingNtf(GroupId groupID, uint tagID, params object[] value)
    {
      // value must hold at least two boxed ints, cycle bet first and line bet second; anything
      // else throws here.
      int CycleBet = (int)value[0];
      int LineBet = (int)value[1];

      if (UseLocalServer)
      {
      }
      else
      {
        bool sent = GameNetwork.Send(groupID, tagID, CycleBet, LineBet);
      }
    }

    void OnRcvSpinReq(GroupId groupID, uint tagID, params object[] value)
    {
      if (UseLocalServer)
      {
      }
      else
      {
        GameNetwork.Send(groupID, tagID);
      }
    }

    void OnRcvBonusGameReq(GroupId groupID, uint tagID, params object[] value)
    {
      // The "as" cast yields null when value[0] is not a ChatLine, and that null is what gets
      // sent.
      ChatLine req = value[0] as ChatLine;
      if (UseLocalServer)
      {
      }
      else
      {
        bool sent = GameNetwork.Send(groupID, tagID, (IBinaryPacket)req);
      }
    }
  }
}

namespace SlotMachine.TYPE.G00
{
  /// <summary>
  /// One winning pay line: it hides the reel cards it covers, shows highlighted copies of them, and
  /// restores both on reset.
  /// </summary>
  public class SlotMachineLine : MonoBehaviour
  {
    // 이미 나타냈다면 새로 다시 나타내지 않고 유지합니다.
    bool keepShown;

    List<SlotMachineCard> reelCards = new List<SlotMachineCard>();
    List<SlotMachineCard> lineCards = new List<SlotMachineCard>();

    // 이 보상 선 컴포넌트를 초기화합니다.
    public void Reset()
    {
      // Reel cards are reactivated and line copies destroyed before the line object itself is
      // deactivated.
      ResetAnimation();
      ResetReelCards();
      ResetLineCards();
      ResetLine();
    }

    // 이 보상 선 컴포넌트의 애니메이션을 초기화합니다.
    public void ResetAnimation()
    {
      if (GetComponent<Animation>() != null)
      {
        GetComponent<Animation>().Stop();
      }
    }

    // 이 보상 선이 가진 릴 카드 목록을 초기화합니다.
    public void ResetReelCards()
    {
      foreach (SlotMachineCard cardIt in reelCards)
      {
        cardIt.gameObject.SetActive(true);
      }

      reelCards.Clear();
    }

    // 이 보상 선이 가진 보상 선 카드 목록을 초기화합니다.
    public void ResetLineCards()
    {
      foreach (SlotMachineCard cardIt in lineCards)
      {
        Destroy(cardIt.gameObject);
      }

      lineCards.Clear();
    }

    // 이 보상 선 컴포넌트를 초기화합니다.
    public void ResetLine()
    {
      // 상태를 리셋합니다.
      keepShown = false;

      gameObject.SetActive(false);
    }

    // 이 보상 선을 표시합니다
    public float Activate()
    {
      // 보여지게 합니다.
      gameObject.SetActive(true);

      // 보여지는 애니메이션을 재생합니다.
      return PlayAnimation("REELPLAYER.PayLine.Activate");
    }

    // 이 보상 선을 표시합니다.
    public float Show(bool keep)
    {
      // 보여지게 합니다.
      gameObject.SetActive(true);

      // 이미 보상 선을 표시하였다면, 다시 표시하지 않습니다.
      if (keep)
      {
        // With keep set, the keep animation plays only the first time until ResetLine clears
        // keepShown; repeats return 0.
        if (keepShown == false)
        {
          // 상태를 변경합니다.
          keepShown = true;

          // 보여지는 애니메이션을 재생합니다.
          return PlayAnimation("REELPLAYER.PayLine.Show.Keep");
        }
      }
      else
      {
        // 보여지는 애니메이션을 재생합니다.
        return PlayAnimation("REELPLAYER.PayLine.Show");
      }

      return 0f;
    }

    // 카드를 선택합니다.
    public void SelectCard(SlotMachineCard card)
    {
      gameObject.SetActive(true);

      // 카드를 추가합니다.
      SlotMachineCard newCard = NGUITools.AddChild(gameObject, card.gameObject).GetComponent<SlotMachineCard>();
      // A z of -1 puts the highlighted copy in front of the original reel card at the same x and
      // y.
      newCard.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, -1f);
      newCard.Kind = card.Kind;

      // 선택되었음을 재생합니다.
      newCard.Select();

      // The original is recorded so ResetReelCards can reactivate it, and the copy so
      // ResetLineCards can destroy it.
      reelCards.Add(card);
      lineCards.Add(newCard);
    }

    // 주어진 이름의 애니메이션을 재생합니다.
    public float PlayAnimation(string name)
    {
      // 애니메이션 컴포넌트가 없다면
      if (GetComponent<Animation>() == null)
      {
        // A return of 0 means no animation played, so callers need not wait.
        return 0f;
      }

      // 주어진 이름의 애니메이션이 없다면
      AnimationClip state = GetComponent<Animation>().GetClip(name);
      if (state == null)
      {
        return 0f;
      }

      // 애니메이션을 초기화합니다.
      GetComponent<Animation>().Stop();

      // 애니메이션을 재생합니다.
      bool result = GetComponent<Animation>().Play(name);

      // 애니메이션의 길이를 반환합니다.
      return state.length;
    }
  }
}
