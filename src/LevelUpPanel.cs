/*
 * Level-up pop-up that is created, titled and shown in one call, with a sound on showing; closing
 * runs the caller's callback and then destroys the panel.
 */
using UnityEngine;

public class LevelUpPanel : Panel {
	private CallBackUtil.SimpleCallBack callBack;

	private void Awake() {
		Closed.AddListener (CloseComplete);
	}

	public override void Show ()
	{
		base.Show ();
		SoundManager.PlayEffect ("SE_LEVEL_UP");
	}

	private void CloseComplete() {
		if (callBack != null)
			callBack ();
		Destroy (gameObject);
	}

	public static LevelUpPanel Create(int oldLevel,int newLevel,CallBackUtil.SimpleCallBack callBack) {
		LevelUpPanel panel = GameObjectPool.Instantiate<LevelUpPanel> ("Prefabs/UI/LevelUpPanel");
		// For example levels 4 and 5 put 4 in place of %OLD% and 5 in place of %NEW% in the
		// language string.
		panel.titleTxt.text = Language.GetStr ("Public", "levelUp").Replace ("%OLD%", oldLevel.ToString()).Replace("%NEW%",newLevel.ToString());
		panel.callBack = callBack;
		PopUpManager.AddToCanvas (panel.gameObject);
		panel.Show ();
		return panel;
	}
}
