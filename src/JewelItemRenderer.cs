/*
 * Jewel inventory cell and inlay slot list. The cell's data setter shows the icon and the count
 * not yet inlaid; JewelInlayListView builds one slot cell per entry in the list given to
 * SetDataList.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class JewelItemRenderer : ItemRenderer {
	public JewelView jewelView;

	public Image iconImg;
	public Text numTxt;

	public override object data {
		get {
			return base.data;
		}
		set {
			base.data = value;
			Item item = value as Item;
			if (item != null) {
				System.Collections.Generic.List<JewelInlayData> jList = item.GetInlayDataList ();
				// For example num 5 with 2 inlay entries shows "3"; counts of 1 or less show
				// nothing.
				int n = jList != null ? item.num - jList.Count : item.num;
				numTxt.text = n > 1 ? n.ToString () : string.Empty;
				iconImg.sprite = item.GetIcon ();
			}
		}
	}

	public void OnClick() {
		jewelView.OnItemClick (data as Item);
	}
}


public class JewelInlayListView : ListView {
	public JewelData.Sort sort;

	private List<Item> dataList;
	public void SetDataList(List<Item> list) {
		dataList = list;
	}

	/// <summary>
	/// SetDataList must be called before the list asks for its count.
	/// </summary>
	protected override int GetItemCount ()
	{
		return dataList.Count;
	}

	protected override ItemRenderer ItemRenderForPosition (int position)
	{
		JewelInlayItemRenderer ir = CreateItemRenderer (string.Empty) as JewelInlayItemRenderer;
		ir.data = dataList [position];
		return ir;
	}
}
