/*
 * Compares the installed app version with a configured minimum and sends the user to an install
 * URL when it is too old. Check relies on CheckAppVersion, which uses IsMineIsOld to compare
 * dot-separated versions part by part.
 */
using UnityEngine;
using System;

public class MarketAppInfo
{

    public MarketAppInfo()
    {

    }

    public static bool Check()
    {        
        if (CheckAppVersion() == false)
            return false;

        return true;
    }

    public static void OpenAppInstallURL()
    {
        string url = GalvelioConfig.Instance.GetGameConfig("appinfo.installurl");
        if (string.IsNullOrEmpty(url) == false)
        {
            // If the plugin opens the store page, the app quits at once; otherwise the URL is
            // opened directly before quitting.
            var isSuccessUrl = GalvelioAndroidPlugin.Instance.shopDeveloperSiteGoogle(url);
            if (isSuccessUrl)
            {
                UnityEngine.Application.Quit();
                return;
            }
            UnityEngine.Application.OpenURL(url);
        }

        // The app also quits when no install URL is configured.
        UnityEngine.Application.Quit();
    }

    // mine vs read
    public static bool IsMineIsOld(string mine, string read)
    {
        // Empty input on either side counts as not old, so a missing minimum never forces an
        // update.
        if (string.IsNullOrEmpty(mine) || string.IsNullOrEmpty(read))
            return false;

        string[] minePart = mine.Split('.');
        string[] readPart = read.Split('.');

        // The shorter version is padded with "0" parts, e.g. "1.2" vs "1.2.0" compares equal
        // (false), while "1.2" vs "1.10" gives 2 < 10 (true).
        int count;
        if (minePart.Length > readPart.Length)
            count = minePart.Length;
        else
            count = readPart.Length;
        
        for (int idx = 0; idx < count; ++idx)
        {
            try
            {
                string myStr = (idx >= minePart.Length) ? "0" : minePart[idx];
                string rdStr = (idx >= readPart.Length) ? "0" : readPart[idx];
                // Empty parts, as in "1..2", are skipped rather than compared.
                if (string.IsNullOrEmpty(myStr) || string.IsNullOrEmpty(rdStr))
                    continue;

                if (int.Parse(myStr) > int.Parse(rdStr))
                    return false;
                else if (int.Parse(myStr) == int.Parse(rdStr))
                    continue;
                else
                    return true;
            }
            catch (FormatException)
            {
                // Any non-numeric part ends the comparison as not old.
                return false;
            }
        }
        return false;
    }
    
    public static bool CheckAppVersion()
    {
        string minReqVersion = GalvelioConfig.Instance.GetGameConfig("appinfo.minreq_version");
        string appVersion = GalvelioPlugin.GetAppVersion();

        if (IsMineIsOld(appVersion, minReqVersion))
            return false;

        return true;
    }
}
