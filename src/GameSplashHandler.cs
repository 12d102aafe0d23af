/*
 * Drives startup: it logs in with the last saved user id and the device id, loads the returned
 * user, item, time, map and jewel data, then hands over to the main UI. With the splash screen
 * shown, fixed updates start login once the panel is visible, move the bar to half while waiting
 * and to full after login, and closing the panel switches state. With the splash skipped, login
 * starts in Begin and a successful reply switches state directly.
 */
using UnityEngine;
using UnityEngine.Events;
using LitJson;

/// <summary>
/// 游戏启动流程
/// 包括登录和加载必要资源
/// </summary>
public class GameSplashHandler : GameHandler
{
    public enum State {
        None,
        Login,
        LoggedIn,
        Done,
    }

    private SplashPanel splashPanel;
    private GameController gameController;
    /// <summary>
    /// Moves through None, Login, LoggedIn and Done in that order; Done keeps the panel from being
    /// closed a second time.
    /// </summary>
    private State state;
    private float targetProgress;

    public GameSplashHandler() { }

	public override void Begin(GameController gameController)
    {
        this.gameController = gameController;
        if (GameConfig.skipSplashScreen) {
            Login();
        } else {
            state = State.None;
            splashPanel = SplashPanel.Create();
            splashPanel.barTxt.text = Language.GetStr("Public", "loading");
            splashPanel.bar.fillAmount = 0;
            splashPanel.Closed.AddListener(OnPanelClosed);
            SoundManager.PlayBackground("main");
        }
    }

    public override void HandleFixedUpdate(GameController gameController)
    {
        if (splashPanel != null && splashPanel.IsShown()) {
            if (state == State.None) {
                state = State.Login;
                targetProgress = 0.5f;
                Login();
            }
            // The panel closes only after the bar has reached the full target set by a successful
            // login.
            if (splashPanel.MoveProgress(targetProgress)) {
                if (state == State.LoggedIn) {
                    state = State.Done;
                    splashPanel.Close();
                }
            }
        }
    }

    void Login() {
        UserRequest request = UserRequest.Login(Session.GetLastLoginUserId(), SystemInfo.deviceUniqueIdentifier, "taptap");
        request.ResultEvent.AddListener(OnLogin);
    }

    void OnLogin(bool success, JsonData json) {
        if(success) {
            Session.myUserData.Init(json["user"]);
            Session.itemManager.Init(json["items"]);
            Session.itemManager.InitPrice(json["price"]);
            Session.itemManager.InitCompose(json["compose"]);
            // Each section of the reply fills its own manager, and the user id is saved last,
            // after the user data that supplies it has loaded.
            GameTime.SetSyncDateTime(JsonUtil.ToString(json, "ts"));
            ConfigHelper.GetManager<MapLevelManager>().InitPassed(json["map_level"]);
            JewelManager jewelManager = ConfigHelper.GetManager<JewelManager>();
            jewelManager.InitInlay();
            jewelManager.ParseBuyJson(json["jewel"]);
            Session.SaveLoginUserId();
            state = State.LoggedIn;
            targetProgress = 1;
            // Without a splash panel nothing else would change state, so the game moves straight
            // to the main UI here.
            if (GameConfig.skipSplashScreen) {
                gameController.SetState(GameController.State.MainUI);
            }
        }
    }

    private void OnPanelClosed() {
        GameObject.Destroy(splashPanel.gameObject);
        gameController.SetState(GameController.State.MainUI);
    }
    
	public override void End(GameController gameController)
    {
        // When tutorials are on and the first map level is not passed yet, adds the tutorial
        // component and sets the navigation tab to the battle tab.
        if (!GameConfig.skipTutorial) {
            if (!ConfigHelper.GetManager<MapLevelManager>().IsFirstLevelPassed()) {
                gameController.gameObject.AddComponent<TutorialManager>();
                gameController.mainUI.navTab.navTabIndex = MainNavTab.TabName.Battle.GetHashCode();
            }
        }
        this.gameController = null;
        splashPanel = null;
    }
}
