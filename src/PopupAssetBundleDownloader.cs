using System;
using UnityEngine;

/// <summary>
/// Downloads a scene's asset bundle through AssetBundleSystem while it is shown, then closes and
/// hands the caller's data to onDownloadComplete. Cancel stops the download and closes it.
/// </summary>
public class PopupAssetBundleDownloader : PopupBase<PopupAssetBundleDownloader>
{
	string sceneName;
	object data;
	Action<object> onDownloadComplete;

	public void Download(string sceneName, int sceneVersion, object data, Action<object> onDownloadComplete)
	{
		this.sceneName = sceneName;
		this.data = data;
		this.onDownloadComplete = onDownloadComplete;
		Visible(true);
		AssetBundleSystem.Instance.Load(sceneName, sceneVersion, OnDownloading);
	}

	void OnDownloading(AssetBundleSystem.State state, float progress, AssetBundle bundle)
	{
		if (state == AssetBundleSystem.State.Downloading)
		{
			return;
		}

		OnClose();
		if (state == AssetBundleSystem.State.Succeeded && onDownloadComplete != null)
		{
			onDownloadComplete(data);
		}
	}

	public void Cancel()
	{
		AssetBundleSystem.Instance.Cancel(sceneName);
		OnClose();
	}
}
