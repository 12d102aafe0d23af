/*
 * Shows the bag's jewel list, one row of inlay slots per jewel sort, and the selected jewel's
 * info. Reload rebuilds all three from Session.itemManager and JewelManager, and the inlay and
 * sell handlers end with a Reload. The screen is therefore redrawn from those managers rather than
 * from local edits.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝珠界面：背包中的宝珠列表、各大分类的镶嵌槽和宝珠信息
/// </summary>
public class JewelView : View {
	/// <summary>
	/// Slots per sort; Reload builds this many entries for each inlay row.
	/// </summary>
	private const int INLAY_NUM = 3;

	public ListView listView;
	public JewelInlayListView[] inlayListViews;
	public JewelInfo jewelInfo;

	private List<Item> itemList;
	private Item selectedItem;

	/// <summary>
	/// Connects the list's count and renderer callbacks to itemList. The list starts empty so it
	/// can be queried before the first Reload.
	/// </summary>
	protected override void Awake ()
	{
		listView.getItemCountDelegate = GetItemListCount;
		listView.itemRendererForPositionDelegate = ItemForPosition;
		itemList = new List<Item> ();
	}

	protected override void OnWillShow ()
	{
		Reload ();
	}

	private void Reload() {
		itemList = Session.itemManager.GetItemList (Item.ItemType.Jewel);
		listView.Reload ();
		JewelManager jewelManager = ConfigHelper.GetManager<JewelManager> ();
		for (int i = 0; i < inlayListViews.Length; ++i) {
			JewelInlayListView inlayListView = inlayListViews [i];
			List<Item> inlayItems = new List<Item> ();
			for (int position = 0; position < INLAY_NUM; ++position) {
				// A missing inlay, or an item the manager cannot find, leaves null.
				// OnInlayItemClick treats a null slot as a place to inlay.
				JewelInlayData inlayData = jewelManager.GetInlayDataByPos (inlayListView.sort, position);
				inlayItems.Add (inlayData != null ? Session.itemManager.GetItem (inlayData.itemId) : null);
			}
			inlayListView.SetDataList (inlayItems);
			inlayListView.Reload ();
		}
		// The selection is kept while that jewel is still in the bag. Otherwise it falls back to
		// the first jewel, or to none, and then the info panel is hidden.
		if (!itemList.Contains (selectedItem)) {
			selectedItem = itemList.Count > 0 ? itemList [0] : null;
		}
		jewelInfo.gameObject.SetActive (selectedItem != null);
		if (selectedItem != null) {
			jewelInfo.SetJewel (selectedItem, null);
		}
	}

	public void OnItemClick(Item item) {
		selectedItem = item;
		jewelInfo.gameObject.SetActive (true);
		jewelInfo.SetJewel (item, null);
	}

	public void OnInlayItemClick(JewelInlayItemRenderer itemRenderer) {
		JewelInlayListView inlayListView = itemRenderer.listView;
		// The slot position is the renderer's index in its row, which matches the order in which
		// Reload filled the positions.
		int position = inlayListView.GetItemRendererList ().IndexOf (itemRenderer);
		JewelManager jewelManager = ConfigHelper.GetManager<JewelManager> ();
		Item item = itemRenderer.data as Item;
		// Tapping a filled slot takes its jewel out and selects it.
		if (item != null) {
			jewelManager.RemoveInlay (inlayListView.sort, position);
			selectedItem = item;
		} else if (selectedItem != null && selectedItem.ContainSort (inlayListView.sort) && GetFreeNum (selectedItem) > 0) {
			// Inlays only when the selected jewel fits this sort and still has a copy that is not
			// inlaid.
			jewelManager.AddInlay (selectedItem.id, inlayListView.sort, position);
		}
		Reload ();
	}

	public void OnSellClick() {
		Item item = jewelInfo.item;
		// On success, the server's coin total and updated item replace the local values before the
		// redraw; on failure nothing changes.
		ItemRequest.Sell (item.id, item.GetJewelData ().level).ResultEvent.AddListener (delegate(bool success, LitJson.JsonData json) {
			if (success) {
				Session.myUserData.coin = JsonUtil.ToInt (json, "coin");
				Session.itemManager.SetItem (json ["item"]);
				Reload ();
			}
		});
	}

	/// <summary>
	/// Counts the copies not yet inlaid: num 3 with 2 inlay records leaves 1 free. With no inlay
	/// list, every copy counts as free.
	/// </summary>
	private int GetFreeNum(Item item) {
		List<JewelInlayData> jList = item.GetInlayDataList ();
		return jList != null ? item.num - jList.Count : item.num;
	}

	private int GetItemListCount() {
		return itemList.Count;
	}

	private ItemRenderer ItemForPosition(int position) {
		JewelItemRenderer ir = listView.CreateItemRenderer (string.Empty) as JewelItemRenderer;
		ir.data = itemList [position];
		return ir;
	}
}
