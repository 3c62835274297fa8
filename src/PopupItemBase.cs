/*
 * List rows remember their owning popup through Create, and OnClickDelete sends it "DeleteItem"
 * with this row, which is ignored if nothing handles it.
 */
using UnityEngine;

public class PopupItemBase<T> : MonoBehaviour
{
	[SerializeField]
	public GameObject eventReceiver;

	public T ItemKey { get; set; }

	public virtual void Create(GameObject container)
	{
		eventReceiver = container;
	}

	protected virtual void SetItem()
	{
	}

	protected virtual void OnClickDelete()
	{
		if (eventReceiver != null)
		{
			eventReceiver.SendMessage("DeleteItem", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class PopupItemBase : PopupItemBase<int>
{
}
