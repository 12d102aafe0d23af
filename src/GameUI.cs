/*
 * Switches between the registered screens in uiArr: Awake activates each and snaps it hidden, and
 * Show or ShowMultiple activates and shows the chosen screens while asking the rest to hide.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {
	public static GameUI instance;

	public string testAccount;

	public GameController gameController;
	public BattleUI battleUI;

	public BaseUI[] uiArr;

	void Awake() {
		instance = this;
		for(int i = 0; i < uiArr.Length; ++i) {
			uiArr[i].gameObject.SetActive(true);
			uiArr[i].Hidden();
		}
	}

	public void Show(BaseUI showUI) {
		for(int i = 0; i < uiArr.Length; ++i) {
			BaseUI ui = uiArr[i];
			if(ui == showUI) {
				ui.gameObject.SetActive(true);
				ui.Show();
			} else {
				// Hide returns at once for screens that are not displayed.
				ui.Hide();
			}
		}
	}

	public void ShowMultiple(BaseUI[] showUIs) {
		for (int i = 0; i < uiArr.Length; ++i) {
			BaseUI ui = uiArr [i];
			bool isContains = false;
			for (int j = 0; j < showUIs.Length; ++j) {
				if (ui == showUIs [j]) {
					isContains = true;
					break;
				}
			}
			if (isContains) {
				ui.gameObject.SetActive (true);
				ui.Show ();
			} else {
				ui.Hide ();
			}
		}
	}

	public Sprite[] qualityIconBorders;
	public Sprite[] qualityInfoBorders;
	public Color[] qualityColors;

	public static Sprite GetChestIcon(int chestLevel) {
		// Loads a sprite from Resources by level; level 2 loads "Textures/ChestIcon/2".
		return Resources.Load<Sprite> ("Textures/ChestIcon/" + chestLevel);
	}
}
