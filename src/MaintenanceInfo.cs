/*
 * Holds the maintenance state read from game config (an open flag, a platform label and a list of
 * closed game numbers) and raises OnChangeMaintenanceInfo when that state changes.
 * ReadMaintenanceFromConfig refreshes the Payload from config keys and fires the callback only on
 * a real difference, while IsOpen, Check and IsGameOpen answer queries against it.
 * ShowMaintenanceNotice opens a web popup kept in webview; backing out of it or navigating to
 * "/cancel" quits the application.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MaintenanceInfo : DrareVo.Common.ZalbeZa<MaintenanceInfo>
{
    public Action OnChangeMaintenanceInfo = null;

    public PopupWebview webview;

    bool restartOnExitMaintenance = false;

    App.Models.Payload maintenance = new App.Models.Payload();

    public MaintenanceInfo() 
    {
    }

    protected override void OnCreateInstance()
    {
        base.OnCreateInstance();

        // Until config is read, the service counts as open, with no closed games and an empty
        // label.
        maintenance.IsCompressed = true;
        maintenance.Handles.Clear();
        maintenance.Label = string.Empty;
    }

    public App.Models.Payload Maintenanace
    {
        get { return maintenance; }
        set
        {
            // Unlike ReadMaintenanceFromConfig, the setter fires the callback on every assignment,
            // even if nothing differs.
            maintenance = value;
            if (OnChangeMaintenanceInfo != null)
                OnChangeMaintenanceInfo();
        }
    }

    public bool Check()
    {
        if (IsOpen() == false)
            return false;

        return true;
    }

    public void ReadMaintenanceFromConfig()
    {
        bool isChanged = false;
        isChanged |= maintenance.Label != DataPool.ClientInfo.Instance.Platform;
        maintenance.Label = DataPool.ClientInfo.Instance.Platform;

        string openConfig = GalvelioConfig.Instance.GetGameConfig("maintenance.open");
        // Only an explicit false-like value closes the service, so any other text, such as "true"
        // or "1", leaves it open.
        isChanged |= maintenance.IsCompressed != !IsExplicitFalse(openConfig);
        maintenance.IsCompressed = !IsExplicitFalse(openConfig);

        // The old list is copied before clearing so it can be compared with the freshly read one.
        var oldGameConfig = new List<uint>(maintenance.Handles);
        maintenance.Handles.Clear();
        string gameCloseCount = GalvelioConfig.Instance.GetGameConfig("maintenance.closedgamessn.count");
        int closedGameCount;
        // If the count does not parse as an integer, Handles stays empty and the list comparison
        // below is skipped.
        if (int.TryParse(gameCloseCount, out closedGameCount))
        {
            for (int gameCloseIndex = 0; gameCloseIndex < closedGameCount; ++gameCloseIndex)
            {
                string ssnLiteral = GalvelioConfig.Instance.GetGameConfig(string.Format("maintenance.closedgamessn[{0}]", gameCloseIndex));
                int gameSSNInt = 0;
                if (int.TryParse(ssnLiteral, out gameSSNInt))
                    maintenance.Handles.Add((uint)gameSSNInt);
            }
            // A different configured count marks a change at once. Otherwise, each list is checked
            // for members missing from the other, so a change in order alone is not a change.
            isChanged |= oldGameConfig.Count != closedGameCount;
            if (!isChanged)
            {
                for (int idx = 0; idx < oldGameConfig.Count; ++idx)
                {
                    uint ssn = oldGameConfig[idx];
                    if (!maintenance.Handles.Contains(ssn))
                    {
                        isChanged = true;
                        break;
                    }
                }
                for (int idx = 0; idx < maintenance.Handles.Count; ++idx)
                {
                    uint ssn = maintenance.Handles[idx];
                    if (!oldGameConfig.Contains(ssn))
                    {
                        isChanged = true;
                        break;
                    }
                }
            }
        }

        if (isChanged && OnChangeMaintenanceInfo != null)
            OnChangeMaintenanceInfo();
    }

    public bool IsOpen()
    {
        return maintenance.IsCompressed;
    }

    /// <summary>
    /// Returns false only when ssn is in the closed list. An empty list means every game is open.
    /// </summary>
    public bool IsGameOpen(int ssn)
    {
        for (int idx = 0; idx < maintenance.Handles.Count; ++idx)
            if ((int)maintenance.Handles[idx] == ssn)
                return false;

        return true;
    }

    public void ShowMaintenanceNotice()
    {
        string url = GalvelioConfig.Instance.GetGameConfig("maintenance.noticeurl");
        ShowMaintenanceNotice(url);
    }

    public void ShowMaintenanceNotice(string urlFormat)
    {
        // Only one popup is shown at a time, because webview stays set until CloseWebPopup or a
        // cancel clears it.
        if (ShowingMaintenancePopup())
            return;

        if (string.IsNullOrEmpty(urlFormat) == false)
        {
            // The format's {0} placeholder receives the language URL prefix.
            var webUrl = string.Format(urlFormat, MembershipUtil.GetLanguageUrlPrefix());
            webview = PopupTools.CreateWebPopup(PopupTools.Layer.INGAME, webUrl, (int)Screen.width, (int)Screen.height,
                (url) =>
                {
                    OnClickMaintenanceNotice(url);
                });

            if (webview != null)
            {
                // Backing out of the notice exits the application rather than returning to the
                // game.
                webview.backCloseCallback = new Action(OnBackClose);
            }
        }
    }

    public bool ShowingMaintenancePopup()
    {
        return webview != null;
    }

    public void CloseWebPopup()
    {
        if (webview != null)
        {
            webview.OnClickClose(webview.gameObject);
            webview = null;
        }
    }

    public static void OnBackClose()
    {
        Application.Quit();
    }

    public void OnClickMaintenanceNotice(string url)
    {
        // Only the "/cancel" URL is acted on, and every other navigation is ignored.
        if (url == "/cancel")
        {
            if (webview != null)
            {
                webview.OnClickClose(webview.gameObject);
            }
            webview = null;
            UnityEngine.Application.Quit();
        }
    }

    public bool IsExplicitFalse(string str)
    {
        // Matching ignores case and surrounding whitespace, so " Closed " counts as false.
        str = str.Trim().ToLower();
        if (str == "false" || str == "no" || str == "x" || str == "closed" || str == "close")
            return true;

        return false;
    }
    
    public bool RestartOnExitMaintenance
    {
        get { return restartOnExitMaintenance; }
        set { restartOnExitMaintenance = value; }
    }
}
