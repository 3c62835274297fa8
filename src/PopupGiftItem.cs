using UnityEngine;
using System.Collections;
using App.Models;

/// <summary>
/// One received gift in PopupGift. PresentInfo carries the gift: Width is the message serial (the
/// item key), Depth the gift type, Index the sender's usn, Name the sender, Start the time sent
/// and End the chips. Accepting sends ConfirmSomething to the list and plays the accept animation;
/// the row is deleted once both the answer and the animation are done (see PopupGift).
/// </summary>
public class PopupGiftItem : PopupItemBase
{
	public enum Status
	{
		None,
		ConfirmFinish,
		AniPlayFinish
	}

	[SerializeField]
	UILabelEllipsis nickName;

	[SerializeField]
	UILabel money;

	[SerializeField]
	UILabel date;

	[SerializeField]
	GameObject accept;

	[SerializeField]
	Animation acceptAni;

	LayoutItem presentInfo;

	public Status status = Status.None;

	/// <summary>True when the gift brings chips; the bonus gifts post to Facebook only then.</summary>
	public bool profitPlus;

	public LayoutItem PresentInfo
	{
		get { return presentInfo; }
		set
		{
			presentInfo = value;
			ItemKey = presentInfo.Width;
			profitPlus = presentInfo.End > 0;
			status = Status.None;
			SetItem();
		}
	}

	protected override void SetItem()
	{
		nickName.text = presentInfo.Name;
		money.text = CommonTools.MoneyFormat(presentInfo.End, MoneyType.Normal, true, false);
		date.text = CommonTools.ConverTimeToString(presentInfo.Start);
		accept.SetActive(true);
	}

	void OnClickAccept()
	{
		// The button goes away at once so the gift cannot be confirmed twice.
		accept.SetActive(false);
		eventReceiver.SendMessage("ConfirmSomething", presentInfo, SendMessageOptions.DontRequireReceiver);
		StartCoroutine("AcceptAni");
	}

	IEnumerator AcceptAni()
	{
		if (acceptAni != null)
		{
			acceptAni.Play();
			while (acceptAni.isPlaying)
				yield return null;
		}

		if (status == Status.ConfirmFinish)
			eventReceiver.SendMessage("DeleteItem", this, SendMessageOptions.DontRequireReceiver);
		else
			status = Status.AniPlayFinish;
	}
}
