/*
 * Composes a message to one or more users. The selected recipients are this list's items, keyed by
 * user number, and other popups add or remove them through AddUser and RemoveUser. Before the
 * address popup opens, the current recipients are copied into undoList so UnDoList can restore
 * them on cancel. Sending checks recipients and text, posts a P2pMessageSend request and disables
 * the send button until the answer arrives; an answer at position 0 refreshes the message list and
 * closes.
 */
using UnityEngine;
using System.Collections.Generic;
using COMMUNITY;
using DrareVo.Common;
using DrareVo.Network;
using App.Models;

public class PopupSendMessage : PopupBaseItemList<PopupSendMessage, PopupSendSelectorItem> 
{
    //---------------------------------------------------------------------------
    // Serialized Private Members 
    //---------------------------------------------------------------------------
    [SerializeField]
    private UIInputEx       messageInput;
    
    [SerializeField]
    private UIButton        sendButton;

    [SerializeField]
    private UILabel         selected;

    [SerializeField]
    private GameObject      receiverOutGlow;

    [SerializeField]
    private GameObject      inputOutGlow;

    /// <summary>
    /// Snapshot of recipients, user number to nickname, rebuilt each time OnClickAddUser runs.
    /// </summary>
    Dictionary<int, string> undoList = new Dictionary<int, string>();

    //---------------------------------------------------------------------------
    // MonoBehaviour Functions
    //---------------------------------------------------------------------------
    protected override void OnEnable()
    {
        P2pMessageSend.Instance.AddAnswerCallback(this, "OnP2pMessageSend");            

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (P2pMessageSend.IsActive)
            P2pMessageSend.Instance.RemoveAnswerCallback(this, "OnP2pMessageSend");

        base.OnDisable();
    }

    //---------------------------------------------------------------------------
    //  Funcitons
    //---------------------------------------------------------------------------

    public int SelectedCount
    {
        // Equals the number of list items, which is the count PopupAddress checks against its cap.
        get{ return itemList.Count;}
    }

    public List<PopupSendSelectorItem> SelecorItemList
    {
        get{ return itemList;}
    }
    
	protected override void Awake()
	{
		base.Awake();

        if(grid==null)
            grid = list.GetComponentInChildren<UIGrid>();
	}
	
	protected override void OnDestroy()
	{
        base.OnDestroy();
	}

    public void Initialize(ContactInfo ubi)
    {
        Clear();
        messageInput.text = string.Empty;

        receiverOutGlow.SetActive(false);
        inputOutGlow.SetActive(false);

        // Kind is passed as the user key and Email as the shown nickname.
        if (ubi != null)
            AddUser(ubi.Kind , ubi.Email);

        UpdateLabel();
    }

    void OnClickAddUser()
    {
        undoList.Clear();

        for ( int i=0; i<itemList.Count; ++i )
        {
              PopupSendSelectorItem item = itemList[i];

              undoList.Add(item.ItemKey , item.NickName );
        }

        PopupAddress Address = PopupTools.CreateAddressPopup(PopupTools.GetNextLayer(transform.localPosition));
    }

    void OnClickSend()
    {
        OnSubmitMessage(messageInput.text);
    }
    
    void OnSubmitMessage(string message)
    {
        message = message.Trim();

        // Each failed check lights the glow for the missing part and returns before any request.
        if(SelectedCount ==0)
        {
            receiverOutGlow.SetActive(true);
            return;
        }

        if (string.IsNullOrEmpty(message))
        {
            inputOutGlow.SetActive(true);
            return;
        }

       LinkedList<int> receiveUsers = new LinkedList<int>();

       // Receivers are queued in list order.
       for(int i=0; i<itemList.Count; ++i)
       {
           LinkedListNode<int> node = receiveUsers.AddLast(itemList[i].ItemKey);
       }

        P2pMessageSend.Instance.Request(receiveUsers , message);

        messageInput.text = string.Empty;

        // Stays disabled until OnP2pMessageSend re-enables it, whatever the answer.
        CommonTools.SetButtonEnable(sendButton, false);
    }

    void OnP2pMessageSend(object message)
    {
        Index ans = message as Index;

        if (ans != null)
        {
            // Position 0 refreshes the message list and closes; any other value, or an answer that
            // is not an Index, leaves the popup open.
            if(ans.Position == 0)
            {
                SequenceCommunity.Instance.GetP2pMessageList();
                OnClose();
            }
        }

        CommonTools.SetButtonEnable(sendButton, true);
    }

    public void AddUser(int usn , string nickName)
    {
        // Duplicates are ignored, so adding the same user number twice keeps one entry.
        if (FindItem(usn) != null)
            return;

        PopupSendSelectorItem item = AddItem() as PopupSendSelectorItem;

        item.ItemKey = usn; 
        item.NickName = nickName;

        if (grid != null)
        {
            grid.Reposition();
        }

        // After each add the scrollbars are refreshed and the scroll position goes back to the
        // start.
        dragPanel.UpdateScrollbars(true);

        dragPanel.SetDragAmount(0f, 0f, false);            

        UpdateLabel();
    }

    public void RemoveUser(int usn)
    {
        var item  = FindItem(usn);
        if (item==null)
            return;


        bool result = RemoveItem(item);

        UpdateLabel();

        if (grid != null)
            grid.Reposition();
    }

    void UpdateLabel()
    {
        selected.text = string.Format(SettingSystem.Instance.Localize("Popup.SendMessage.AddUser"), SelectedCount);
    }

    public void UnDoList()
    {
        // AddUser already repositions and relabels per entry; the steps after the loop still run
        // when undoList is empty, so a cleared list is laid out and labelled too.
        Clear();

        foreach( KeyValuePair<int,string> pair in undoList )
        {
            AddUser(pair.Key ,pair.Value);            
        }

        if (grid != null)
        {
            grid.Reposition();
        }

        dragPanel.UpdateScrollbars(true);

        dragPanel.SetDragAmount(0f, 0f, false);   

        UpdateLabel();
    }
}
