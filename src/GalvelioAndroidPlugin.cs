/*
 * Wraps static calls on an Android Java plugin class, reached through a lazily created
 * AndroidJavaClass, and returns a fixed fallback when that class is unavailable. Each public
 * method reads the AndroidPlugin property first. That property creates the class on first access
 * on Android only and swallows any exception from creation, so a failed lookup yields null and the
 * caller falls back. Fallbacks differ by method: empty string, "device_unknown", false, true, 1.0f
 * or 0.
 */
using UnityEngine;
using System;
using DrareVo.Common;

public class GalvelioAndroidPlugin : ZalbeZaMono<GalvelioAndroidPlugin>
{

	private const string GalvelioAndroidPluginJavaClass = "com.selrorex.plugins.misc.PluginUtil";

	private AndroidJavaClass pluginClass = null;
	/// <summary>
	/// A failed creation leaves pluginClass null, so creation is tried again on every later access
	/// until it succeeds; off Android it always stays null.
	/// </summary>
	public AndroidJavaClass AndroidPlugin {
		get {
			try {
				if (null == pluginClass && Application.platform == RuntimePlatform.Android) {
					pluginClass = new AndroidJavaClass(GalvelioAndroidPluginJavaClass);
					if (null == pluginClass)
						return null;
					return pluginClass;
				}
			} catch (Exception) {
			}
			return pluginClass;
		}
	}
	
	public string GetDefaultMarketEmail() {
		if (null != AndroidPlugin) {
			string strResult = AndroidPlugin.CallStatic<string>("GetDefaultMarketEmail");
			return strResult;
		}
		return string.Empty;
	}
	
	public string GetExecParam(string key) {
		if (null != AndroidPlugin) {
			string strResult = AndroidPlugin.CallStatic<string>("GetExecParam", key );
			return strResult;
		}
		return string.Empty;
	}
	
	public string GetOpenURL() {
		if (null != AndroidPlugin) {
			string strResult = AndroidPlugin.CallStatic<string>("GetOpenURL");
			return strResult;
		}
		return string.Empty;
	}
	
	public string GetDeviceName() {
		if (null != AndroidPlugin) {
            string strResult = AndroidPlugin.CallStatic<string>("GetDeviceName");
			if (!string.IsNullOrEmpty(strResult))
				return strResult;
		}
        return "device_unknown";
	}
	
	/// <summary>
	/// The plugin is only a gate here; the value comes from java.util.Locale's default locale via
	/// toString, usually shaped like "en_US".
	/// </summary>
	public string GetDeviceLanguage() {
		if (null != AndroidPlugin) {
			AndroidJavaClass jlc = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject locale = jlc.CallStatic<AndroidJavaObject>("getDefault");
			string lang = locale.Call<string>("toString");
			if (!string.IsNullOrEmpty(lang))
				return lang;
		}
		return string.Empty;
	}

	/// <summary>
	/// Splits at the first space, so `A1 "Net"` gives {"A1", "Net"} with quotes stripped, and a
	/// string without a space fills slot 0 only; without the plugin the result stays {"ERROR", ""}.
	/// </summary>
	public string[] GetCarrierIdentifier() {
		string[] tArray = new string[] {"ERROR", string.Empty};

		if (null != AndroidPlugin) {
			string str = AndroidPlugin.CallStatic<string>("GetCarrierIdentifier");
			int idx = str.IndexOf(' ');
			if (-1 == idx) {
				tArray[0] = str;
			} else {
				tArray[0] = str.Substring(0, idx);
				tArray[1] = str.Substring(idx + 1).Replace("\"", string.Empty);
			}
		}
		return tArray;
	}

	public bool IsRooting() {
		if (null != AndroidPlugin) {
			bool bResult = AndroidPlugin.CallStatic<bool>("isRooting");
			return bResult;
		}
		return false;
	}

	/// <summary>
	/// Falls back to 1.0f so sizes scaled by this factor stay unchanged off-device.
	/// </summary>
	public float GetDIPS() {
		if (null != AndroidPlugin) {
			return AndroidPlugin.CallStatic<float>("GetDIPS");
		}
		return 1.0f;
	}

	public string GetVersionName() {
		if (null != AndroidPlugin) {
			return AndroidPlugin.CallStatic<string>("GetVersionName");
		}
		return string.Empty;
	}

    public string GetBundleID() {
        if (null != AndroidPlugin) {
            return AndroidPlugin.CallStatic<string>("GetBundleID");
        }
        return string.Empty;
    }
	
	public int GetVersionCode() {
		if (null != AndroidPlugin) {
			return AndroidPlugin.CallStatic<int>("GetVersionCode");
		}
		return 0;
	}
	
	public string GetPushData() {
		if (null != AndroidPlugin) {
			return AndroidPlugin.CallStatic<string>("GetPushData");
		}
		return string.Empty;
	}
	
	public void ClearPushData() {
		if (null != AndroidPlugin) {
			AndroidPlugin.CallStatic("ClearPushData");
		}
	}
	
	public bool shopDeveloperSiteGoogle(string url) {
		if (null != AndroidPlugin) {
			return AndroidPlugin.CallStatic<bool>("shopDeveloperSiteGoogle", url);
		}
		return false;
	}

    public void Log(string str) {
        if (null != AndroidPlugin) {
            AndroidPlugin.CallStatic("Log", str);
        }
    }

    /// <summary>
    /// Reports the network as available when the plugin is missing, so off-device checks do not
    /// block.
    /// </summary>
    public bool IsNetworkAvailable() {
        if (null != AndroidPlugin) {
            return AndroidPlugin.CallStatic<bool>("IsNetworkAvailable");
        }
        return true;
    }
}
