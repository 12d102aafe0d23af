/*
 * Fragment tab of the bag. FragmentView lists owned fragments, tracks one selected cell and feeds
 * its item to FragmentInfo, which shows the card, owned versus needed count and compose price. A
 * compose click returns to FragmentView, which checks count and coins, plays the compose
 * animation, sends the compose request and on success updates coins and items, reloads the list
 * and shows the new card.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FragmentInfo : MonoBehaviour {
	public FragmentView fragmentView;

	public CardBig cardBig;
	public Text numTxt;
	public GameObject composeBtnObj;
	public Text composeBtnLabel;
	public Text composePriceTxt;

	private Item item;

	private void Awake() {
		composeBtnLabel.text = Language.GetStr ("FragmentPanel", "compose");
	}

	public void SetItem(Item item) {
		this.item = item;
		if (item != null) {
			composeBtnObj.SetActive (true);
			numTxt.gameObject.SetActive (true);
			cardBig.gameObject.SetActive (true);
			CardData data = item.GetFragmentData ().cardData;
			cardBig.Init (data);
			int needNum = Session.itemManager.GetComposeFragmentNeed ();
			int haveNum = item.num;
			string haveColorStr = "#FF8383FF";
			// The second color is used once enough fragments are owned; for example 3 owned of 5
			// needed keeps the first color and reads "3 / 5".
			if (haveNum >= needNum) {
				haveColorStr = "#83FF84FF";
			}
			numTxt.text = "<color="+haveColorStr+">"+haveNum+"</color> / " + needNum;
			int composePrice = Session.itemManager.GetComposePrice ();
			composePriceTxt.text = composePrice.ToString ();
		} else {
			composeBtnObj.SetActive (false);
			numTxt.gameObject.SetActive (false);
			cardBig.gameObject.SetActive (false);
		}
	}

	public Item GetItem() {
		return item;
	}

	public void OnComposeClick() {
		fragmentView.AttemptCompose (item);
	}
}

public class FragmentView : View {
	public BagPanel bagPanel;

	public FragmentInfo infoView;

	public Text bagTitleTxt;

	public ListView listView;


	public Animator newCardAnim;

	public ParticleSystem composePS;
	public ParticleSystem cardShowPS;

	public CardBig newCardBig;

	protected override void Awake ()
	{
		bagTitleTxt.text = Language.GetStr ("FragmentPanel", "title");
		listView.getItemCountDelegate = GetItemListCount;
		listView.itemRendererForPositionDelegate = ItemForPosition;
		itemList = new List<Item> ();
	}

	protected override void OnWillShow ()
	{
		CloseCardComposePanel ();
		Reload ();
	}

	/// <summary>
	/// Reselects the same list position after reloading, clamped to the last row; for example with
	/// row 4 selected and only 3 fragments left, row 2 is selected. With no fragments the info view
	/// is cleared.
	/// </summary>
	private void Reload() {
		List<ItemRenderer> itemRendererList = listView.GetItemRendererList ();
		int index = 0;
		// The position is read from the renderer list before listView.Reload runs.
		if (selectedItem != null) {
			index = itemRendererList.IndexOf (selectedItem);
		}
		itemList = Session.itemManager.GetItemList (Item.ItemType.Fragment);
		listView.Reload ();
		if (itemList.Count > 0) {
			if (index >= itemList.Count) {
				index = itemList.Count - 1;
			}
			Selected (itemRendererList[index] as FragmentItemRenderer);
		} else {
			Selected (null);
		}
	}

	private FragmentItemRenderer selectedItem;
	public void Selected(FragmentItemRenderer itemRenderer) {
		if (selectedItem != null) {
			selectedItem.Selected (false);
		}
		selectedItem = itemRenderer;
		if (itemRenderer == null) {
			infoView.SetItem (null);
		} else {
			selectedItem.Selected (true);
			infoView.SetItem (selectedItem.data as Item);
		}
	}

	public void AttemptCompose(Item item) {
		CardData cardData = item.GetFragmentData ().cardData;
		int needNum = Session.itemManager.GetComposeFragmentNeed ();
		int haveNum = item.num;
		// Both checks run on the client before any request is sent.
		if (haveNum < needNum) {
			AlertPanel.Show (Language.GetStr ("FragmentPanel", "notEnough"), AlertPanel.OK, null);
			return;
		}
		if (Session.myUserData.coin < Session.itemManager.GetComposePrice ()) {
			AlertPanel.Show ("not enough coins", AlertPanel.OK, null);
			return;
		}
		newCardAnim.gameObject.SetActive (true);
		newCardAnim.Play ("CardCompose", 0, 0);
		composePS.Play ();
		cardShowPS.Stop ();
		// The tab bar stays hidden while the compose overlay is up, until CloseCardComposePanel
		// restores it.
		bagPanel.SetNavTabVisible (false);
		ItemRequest.Compose (item.id).ResultEvent.AddListener (delegate(bool success, LitJson.JsonData json) {
			if(success) {
				int coin = JsonUtil.ToInt(json,"coin");
				LitJson.JsonData fragmentJson = json ["fragment"];
				LitJson.JsonData cardJson = json ["card"];
				Session.myUserData.coin = coin;
				Session.itemManager.SetItem (fragmentJson);
				// The response's card entry is stored and its item drives the newly shown card.
				Item cardItem = Session.itemManager.SetItem (cardJson);
				Reload ();

				newCardAnim.Play ("CardGot", 0, 0);
				newCardBig.Init (cardItem.GetCardData ());
				composePS.Stop ();
				cardShowPS.Play ();
			} else {
				// On failure the overlay is closed right away.
				CloseCardComposePanel();
			}
		});
	}

	public void CloseCardComposePanel() {
		newCardAnim.gameObject.SetActive (false);
		bagPanel.SetNavTabVisible (true);
	}

	private int GetItemListCount() {
		return itemList.Count;
	}

	private List<Item> itemList;

	private ItemRenderer ItemForPosition(int position) {
		// Each new cell starts deselected; Selected marks the chosen one.
		FragmentItemRenderer ir = listView.CreateItemRenderer (string.Empty) as FragmentItemRenderer;
		ir.data = itemList [position];
		ir.Selected (false);
		return ir;
	}
}
