using System.Collections.Generic;
using UnityEngine;

public class PopupBaseItemList<T, I, K> : PopupBase<T>
	where T : DrareVo.Network.NmZalderenMono
	where I : PopupItemBase<K>
{
	[SerializeField]
	protected UILabel infoText;
	[SerializeField]
	protected GameObject list;
	[SerializeField]
	protected UIDraggablePanel dragPanel;
	[SerializeField]
	protected GameObject itemPrefab;

	protected UIGrid grid;
	protected UITable table;

	protected List<I> itemList = new List<I>();

	public I AddItem()
	{
		GameObject item = NGUITools.AddChild(list.gameObject, itemPrefab);
		if (item == null)
		{
			return null;
		}

		I script = item.GetComponent<I>();
		if (script == null)
		{
			return null;
		}

		// Makes this popup the target of the item's DeleteItem message.
		script.Create(gameObject);
		itemList.Add(script);

		return script;
	}

	public bool RemoveItem(I item)
	{
		// Only tracked items are destroyed; any other item returns false and stays in the scene.
		if (!itemList.Remove(item))
		{
			return false;
		}

		NGUITools.Destroy(item.gameObject);
		return true;
	}

	public virtual I FindItem(K itemKey)
	{
		// Returns the first matching item, or null if none match.
		return itemList.Find((item) => { return item.ItemKey.Equals(itemKey); });
	}

	public void Clear()
	{
		for (int i = 0; i < itemList.Count; ++i)
		{
			NGUITools.Destroy(itemList[i].gameObject);
		}
		itemList.Clear();

		if (dragPanel != null)
		{
			// Scrolls the emptied panel back to its start.
			dragPanel.SetDragAmount(0f, 0f, false);
		}
	}
}

public class PopupBaseItemList<T, I> : PopupBaseItemList<T, I, int> where T : DrareVo.Network.NmZalderenMono where I : PopupItemBase<int>
{
}
