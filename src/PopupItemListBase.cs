using System.Collections.Generic;
using UnityEngine;

public class PopupItemListBase<T, ItemKeyType> : DrareVo.Network.NmZalderenMono 
  where T : PopupItemBase<ItemKeyType>
{
	[SerializeField]
	protected UILabel infoText;
	[SerializeField]
	protected GameObject list;
	[SerializeField]
	protected UIDraggablePanel dragPanel;
	[SerializeField]
	protected GameObject itemPrefab;
	[SerializeField]
	protected GameObject loadingPrefab;

	protected UIGrid grid;
	protected UITable table;

	protected GameObject loadingObject;

	[SerializeField]
	protected Vector3 loadingPosition = new Vector3(0f, 0f, -10f);

	protected List<T> itemList = new List<T>();
	
	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
		for (int i = 0; i < itemList.Count; ++i)
		{
			DestroyImmediate(itemList[i].gameObject);
		}
		itemList.Clear();
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
		ShowLoading(false);
	}

	public void ShowLoading(bool show)
	{
		ShowLoading(show, loadingPosition);
	}

	public void ShowLoading(bool show, Vector3 position)
	{
		if (loadingPrefab == null)
		{
			return;
		}

		if (show)
		{
			if (loadingObject == null)
			{
				loadingObject = NGUITools.AddChild(gameObject, loadingPrefab);
				if (loadingObject == null)
				{
					return;
				}

				loadingObject.transform.localPosition = position;
			}
		}

		if (loadingObject != null)
		{
      CommonTools.SetActive(loadingObject, show);
		}
	}

	public T AddItem()
	{
		GameObject item = NGUITools.AddChild(list.gameObject, itemPrefab);
		if (item == null)
		{
			return null;
		}

		T script = item.GetComponent<T>();
		if (script == null)
		{
			return null;
		}

		script.Create(gameObject);
		itemList.Add(script);

		return script;
	}

	public bool RemoveItem(T item)
	{
		if (!itemList.Remove(item))
		{
			return false;
		}

		NGUITools.Destroy(item.gameObject);
		return true;
	}

	public T FindItem(ItemKeyType itemKey)
	{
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
			dragPanel.SetDragAmount(0f, 0f, false);
		}
	}

	public void OnWarning(string log)
	{
		#if UNITY_EDITOR
		Debug.LogWarning(log);
    #endif
	}
}

public class PopupItemListBase<T> : PopupItemListBase<T, int> where T : PopupItemBase<int>
{
}
