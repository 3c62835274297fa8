using UnityEngine;

using DrareVo.Common;

public class PopupCrossPromotion : PopupBase<PopupCrossPromotion>
{
	[SerializeField] private UITexture texture;	// 크로스프로모션 텍스쳐

	private UIRoot mRoot;

	/// <summary>
	/// Starting at 0 makes the first Update always resize.
	/// </summary>
	private int screenWidth = 0;
	private int screenHeight = 0;

	// 이미지 크기가 내려오지 않으니 임시로 정의
	private float textureWidth = 800.0f;
	/// <summary>
	/// Ratio 480/800 = 0.6. Banners of any other shape are scaled to it.
	/// </summary>
	private float textureHight = 480.0f;

	/// <summary>
	/// 이미지를 셋팅한다.
	/// </summary>
	/// <returns><c>true</c>, if texture was set, <c>false</c> otherwise.</returns>
	/// <param name="tex">Tex.</param>
	public bool SetTexture(Texture2D tex)
	{
		if (this.texture == null || tex == null)
			return false;

		//이미지의 wrapMode 를 설정
		tex.wrapMode = TextureWrapMode.Clamp;

		this.texture.mainTexture = tex;
		this.texture.enabled = true;

		// 이미지 사이즈 셋팅
		this.UpdateTextureSize();
		return true;
	}

	private void Update()
	{
		// 화면 회전등의 이슈로 이미지 포지션을 다시 설정해야 한다.
		if (this.screenWidth != Screen.width || this.screenHeight != Screen.height)
		{
			this.screenWidth = Screen.width;
			this.screenHeight = Screen.height;

			// 이미지 사이즈 셋팅
			this.UpdateTextureSize();
		}
	}

	/// <summary>
	/// 이미지 사이즈를 업데이트 한다.
	/// </summary>
	private void UpdateTextureSize()
	{
		if (this.mRoot == null)
			this.mRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);

		// 디바이스 종횡비
		var viewRatio = (float) Screen.height / Screen.width;

		// 타겟 텍스쳐 종횡비
		var textureRatio = this.textureHight / this.textureWidth;

		// Needs a UIRoot parent. Sizes are in its virtual units and applied through localScale.
		var maximumHeight = this.mRoot.activeHeight;
		var maximumWidth = maximumHeight / viewRatio;

		// With activeHeight 720 on a 1920x1080 screen, viewRatio is 0.5625 < 0.6, so height
		// limits: (1200, 720). On a 1080x1920 screen it is 1.78, so width limits: 720/1.78 = 405,
		// giving (405, 243).
		if (viewRatio < textureRatio)
			this.texture.transform.localScale = new Vector3(maximumHeight / textureRatio, maximumHeight, 1);
		else
			this.texture.transform.localScale = new Vector3(maximumWidth, maximumWidth * textureRatio, 1);
	}

	/// <summary>
	/// 크로스 프로모션을 클릭했을 시
	/// </summary>
	private void OnClickCrossPromotion()
	{
		// android 일 때만 해당 앱으로 이동
		CommonTools.LaunchWebLink(CrossPromotion.Instance.PackageId,string.Empty);

		//팝영을 닫는다.
		base.OnClose();
	}

	/// <summary>
	/// 팝업을 닫는다.
	/// </summary>
	public override void OnClose()
	{
		// Clears the texture and id so IsEnableShow stays false afterwards.
		CrossPromotion.Instance.Reset();

		base.OnClose();
	}
}
