using System;
using System.Collections.Generic;
using DrareVo.Common;
using UnityEngine;

/// <summary>
/// LogEvent활용을 위한 스크립트.
/// </summary>
public class LobbyPage : MonoBehaviour
{
    /// <summary>
    /// 페이지상의 드래그 종료후 전달할 message 이름.
    /// </summary>
    [SerializeField]
    public string dragFinished = string.Empty;
    /// <summary>
    /// 로비에서 드래그 기능을 담당하는 UI.
    /// \note 스트릿 xxx 구역은 Eventpage, People 구역은 Peoplepage.
    /// </summary>
    [SerializeField]
    public UIDraggablePanel dragPanel = null;

    [SerializeField]
    public GameObject eventReceiver = null;

    [HideInInspector]
    private List<PageName> curPage;

    /// <summary>
    /// Values match the loop index in FindPageName, so -1, 0 and 1 cast straight to a page; the Min
    /// and Max values are never produced.
    /// </summary>
    private enum PageName
    {
        MinPage = -2,
        EventPage = -1,
        GamePage = 0,
        PeoplePage = 1,
        MaxPage = 2,
    }

    private void Start()
    {
        //드래그 종료후 OnDragFinished를 호출해 준다.
        //UI Root에서 Send Message로 바로 Method호출하는 방식을 선택하지 않은 이유는
        //Inspector에서 직접 scripts에 대한 제어등을 판단하고 제어하는 방식을 지양하고 싶어서이다.
        if(dragPanel != null)
        {
            dragPanel.onDragFinished += OnDragFinished;
        }

        //start_page는 GamePage로 시작됨을 초기화해줌.
        curPage = new List<PageName>();
        // The lobby always opens on the game page, so its tracking event begins here, before any
        // drag.
        curPage.Add(PageName.GamePage);

        //위에 조건으로 인하여 초기에 무조건 GamePage가 불림 Event 호출을 위해서 이 타이밍에 한번 실행시켜줌.
        for(int i = 0; i < curPage.Count; ++i)
        {
            UserTracking.Instance.BeginGroupEvent(PageToEventName(curPage[i]));
        }
    }

    private void OnDestroy()
    {
        if(UserTracking.IsActive == true)
        {
            if(curPage != null)
            {
                for (int i = 0; i < curPage.Count; ++i)
                {
                    UserTracking.Instance.EndGroupEvent(PageToEventName(curPage[i]));
                }
            }
        }

        if (dragPanel != null)
        {
            dragPanel.onDragFinished -= OnDragFinished;
        }
    }

    private void OnDragFinished()
    {
        if (dragPanel == null)
        { return; }

        if (dragPanel.panel == null)
        { return; }

        // clipRange.x is the left edge of the view and clipRange.z its width, and every page is
        // assumed to be one view wide.
        var pageNames = FindPageName(dragPanel.panel.clipRange.x, dragPanel.panel.clipRange.z);

        if (pageNames == null || pageNames.Count == 0)
        { return; }

        // Begins an event for each page newly in view; the people page also sends the configured
        // message on every drag end while it is visible.
        foreach (var page in pageNames)
        {
            if (!curPage.Contains(page))
            {
                //새로운 페이지 진입.
                UserTracking.Instance.BeginGroupEvent(PageToEventName(page));
            }

            if( page == PageName.PeoplePage )
            {
                if( eventReceiver != null )
                {
                    if(string.IsNullOrEmpty( dragFinished ) == false )
                    {
                        eventReceiver.SendMessage(dragFinished, this, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        // Ends events for pages no longer in view, then replaces the stored list.
        foreach (var page in curPage)
        {
            if (!pageNames.Contains(page))
            {
                //페이지에서 빠져나감.
                UserTracking.Instance.EndGroupEvent(PageToEventName(page));
            }
        }
        curPage = pageNames;
    }

    private List<PageName> FindPageName(float windowLeft, float width)
    {
        List<PageName> retVal = new List<PageName>();

        // Each page i covers [i*width, (i+1)*width). For example, with width 100 and left edge 50,
        // the game page (0..100) and the people page (100..200) both count as visible.
        for (int i = -1; i < 2; ++i)
        {
            float pageStart = i * width;
            float pageEnd = i * width + width;

            if (windowLeft <= pageStart && pageStart < windowLeft + width)
            {
                retVal.Add((PageName)i);
                continue;
            }

            if (windowLeft < pageEnd && pageEnd < windowLeft + width)
            {
                retVal.Add((PageName)i);
                continue;
            }
        }

        return retVal;
    }

    private string PageToEventName(PageName page)
    {
        switch (page)
        {
            case PageName.EventPage: { return "Event 구역"; }
            case PageName.GamePage : { return "게임실행 구역"; }
            case PageName.PeoplePage: { return "People 구역"; }
        }
        // MinPage and MaxPage have no event name.
        return string.Empty;
    }
}
