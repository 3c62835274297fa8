/*
 * Runs the slot lobby's horizontal banner carousel: one item is built per banner record from the
 * client data, the items are laid out on an NGUI grid, and the drag panel is auto-advanced on a
 * timer. For endless scrolling, copies of the last and first banners are placed before and after
 * the real ones, and Update jumps the panel by a whole set of banners whenever a copy comes fully
 * into view. Level and channel updates only refresh each item's minimum level. A new banner list
 * rebuilds everything and restarts the timer. Dragging pauses the timer until the drag ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SlotMachine.Lobby
{

public class SlotMachineLobbyBanner : PopupBaseItemList<SlotMachineLobbyBanner, SlotMachineLobbyBannerItem, App.Models.Size2D>
{
	// 로비 배너 갱신시간
	[SerializeField] private float updateDelay;
	// 드래그할 panel
	[SerializeField] private GameObject panelObject;
	// 현재 페이지 인디케이터
	[SerializeField] private SlotMachineLobbyIndicator indicator;
	// 배너 넘겨질때 효과
	[SerializeField] private AudioClip bannerFlip;

	/// <summary>
	/// Endless behaviour needs at least two banners. With one banner there is nothing to wrap, so
	/// the position maths below drop the extra one-banner offset.
	/// </summary>
	public bool EndlessScroll {
		get {
			return endlessScroll && (bannerCount > 1);
		}
	}

	/// <summary>
	/// Counts only the real banners. LoadItemInfo reads it before the two endless copies are added.
	/// </summary>
	private int	bannerCount = 0;
	private float bannerWidth = 0.0f;
	private int	currentBanner = 0;
	/// <summary>
	/// Last panel x that Update handled. Update refreshes the indicator and flip sound only when x
	/// differs from this.
	/// </summary>
	private float oldListPanelPosX = 0.0f;

	private List<Transform> bannerItemList = new List<Transform>();
	private bool endlessScroll = true;

	private Coroutine updateCoroutine = null;

	private GameObject	endlessStart;
	private GameObject	endlessEnd;

	protected override void Awake()
	{
		base.Awake();

		// add event listener
		DataPool.MyInfo.Instance.onLevel += OnUpdateLevel;
		DataPool.ClientInfo.Instance.onUpdateChannelInfoList += OnUpdateChannel;
		DataPool.ClientInfo.Instance.onUpdateSlotLobbyBannerInfoList += OnUpdateSlotLobbyBannerInfo;

		// 드래그 할 목표 Object
		if (panelObject == null) return;

		// 드래그 가능한 Panel Check
		if (dragPanel == null)
			return;

		// 드래그 가능한 Panel 에 배치되어 있는 GameObject 의 Grid Component Check
		grid = list.GetComponent<UIGrid>();
		if (grid == null)
			return;

		dragPanel.onDragging	+= OnDragging;
		dragPanel.onDragFinished += OnDragFinished;

		LoadItemInfo();
	}

	protected override void OnDestroy()
	{
		if (DataPool.MyInfo.IsActive)
			DataPool.MyInfo.Instance.onLevel -= OnUpdateLevel;

		if (DataPool.ClientInfo.IsActive)
		{
			DataPool.ClientInfo.Instance.onUpdateChannelInfoList -= OnUpdateChannel;
			DataPool.ClientInfo.Instance.onUpdateSlotLobbyBannerInfoList -= OnUpdateSlotLobbyBannerInfo;
		}

		base.OnDestroy();
	}

	/// <summary>
	/// Rebuild order matters: the old endless copies and every banner child, including ones already
	/// under the grid, are removed first. Banners are then created and repositioned, bannerCount
	/// and width are read, and only after that are the endless copies added.
	/// </summary>
	private void LoadItemInfo()
	{
		if (itemList.Count > 0)
			Clear();

		if (endlessScroll)
			ResetEndlessScroll();

		SlotMachineLobbyBannerItem[] childItem = grid.GetComponentsInChildren<SlotMachineLobbyBannerItem>(true);
		for (int i = 0; childItem != null && i < childItem.Length; ++i)
			NGUITools.Destroy(childItem[i].gameObject);

		List<App.Models.Transfer> bannerInfoList = DataPool.ClientInfo.Instance.SlotLobbyBannerInfoList.ToList();
		for (int i = 0; bannerInfoList != null && i < bannerInfoList.Count; ++i)
		{
			SlotMachineLobbyBannerItem go = AddItem();
			// Names are zero-padded so a name sort follows Attempts order. For example, Attempts 1
			// gives "item.000".
			go.name = string.Format("item.{0:D3}", bannerInfoList[i].Attempts-1);
			go.ItemInfo = bannerInfoList[i];
		}

		if (grid != null) grid.Reposition();

		bannerCount = grid.transform.childCount;
		bannerWidth = grid.cellWidth;

		if (indicator != null)	indicator.Init(bannerCount);
		if (endlessScroll) SetEndlessScroll();
	}

	private void OnUpdateLevel(int level)
	{
		OnUpdateMachines();
	}

	private void OnUpdateChannel(LinkedList<App.Models.Entry2> channelList)
	{
		OnUpdateMachines();
	}

	private void OnUpdateSlotLobbyBannerInfo(LinkedList<App.Models.Transfer> slotLobbyInfoList)
	{
		Clear();

		LoadItemInfo();

		// Restart auto-advance so it picks up the new banner count.
		if (isActiveAndEnabled)
		{
			OnDisable();
			OnEnable();
		}

		OnUpdateMachines();
	}

	public override SlotMachineLobbyBannerItem FindItem(App.Models.Size2D itemKey)
	{
		return itemList.Find(item => CommonTools.RoomPrefixEquals(item.ItemKey, itemKey));
	}

	protected override void Start()
	{
		base.Start();

		if (panelObject == null)
			return;

		// Applies the channels' level limits to the banners that were just created.
		OnUpdateMachines();

		if (EndlessScroll)
			dragPanel.MoveRelative(new Vector3(-bannerWidth, 0.0f, 0.0f));
	}

	protected override void OnEnable()
	{
		if (updateCoroutine == null)
			updateCoroutine = StartCoroutine(UpdateBanner());
	}

	protected override void OnDisable()
	{
		if (updateCoroutine != null)
		{
			StopCoroutine(updateCoroutine);
			updateCoroutine = null;
		}
	}

	private void OnDragging(Vector3 offset)
	{
		// Each item's OnDisable also hides its lock animation while the user drags.
		OnDisable();
		for (int i = 0; i < itemList.Count; ++i)
			itemList[i].OnDisable();
	}

	private void OnDragFinished()
	{
		// Restarting the coroutine also restarts the full updateDelay wait before the next
		// auto-advance.
		OnEnable();
	}

	void Update()
	{
		if (EndlessScroll)
		{
			// Example with width 600 and 3 banners: real banners sit at x -600, -1200 and -1800,
			// with copies at 0 and -2400. Reaching 0 jumps to -1800, and reaching -2400 jumps to
			// -600. The 0.01 nudge makes the next frame see a change and refresh the indicator.
			if (panelObject.transform.localPosition.x >= -0.001f)
			{
				dragPanel.MoveRelative(new Vector3(-bannerWidth*bannerCount, 0.0f, 0.0f));
				oldListPanelPosX = panelObject.transform.localPosition.x - 0.01f;
			}
			else if (panelObject.transform.localPosition.x <= -bannerWidth * (bannerCount + 1) + 0.001f)
			{
				dragPanel.MoveRelative(new Vector3( bannerWidth*bannerCount, 0.0f, 0.0f));
				oldListPanelPosX = panelObject.transform.localPosition.x + 0.01f;
			}
		}

		if (indicator != null)
		{
			if (panelObject.transform.localPosition.x != oldListPanelPosX)
			{
				// The page is 0 at the first real banner. It becomes -1 or bannerCount while a
				// copy is visible, and the indicator handles those values.
				indicator.UpdateIndicator((panelObject.transform.localPosition.x + (EndlessScroll ? bannerWidth : 0.0f)) / -bannerWidth);
				
				if (bannerFlip != null)
				{
					// Rounds both positions to the nearest slot, so the sound plays once each time
					// the view crosses a half-banner boundary.
					if (Mathf.FloorToInt(oldListPanelPosX / -bannerWidth + 0.5f) != Mathf.FloorToInt(panelObject.transform.localPosition.x / -bannerWidth + 0.5f))
					    SoundSystem.Instance.PlaySound(bannerFlip, 0.0f, false, false);
				}

				oldListPanelPosX = panelObject.transform.localPosition.x;
			}
		}
	}

	SlotMachineLobbyBannerItem FindBanner(uint ssn, uint category)
	{
		// The key pairs a channel id (Width) with its flags (Height), the same way items build
		// their keys from SSN and Category.
		App.Models.Size2D key = new App.Models.Size2D();
		key.Width = ssn;
		key.Height = category;
		SlotMachineLobbyBannerItem item = FindItem(key);

		return item;
	}

	protected void OnUpdateMachines()
	{
		foreach (App.Models.Entry2 channel in DataPool.ClientInfo.Instance.ChannelInfoList)
		{
			SlotMachineLobbyBannerItem banner = FindBanner(channel.Id, channel.Flags);
			if (banner != null)
			{
				banner.MinLevel = channel.Level;
			}
		}
	}

	/// <summary>
	/// The loop exists only if two or more banners are present when the coroutine starts. Otherwise
	/// it ends at once and is not restarted until it is disabled and enabled again.
	/// </summary>
	IEnumerator UpdateBanner()
	{
		if (bannerCount >= 2)
		{
			Vector3 newPosition = panelObject.transform.localPosition;
			float colliationTime = 0;

			while (true)
			{
				yield return new WaitForSeconds(updateDelay);

				// Turns the panel x into a real banner index. Example: x -1200 gives 2, minus 1
				// for the leading copy, which is index 1.
				currentBanner = Mathf.FloorToInt(panelObject.transform.localPosition.x / -bannerWidth);
				if (EndlessScroll)
					--currentBanner;

				// Continuing the example: index 2 is below 3, so the target is 2 * -600 - 600 =
				// -1800.
				if (++currentBanner < bannerCount)
				{
					newPosition.x = currentBanner * -bannerWidth - (EndlessScroll ? bannerWidth : 0.0f);
					colliationTime = 13.0f;
				}
				else
				{
					// When scrolling endlessly, the panel springs onto the trailing copy of the
					// first banner (-2400 in the example), and Update then wraps it. Without
					// endless scrolling it springs back to 0.
					newPosition.x = EndlessScroll ? currentBanner * -bannerWidth - bannerWidth : 0.0f;
					if (currentBanner > 1 || EndlessScroll)
						colliationTime = 6.0f;
					else
						colliationTime = 13.0f;

					currentBanner = 0;
				}

				// The value set above is passed as SpringPanel.Begin's third argument.
				SpringPanel sp = SpringPanel.Begin(panelObject, newPosition, colliationTime);
			}
		}
	}

	private void ResetEndlessScroll()
	{
		if (endlessStart != null)
			DestroyImmediate(endlessStart);
		
		if (endlessEnd != null)
			DestroyImmediate(endlessEnd);

		endlessStart = endlessEnd = null;
	}

	private void SetEndlessScroll()
	{
		if (grid == null)
			return;

		if (bannerCount < 2)
			return;
		
		bannerItemList.Clear();
		for (int i = 0; i < grid.transform.childCount; ++i)
			bannerItemList.Add(grid.transform.GetChild(i));

		// Sorting by name puts the lowest and highest "item.NNN" names at the ends, and those two
		// banners are the ones copied.
		bannerItemList.Sort(UIGrid.SortByName);

		if (endlessStart == null)
		{
			SlotMachineLobbyBannerItem startBanner = bannerItemList[0].gameObject.GetComponent<SlotMachineLobbyBannerItem>();
			endlessStart = GameObject.Instantiate(startBanner.gameObject) as GameObject;
			endlessStart.GetComponent<SlotMachineLobbyBannerItem>().ItemInfo = startBanner.ItemInfo;
			// "z" sorts after, and "a" before, every "item." name. A name sort therefore places
			// this copy after the last real banner and the "a" copy before the first.
			endlessStart.name = "z";
			endlessStart.transform.parent = grid.transform;
			endlessStart.transform.localPosition = Vector3.zero;
			endlessStart.transform.localScale = Vector3.one;
		}

		if (endlessEnd == null)
		{
			SlotMachineLobbyBannerItem endBanner = bannerItemList[bannerItemList.Count - 1].gameObject.GetComponent<SlotMachineLobbyBannerItem>();
			endlessEnd = GameObject.Instantiate(endBanner.gameObject) as GameObject;
			endlessEnd.GetComponent<SlotMachineLobbyBannerItem>().ItemInfo = endBanner.ItemInfo;
			endlessEnd.name = "a";
			endlessEnd.transform.parent = grid.transform;
			endlessEnd.transform.localPosition = Vector3.zero;
			endlessEnd.transform.localScale = Vector3.one;
			endlessEnd.GetComponent<SlotMachineLobbyBannerItem>().ItemInfo = bannerItemList[bannerItemList.Count - 1].gameObject.GetComponent<SlotMachineLobbyBannerItem>().ItemInfo;
		} 

		grid.Reposition();
	}
}

}
