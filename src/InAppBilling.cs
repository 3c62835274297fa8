/*
 * Reaches the Android activity through UnityPlayer and forwards Java calls by method name. On
 * other platforms, or when the lookup fails, each call does nothing and GetString returns empty.
 */
using DrareVo.Common;
using UnityEngine;

public class InAppBilling : ZalbeZaMono<InAppBilling>
{
	private const string InAppBillingJavaClass = "com.unity3d.player.UnityPlayer";
	private AndroidJavaClass pluginClass;
	private AndroidJavaObject classInstance;

	/// <summary>
	/// The lookup runs lazily and exceptions are swallowed. Once pluginClass is set it is not
	/// retried, so a failed activity fetch leaves null.
	/// </summary>
	public AndroidJavaObject AndroidPlugin
	{
		get
		{
			try
			{
				if (pluginClass == null)
				{
					switch (Application.platform)
					{
					case RuntimePlatform.Android:
						pluginClass = new AndroidJavaClass(InAppBillingJavaClass);
						if (pluginClass == null)
							return null;
						classInstance = pluginClass.GetStatic<AndroidJavaObject>("currentActivity");
						break;
					}
				}
			}
			catch (System.Exception)
			{
			}
			return classInstance;
		}
	}

	public string GetString(string str)
	{
		if (AndroidPlugin != null)
		{
			return AndroidPlugin.Call<string>("GetString", str);
		}
		return string.Empty;
	}

	public void InitPurchase(string skus)
	{
		if (AndroidPlugin != null)
		{
			AndroidPlugin.Call("SetSKU", skus);
		}
	}

	public void RequestPurchase(string productid)
	{
		if (AndroidPlugin != null)
		{
			AndroidPlugin.Call("RequestPurchase", productid);
		}
	}

	
}
