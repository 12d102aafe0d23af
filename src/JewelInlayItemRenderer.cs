/*
 * Inlay slot cell: an Item shows its icon, null shows the empty-slot image, and a click passes the
 * cell to JewelView.OnInlayItemClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelInlayItemRenderer : ItemRenderer {
	public JewelView jewelView;

	public JewelInlayListView listView;

	public Image iconImg;
	public Image borderImg;
	public Image emptyImg;

	public override object data {
		get {
			return base.data;
		}
		set {
			base.data = value;
			Item item = value as Item;
			if (item != null) {
				iconImg.enabled = true;
				iconImg.sprite = item.GetIcon ();
				emptyImg.enabled = false;
			} else {
				emptyImg.enabled = true;
				iconImg.enabled = false;
			}
		}
	}

	public void OnClick() {
		jewelView.OnInlayItemClick (this);
	}
}
