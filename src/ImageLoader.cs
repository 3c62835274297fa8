using System.Collections;
using System.Collections.Generic;
using DrareVo.Common;
using UnityEngine;

/// <summary>
/// Downloads images by url once and keeps them. CheckImage tells whether the image is there yet;
/// when it is not, the download starts and every waiting receiver gets OnLoadImage(url) when it
/// ends (the dictionary then holds the texture, or null when the download failed).
/// </summary>
public class ImageLoader : ZalbeZaMono<ImageLoader>
{
	public Dictionary<string, Texture2D> dictionary = new Dictionary<string, Texture2D>();

	Dictionary<string, List<IImageCallback>> waiting = new Dictionary<string, List<IImageCallback>>();

	public bool CheckImage(string url, IImageCallback callback)
	{
		if (dictionary.ContainsKey(url))
		{
			callback.OnLoadImage(url);
			return true;
		}

		List<IImageCallback> callbacks;
		if (waiting.TryGetValue(url, out callbacks))
		{
			if (!callbacks.Contains(callback))
				callbacks.Add(callback);
			return false;
		}

		waiting[url] = new List<IImageCallback> { callback };
		StartCoroutine(Download(url));
		return false;
	}

	IEnumerator Download(string url)
	{
		using (ImageCache image = new ImageCache(url, true))
		{
			yield return image;
			dictionary[url] = image.LoadImage();
		}

		List<IImageCallback> callbacks = waiting[url];
		waiting.Remove(url);
		foreach (IImageCallback callback in callbacks)
		{
			// A receiver destroyed while waiting is skipped.
			if (callback is Object && (Object)callback == null)
				continue;
			callback.OnLoadImage(url);
		}
	}
}
