/*
 * Bag screen whose tab bar is titled in Awake; showing the panel re-shows the view stack's current
 * view.
 */
using UnityEngine;

public class BagPanel : View {
	public ViewStack viewStack;
	public NavTab navTab;

	protected override void Awake ()
	{
		navTab.SetTitles (new string[]{ Language.GetStr ("JewelPanel", "tabLabel"), Language.GetStr ("FragmentPanel", "tabLabel") });
	}

	public void SetNavTabVisible(bool value) {
		// Hides by zero scale, so the tab bar object stays active.
		navTab.transform.localScale = value ? Vector3.one : Vector3.zero;
	}

	protected override void OnWillShow ()
	{
		if (viewStack.currentView != null) {
			viewStack.currentView.Show ();
		}
	}
}
