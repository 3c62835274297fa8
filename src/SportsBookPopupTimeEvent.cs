using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The time event: title, text and period from the server's event ({"_id", "gameName", "title",
/// "description", "startAt", "endAt"}); "gameName" is one sport, "(ALL)" or empty.
/// </summary>
public class SportsBookPopupTimeEvent : SportsBookPopup
{
    [SerializeField]
    private UILabel TitleLabel;
    [SerializeField]
    private UILabel DescriptionLabel;
    [SerializeField]
    private UILabel PeriodLabel;

    /// <summary>
    /// While either is set, the back key passes this popup by (SportsBookUI.OnKeyUpEscape).
    /// </summary>
    public bool bExitPopup = false;
    public bool bExitConfirm = false;

    private Dictionary<string, object> eventData;

    public void SetData(Dictionary<string, object> data)
    {
        eventData = data;

        if (TitleLabel != null) TitleLabel.text = Read("title");
        if (DescriptionLabel != null) DescriptionLabel.text = Read("description");
        if (PeriodLabel != null)
        {
            DateTime? start = ReadTime("startAt");
            DateTime? end = ReadTime("endAt");
            PeriodLabel.text = (start != null && end != null)
                ? start.Value.ToString("yyyy.MM.dd HH:mm") + " ~ " + end.Value.ToString("yyyy.MM.dd HH:mm")
                : string.Empty;
        }
    }

    public string GetEventGameName()
    {
        return Read("gameName");
    }

    /// <summary>
    /// True while now is inside the event's period.
    /// </summary>
    public bool GetEventNow()
    {
        DateTime? start = ReadTime("startAt");
        DateTime? end = ReadTime("endAt");
        DateTime now = DateTime.Now;
        return start != null && end != null && start.Value <= now && now < end.Value;
    }

    /// <summary>
    /// Goes to the event's sport, when it names one.
    /// </summary>
    public void OnClickGoEvent()
    {
        string game = GetEventGameName();
        OnClickClose();

        SportsBookUI ui = ParentUI;
        if (ui != null && SportsBookUI.gameNames.Contains(game))
            ui.ChangeGameTo(game);
    }

    public override void OnClickClose()
    {
        SportsBookUI ui = ParentUI;
        if (ui != null)
            ui.ShowPopupTimeEvent(false);
    }

    private string Read(string key)
    {
        object value;
        if (eventData != null && eventData.TryGetValue(key, out value) && value != null)
            return value.ToString();
        return string.Empty;
    }

    private DateTime? ReadTime(string key)
    {
        DateTime time;
        if (DateTime.TryParse(Read(key), out time))
            return time;
        return null;
    }
}
