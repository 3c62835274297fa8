using System;
using UnityEngine;

/// <summary>
/// One image download; yield it in a coroutine to wait until it ends, then LoadImage gives the
/// texture (null when the download failed). With cache set, the download may come from the cache.
/// </summary>
public class ImageCache : CustomYieldInstruction, IDisposable
{
	WWW www;

	public ImageCache(string url, bool cache)
	{
		www = cache ? WWW.LoadFromCacheOrDownload(url, 0) : new WWW(url);
	}

	public override bool keepWaiting
	{
		get { return !www.isDone; }
	}

	public Texture2D LoadImage()
	{
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
			return null;
		return www.texture;
	}

	public void Dispose()
	{
		www.Dispose();
	}
}
