/*
 * List cell for one fragment item: setting data shows the fragment card's background and character
 * sprites and the owned count, and clicks go to the FragmentView for selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class FragmentItemRenderer : ItemRenderer {
	public FragmentView fragmentView;

	public Image iconImg;
	public Image iconBgImg;
	public Text numTxt;

	public Image selectedImg;

	public override object data {
		get {
			return base.data;
		}
		set {
			base.data = value;
			Item item = value as Item;
			if(item != null) {
				CardData data = item.GetFragmentData().cardData;
				iconBgImg.sprite = data.GetBgSprite();
				iconImg.sprite = data.GetCharSprite();
				numTxt.text = item.num.ToString();
			}
		}
	}

	public void OnClick() {
		fragmentView.Selected (this);
	}

	public void Selected(bool value) {
		selectedImg.enabled = value;
	}
}
