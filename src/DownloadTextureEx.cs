/*
 * Shows a remote image in the UITexture on the same object. LoadImage hides the widget and
 * registers this component with ImageLoader for the url. OnLoadImage then reads the texture from
 * ImageLoader's dictionary and shows it on a per-instance material, which OnDestroy disposes of.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class DownloadTextureEx : MonoBehaviour, IImageCallback
{
	public string url = "http://www.yourwebsite.com/logo.png";

	private Material mMat;
	private Texture2D mTex;

	void Start ()
	{
		// Start downloading the image
		LoadImage();
	}

	void OnDestroy ()
	{
		if(null != mMat)
		{
			Destroy(mMat);
		}
	}

	public void LoadImage()
	{
		if(!string.IsNullOrEmpty(url))
		{
			// The widget stays hidden until OnLoadImage finds a non-null texture for this url.
			this.GetComponent<UITexture>().enabled = false;
			bool rtn = ImageLoader.Instance.CheckImage(url, this);
		}
	}

	public void LoadImage(string url)
	{
		this.url = url;
		LoadImage();
	}

	public void OnLoadImage(string url)
	{
		if (ImageLoader.Instance.dictionary.TryGetValue(url, out mTex))
		{
			if (mTex != null)
			{
				UITexture uiTex = this.GetComponent<UITexture>();
				if(null == uiTex.material)
				{
					// A copy of the existing material, or a new one, keeps the texture assignment
					// from affecting other widgets that share the material.
					mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
				}
				else
				{
					mMat = new Material(uiTex.material);
				}
				uiTex.material = mMat;
				mTex.wrapMode = TextureWrapMode.Clamp;
				mMat.mainTexture = mTex;
				uiTex.MakePixelPerfect();
				uiTex.enabled = true;
			}
		}
	}
}
