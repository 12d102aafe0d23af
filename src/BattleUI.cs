/*
 * Battle screen that registers itself as a static instance in Awake and re-raises
 * OnShowBoardComplete and OnShowComplete calls as GameEvents for listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUI : BaseUI {
	private static BattleUI instance;
	public TileSelection tileSelection;
	public BattleDragTip dragTip;

	public CardShowContainer cardShowContainer;

	public RectTransform vortexRectTrans;
	public ParticleSystem vortexPS;

	public BattleAPFireBallContainer fireBallContainer;

	public Hero myHero;
	public Hero enemyHero;

	private void Awake() {
		// The last BattleUI to awake is the one GetInstance returns.
		instance = this;
	}

	private void OnDestroy() {
	}

	public static BattleUI GetInstance() {
		return instance;
	}

	public static void AddMessage(string message) {
	}

	public void Play(string anim) {
		// Plays the named state on layer 0 from its start.
		animator.Play (anim, 0, 0);
	}

	public GameEvent ShowBoardCompleteEvent = new GameEvent();
	public GameEvent ShowCompleteEvent = new GameEvent();
	public GameEvent ShowValueCompleteEvent = new GameEvent();

	public void OnShowBoardComplete() {
		ShowBoardCompleteEvent.Invoke ();
	}

	public void OnShowComplete() {
		ShowCompleteEvent.Invoke ();
	}
}
