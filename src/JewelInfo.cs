/*
 * Detail view for a jewel, either one already inlaid (inlayData set) or one about to be inlaid,
 * with its icon, texts and sell price, and a put-down button only in the inlaid case.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelInfo : MonoBehaviour {
	public Image[] maskImgs;

	public Text titleTxt;
	public Image iconImg;
	public Text nameTxt;
	public Text descTxt;

	public GameObject putDownBtnObj;

	public Text putDownLabel;

	public Text sellLabel;
	public Image sellIcon;
	public Text sellPrice;

	private void Awake() {
		putDownLabel.text = Language.GetStr ("JewelPanel", "putDown");
		sellLabel.text = Language.GetStr ("Public", "sell");
	}

	public Item item;
	public JewelInlayData inlayData;

	public void SetJewel(Item item,JewelInlayData inlayData) {
		this.item = item;
		this.inlayData = inlayData;
		bool isOn = inlayData != null;
		// For a jewel not yet inlaid, the mask at index i is hidden when the jewel has the sort
		// whose code is i; an inlaid jewel keeps every mask shown.
		for(int i = 0; i < maskImgs.Length; ++i) {
			bool isUnmask = true;
			if(!isOn && item.ContainSort(EnumHelper.GetEnumByCode<JewelData.Sort>(i))){
				isUnmask = false;
			}
			maskImgs[i].gameObject.SetActive(isUnmask);
		}
		iconImg.sprite = item.GetIcon ();
		nameTxt.text = item.GetName ();
		descTxt.text = item.GetDesc ();
		putDownBtnObj.SetActive (isOn);
		titleTxt.text = isOn ? Language.GetStr ("JewelPanel", "infoTitle") : Language.GetStr("JewelPanel", "inlayTitle");

		sellPrice.text = Session.itemManager.GetPrice (Item.ItemType.Jewel, item.GetJewelData ().level).ToString ();
	}
}
