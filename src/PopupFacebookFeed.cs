using UnityEngine;

/// <summary>
/// Offers to share a game result on Facebook: the result's text and money, and a share button
/// that publishes the feed of that kind (PublishFacebook.Feed).
/// </summary>
public class PopupFacebookFeed : PopupBase<PopupFacebookFeed>
{
	[SerializeField]
	UILabel message;

	[SerializeField]
	UILabel money;

	PublishFacebook.Index index = PublishFacebook.Index.NONE;

	public void Initialize(PublishFacebook.Index index, long reward)
	{
		this.index = index;
		message.text = SettingSystem.Instance.Localize("Popup.FacebookFeed." + index.ToString());
		money.text = CommonTools.MoneyFormat(reward, MoneyType.Normal, true, false);
	}

	void OnClickShare()
	{
		PublishFacebook.Feed(index);
		OnClose();
	}
}
