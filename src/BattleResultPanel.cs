/*
 * Shows the end-of-battle result popup. Create instantiates it, and Init spawns the self hero's
 * witch character, reports the win or loss to the server and shows the win or lose visuals.
 * ShowComplete plays the matching animation once the show transition ends. Close can be called
 * before the server replies: it records the click and only closes once a reply has arrived, and
 * the result callbacks finish a pending close themselves. On a win, Close also opens a
 * ChestOpenPanel and hands it the reward list built from the reply.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleResultPanel : Panel
{
    public GameObject winObj;
    /// <summary>
    /// Kept off in Init and turned on only in ShowComplete, so it starts after the show transition;
    /// losePSObj follows the same rule.
    /// </summary>
    public GameObject winPSObj;

    public GameObject loseObj;
    public GameObject losePSObj;

    public Transform charTrans;

    private WitchChar witchChar;
    private Player.Side winSide;
    /// <summary>
    /// Set true when the server replies, whether or not the request succeeded; Close calls
    /// base.Close only after this is true.
    /// </summary>
    private bool response;
    /// <summary>
    /// Records a close request made before the reply, so OnWinResult or OnLoseResult can complete
    /// it.
    /// </summary>
    private bool closeClicked;
    private List<RewardData> rewardList;

    [HideInInspector]
    public ChestOpenPanel chestOpenPanel;


    void Awake()
    {
        Shown.AddListener(ShowComplete);
        Closed.AddListener(CloseComplete);
    }

    public void Init(BattleController battleController)
    {
        // The witch id is read before RemoveWitch on the next line, so the result character still
        // gets the hero's witch.
        witchChar = WitchChar.NewInstance(battleController.GetPlayer(Player.Side.Self).hero.GetWitchId(), charTrans);
        battleController.GetPlayer(Player.Side.Self).hero.RemoveWitch();
        response = false;
        witchChar.state = WitchChar.State.BattleEnd;
        winSide = battleController.winSide;
        winPSObj.SetActive(false);
        losePSObj.SetActive(false);
        if (battleController.winSide == Player.Side.Self)
        {
            winObj.SetActive(true);
            loseObj.SetActive(false);
            MapLevel mapLevel = ConfigHelper.GetManager<MapLevelManager>().currentMapLevel;
            JsonData dropIds = mapLevel.GetDrop();
            // The drop ids come from the current map level; the reply goes to OnWinResult.
            BattleRequest.Win(battleController.battleId, mapLevel.GetId(), mapLevel.GetRootId(), dropIds).ResultEvent.AddListener(OnWinResult);
            SoundManager.PlayEffect("SE_STAGE_CLEAR");
        }
        else
        {
            winObj.SetActive(false);
            loseObj.SetActive(true);
            BattleRequest.Lose(battleController.battleId).ResultEvent.AddListener(OnLoseResult);
            SoundManager.PlayEffect("BGM_LOST");

        }
    }

    private void OnWinResult(bool success, JsonData json)
    {
        if (success)
        {
            // Rewards are added as coin, then exp, then one fragment per entry of "items";
            // ChestOpenPanel plays them back in this order.
            rewardList = new List<RewardData>();
            rewardList.Add(new CoinRewardData(JsonUtil.ToInt(json, "coin")));
            rewardList.Add(new ExpRewardData(JsonUtil.ToInt(json, "exp")));
            MapLevelManager mapLevelManager = ConfigHelper.GetManager<MapLevelManager>();
            MapLevel mapLevel = mapLevelManager.currentMapLevel;
            // The level is marked passed locally only after the server accepts the win.
            mapLevelManager.Pass(mapLevel.GetId());
            JsonData itemsJson = json["items"];
            for (int i = 0; i < itemsJson.Count; ++i)
            {
                rewardList.Add(new FragmentRewardData(itemsJson[i]));
            }
        }
        response = true;
        if (closeClicked)
        {
            Close();
        }

    }

    private void OnLoseResult(bool success, JsonData json)
    {
        response = true;
        if (closeClicked)
        {
            Close();
        }
    }

    void ShowComplete()
    {
        if (winSide == Player.Side.Self)
        {
            witchChar.PlayBoneAnim(WitchChar.BoneAnim.win, 1);
            winPSObj.SetActive(true);
        }
        else
        {
            witchChar.PlayBoneAnim(WitchChar.BoneAnim.lose, 1);
            losePSObj.SetActive(true);
        }
        
    }

    public override void Close()
    {
        closeClicked = true;
        // On a win the chest panel is created on the first close request, even before the reply;
        // the null check stops a second request from creating another.
        if (winSide == Player.Side.Self && chestOpenPanel == null)
        {
            chestOpenPanel = ChestOpenPanel.Create();
        }
        // Without a reply nothing closes yet; the result callback calls Close again, and this
        // branch then runs.
        if (response)
        {
            if(chestOpenPanel != null)
            {
                chestOpenPanel.SetDataList(rewardList);
            }
            base.Close();
        }
    }

    void CloseComplete()
    {
        Shown.RemoveAllListeners();
        Closed.RemoveAllListeners();
        chestOpenPanel = null;
        Destroy(gameObject);
    }

    public static BattleResultPanel Create(BattleController battleController)
    {
        BattleResultPanel battleResultPanel = GameObjectPool.Instantiate<BattleResultPanel>("Prefabs/Battle/BattleResultPanel", null);
        PopUpManager.AddToCanvas(battleResultPanel.gameObject);
        // Init runs before Show, so winSide and witchChar are set before ShowComplete reads them.
        battleResultPanel.Init(battleController);
        battleResultPanel.Show();
        return battleResultPanel;
    }
}
