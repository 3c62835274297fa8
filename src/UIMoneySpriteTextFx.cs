using UnityEngine;

/// <summary>Money sprite text with an effect object shown while the money counts, when EnableFx is set.</summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Money Sprite Text Fx")]
public class UIMoneySpriteTextFx : UIMoneySpriteText
{
	[SerializeField]
	private GameObject fx;

	bool enableFx = false;

	public bool EnableFx
	{
		get { return enableFx; }
		set { enableFx = value; }
	}

	protected override void Update()
	{
		base.Update();

		CommonTools.SetActive(fx, enableFx && IsPlaying);
	}

	public override void Reset()
	{
		base.Reset();

		CommonTools.SetActive(fx, false);
	}
}
