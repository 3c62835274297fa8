/*
 * Static entry point that forwards device queries to singletons obtained through
 * ZalbeZaMono<T>.Instance. Only GetExecParam, GetOpenURL, GetAppVersion and Log check the
 * platform. On Android they use the native wrapper; elsewhere the first two use the URL-based
 * editor emulation, GetAppVersion reads GalvelioEnvironment.Version, and Log does nothing. The
 * other methods call the Android wrapper on every platform, so off-device they return its fallback
 * values.
 */
using UnityEngine;
using DrareVo.Common;

public class GalvelioPlugin
{
    public static string GetDefaultMarketEmail() {
		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetDefaultMarketEmail ();
	}

	public static string GetExecParam(string key) {
		switch (Application.platform) {
		case RuntimePlatform.Android:		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetExecParam(key);
		}
		return ZalbeZaMono<GalvelioEditorPlugin>.Instance.GetExecParam(key);
	}

	public static string GetOpenURL() {
		switch (Application.platform) {
		case RuntimePlatform.Android:		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetOpenURL();
		}
		return ZalbeZaMono<GalvelioEditorPlugin>.Instance.GetOpenURL();
	}

	public static string GetDeviceName() {
		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetDeviceName();
	}
	
	public static string[] GetCarrierIdentifier() {
		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetCarrierIdentifier();
	}

	public static bool IsRooting() {
		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.IsRooting();
	}

	public static float GetDIPS() {
		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetDIPS();
	}

	/// <summary>
	/// Returns the Android version name, not the numeric version code.
	/// </summary>
	public static string GetBundleVersion() {
		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetVersionName();
	}

	public static string GetBundleID() {
		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetBundleID();
	}

	public static int GetVersionCode() {
		return ZalbeZaMono<GalvelioAndroidPlugin>.Instance.GetVersionCode();
	}

    public static string GetAppVersion() {
        switch (Application.platform) {
        case RuntimePlatform.Android:   return GetBundleVersion();
        }
        return GalvelioEnvironment.Instance.Version;
    }

    /// <summary>
    /// Reads the local address from Unity's legacy Network API.
    /// </summary>
    public static string GetIPAddress() {
        return Network.player.ipAddress;
    }

    public static void Log(string str) {
        switch (Application.platform)
        {
            case RuntimePlatform.Android: ZalbeZaMono<GalvelioAndroidPlugin>.Instance.Log(str); break;
        }
    }
}
