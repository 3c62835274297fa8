/*
 * Shows one notice row from a MeasurementRecord: Owner as title, Path as body, Size as a UTC time
 * shown in local time, Code choosing an icon and type label, and Count choosing full or faded
 * colors. OnClickConfirm toggles the row between its collapsed height and a height grown by the
 * body text, scrolls the parent draggable panel when the row lies too far outside its clip, and
 * sends ConfirmNotice on the first confirmation only.
 */
using App.Models;
using UnityEngine;

public class PopupNoticeItem : PopupItemBase
{
	[SerializeField]
	private UILabelEllipsis title;

	[SerializeField]
	private UILabel date;

	[SerializeField]
	private UILabel contents;

	[SerializeField]
	private UILabel noticeType;

	[SerializeField]
	private UISprite noticeBackground;

	[SerializeField]
	private UISprite noticeBackgroundOutline;

	[SerializeField]
	private UISprite upDownBackground;

	[SerializeField]
	private GameObject upDown;

	[SerializeField]
	private GameObject eventIcon;

	[SerializeField]
	private GameObject noticeIcon;

	[SerializeField]
	private GameObject maintenanceIcon;

	private UIDraggablePanel dragPanel;

	protected MeasurementRecord noticeInfo;

	private float basicBackgroundHeight;

	private bool onExpand;

	public MeasurementRecord NoticeInfo
	{
		get
		{
			return noticeInfo;
		}
		set
		{
			noticeInfo = value;
			// Slot becomes ItemKey, the key later sent with ConfirmNotice.
			ItemKey = noticeInfo.Slot;
			SetItem();
		}
	}

	protected override void SetItem()
	{
		title.text = noticeInfo.Owner;
		contents.text = noticeInfo.Path;
		date.text = CommonTools.ConverTimeToString(CommonTools.ConvertUTCtoLocalDateTime(noticeInfo.Size));
		// A Code other than N, M or E activates no icon and leaves the type label unchanged.
		switch (noticeInfo.Code)
		{
		case "N":
			noticeIcon.SetActive(true);
			noticeType.text = SettingSystem.Instance.Localize("Popup.Notice.TypeNotice");
			break;
		case "M":
			maintenanceIcon.SetActive(true);
			noticeType.text = SettingSystem.Instance.Localize("Popup.Notice.TypeMaintenance");
			break;
		case "E":
			eventIcon.SetActive(true);
			noticeType.text = SettingSystem.Instance.Localize("Popup.Notice.TypeEvent");
			break;
		}
		// Count 0 draws at full opacity; Count 1 fades text to alpha 0.4 and tints the arrow
		// background orange; any other value leaves colors unchanged.
		switch (noticeInfo.Count)
		{
		case 0:
			title.Label.color = new Color(1f, 1f, 1f, 1f);
			date.color = new Color(1f, 1f, 1f, 1f);
			upDownBackground.color = new Color(1f, 1f, 1f, 1f);
			noticeType.color = new Color(1f, 1f, 1f, 1f);
			break;
		case 1:
			title.Label.color = new Color(1f, 1f, 1f, 0.4f);
			date.color = new Color(1f, 1f, 1f, 0.4f);
			upDownBackground.color = new Color(1f, 0.6f, 0.26f, 0.4f);
			noticeType.color = new Color(1f, 1f, 1f, 0.4f);
			break;
		}
		// The current y scale is taken as the collapsed height that OnClickConfirm restores and
		// grows from, so this must run while the row is collapsed or the expanded height becomes
		// the base.
		basicBackgroundHeight = noticeBackground.transform.localScale.y;
	}

	private void Start()
	{
		dragPanel = NGUITools.FindInParents<UIDraggablePanel>(base.gameObject);
	}

	public void OnClickConfirm()
	{
		// Looks the panel up again when Start found none or has not yet run.
		if (dragPanel == null)
		{
			dragPanel = NGUITools.FindInParents<UIDraggablePanel>(base.gameObject);
		}
		if (dragPanel != null)
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(dragPanel.panel.transform, base.transform);
			Vector3 vector = dragPanel.panel.CalculateConstrainOffset(bounds.min, bounds.max);
			// CalculateConstrainOffset gives the shift needed to bring the row inside the panel's
			// clip; scrolling happens only when that shift exceeds the row's own height, e.g. a
			// row 80 high needing a 120 shift.
			if (Mathf.Abs(vector.y) > bounds.size.y)
			{
				Vector3 position = base.transform.position;
				Matrix4x4 worldToLocalMatrix = dragPanel.transform.worldToLocalMatrix;
				Vector3 vector2 = worldToLocalMatrix.MultiplyPoint3x4(position);
				vector2.x = base.transform.localPosition.x;
				vector2.z = base.transform.localPosition.z;
				// The row's position in panel space is negated as the spring target, keeping the
				// row's local x and z, so the panel moves the row toward the panel's origin with
				// strength 5.
				SpringPanel.Begin(dragPanel.gameObject, -vector2, 5f);
			}
		}
		// Collapsing restores the base height and the faded read colors used for Count 1, plus a
		// dim outline.
		if (onExpand)
		{
			noticeBackground.transform.localScale = new Vector3(noticeBackground.transform.localScale.x, basicBackgroundHeight, noticeBackground.transform.localScale.z);
			// The outline takes the background's x and z scale so both keep the same shape.
			noticeBackgroundOutline.transform.localScale = new Vector3(noticeBackground.transform.localScale.x, basicBackgroundHeight, noticeBackground.transform.localScale.z);
			onExpand = false;
			title.Label.color = new Color(1f, 1f, 1f, 0.4f);
			date.color = new Color(1f, 1f, 1f, 0.4f);
			upDownBackground.color = new Color(1f, 0.6f, 0.26f, 0.4f);
			noticeType.color = new Color(1f, 1f, 1f, 0.4f);
			noticeBackgroundOutline.color = new Color(1f, 1f, 1f, 0.1f);
		}
		else
		{
			// Expanded height is base plus the body's measured height times its y scale plus 30;
			// e.g. base 100, relativeSize.y 4 and scale 20 give 100 + 80 + 30 = 210.
			noticeBackground.transform.localScale = new Vector3(noticeBackground.transform.localScale.x, basicBackgroundHeight + contents.relativeSize.y * contents.transform.localScale.y + 30f, noticeBackground.transform.localScale.z);
			noticeBackgroundOutline.transform.localScale = new Vector3(noticeBackground.transform.localScale.x, basicBackgroundHeight + contents.relativeSize.y * contents.transform.localScale.y + 30f, noticeBackground.transform.localScale.z);
			onExpand = true;
			title.Label.color = new Color(1f, 1f, 1f, 1f);
			date.color = new Color(1f, 0.6f, 0.26f, 1f);
			upDownBackground.color = new Color(1f, 0.6f, 0.26f, 1f);
			noticeType.color = new Color(1f, 0.6f, 0.26f, 1f);
			noticeBackgroundOutline.color = new Color(0.78f, 0.4f, 0.08f, 1f);
		}
		// Only the first confirmation of an unread notice sets Count to 1 and reports ItemKey;
		// later clicks only toggle the size.
		if (noticeInfo.Count == 0)
		{
			noticeInfo.Count = 1;
			eventReceiver.SendMessage("ConfirmNotice", ItemKey);
		}
	}

	public void OnClick()
	{
		// Passes the row's click on to the upDown object's own OnClick handler.
		upDown.SendMessage("OnClick");
	}
}
