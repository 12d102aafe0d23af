/*
 * Pooled visual effects are configured from XML rows, spawned at a point or flown between
 * transforms, and returned to the pool when they end, while the game's top-level flow runs as a
 * state machine whose handlers are created by name. Effect.Create looks up EffectData through
 * EffectManager, takes an instance from GameObjectPool, copies speed settings in Init, and Play
 * then picks the per-tick movement routine. OnEnd fires the hit and end events, clears their
 * listeners, unregisters moving effects from EffectManager and recycles the object. GameController
 * forwards Update and FixedUpdate to the current state's handler and ends the old handler before
 * beginning the new one. The battle-load handler feeds card data to the battle controller and
 * advances to BattleShow or Battle, while the battle handler pauses ticking during the quit
 * prompt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Carries the Effect that raised it, so one listener can serve several effects.
/// </summary>
public class EffectEvent : UnityEvent<Effect>
{

}

/// <summary>
/// 特效
/// </summary>
public class Effect : MonoBehaviour
{
    /// <summary>
    /// EffectData.Init prepends this to every prefab path; for example, id "Heal" with no path
    /// attribute becomes "Prefabs/Effects/Heal".
    /// </summary>
    public const string PATH_ROOT = "Prefabs/Effects/";

    /// <summary>
    /// Raised by OnHit, and through OnEnd when endHit is YES; OnEnd strips all listeners, so a
    /// pooled instance starts with none.
    /// </summary>
    public EffectEvent HitEvent = new EffectEvent();
    public EffectEvent EndEvent = new EffectEvent();

    /// <summary>
    /// Set by Init inside CreateById; Play and OnEnd read it, so Init must run before Play.
    /// </summary>
    private EffectData data;

    /// <summary>
    /// Read on every movement tick and set to null on arrival.
    /// </summary>
    private Transform target;
    /// <summary>
    /// Card on the target transform, if any; LineMove ends early once it is dead.
    /// </summary>
    private Card targetCard;
    /// <summary>
    /// Above zero means a timed effect that ends after this many GameTime seconds; zero means the
    /// effect moves until it arrives.
    /// </summary>
    private float duration;
    private float startTime;
    /// <summary>
    /// Guards OnEnd so the hit, events and recycle happen once per Play; Play clears it again for
    /// reuse.
    /// </summary>
    private bool _isEnd;

    private float speed;
    private float speedAcc;
    private float maxSpeed;

    private float rotateSpeed;
    private float rotateAcc;
    private float rotateMax;

    /// <summary>
    /// Speed of the initial sideways or backward push that missiles get; it decays to zero.
    /// </summary>
    private float negSpeed = 0f;
    private Vector3 negForward;

    private Animator animator;
    private ParticleSystem ps;

    /// <summary>
    /// Chosen in Play: LineMove, MissileMove, or null for effects that stay still.
    /// </summary>
    private CallBackUtil.SimpleCallBack updateDelegate;

    /// <summary>
    /// Falls back to a child particle system so that prefabs with particles below the root are
    /// still played and stopped.
    /// </summary>
    protected virtual void Awake()
    {
        animator = GetComponent<Animator>();
        ps = GetComponent<ParticleSystem>();
        if (ps == null)
        {
            ps = GetComponentInChildren<ParticleSystem>();
        }
    }

    public Transform GetTarget()
    {
        return target;
    }

    /// <summary>
    /// A zero acceleration starts the effect at full speed, because MoveTowards with a zero step
    /// would never raise it. For example, acc 0 and maxSpeed 10 give speed 10 at once, while acc 5
    /// starts at data.speed and climbs by 5 per second. Rotation follows the same rule. The sound
    /// plays here, at creation, rather than in Play.
    /// </summary>
    private void Init(EffectData data)
    {
        this.data = data;
        this.duration = data.duration;
        this.speedAcc = data.acc;
        this.maxSpeed = data.maxSpeed;
        if (data.acc == 0f)
        {
            this.speed = data.maxSpeed;
        }
        else
        {
            this.speed = data.speed;
        }
        this.rotateMax = data.rotateMax;
        this.rotateAcc = data.rotateAcc;
        if (data.rotateAcc == 0f)
        {
            this.rotateSpeed = data.rotateMax;
        }
        else
        {
            this.rotateSpeed = data.rotate;
        }

        if (!StringUtil.Empty(data.sound))
        {
            SoundManager.PlayEffect(data.sound);
        }
    }

    /// <summary>
    /// Resets the start time and end flag, so a pooled instance can run again from the start.
    /// </summary>
    public void Play()
    {
        if (!StringUtil.Empty(this.data.birthEffectId))
        {
            Effect.Create(this.data.birthEffectId, transform.position);
        }

        this.startTime = GameTime.time;
        this._isEnd = false;
        switch (data.effectType)
        {
            case EffectData.EffectType.LineMove:
                this.updateDelegate = LineMove;
                break;
            case EffectData.EffectType.MissileMove:
                this.updateDelegate = MissileMove;
                // The missile's forward speed starts at zero and builds up while the push fades;
                // with zero acceleration it starts at maxSpeed.
                this.speed = this.speedAcc == 0f ? this.maxSpeed : 0f;
                this.negSpeed = data.speed;
                // The push starts pointing away from the target.
                this.negForward = (transform.position - target.transform.position).normalized;

                Vector3 forward = (target.transform.position - transform.position).normalized;
                // The push is then turned by a random angle of up to 60 degrees relative to the
                // target direction, so launch paths vary from missile to missile.
                negForward = Vector3.RotateTowards(negForward, forward, Mathf.Deg2Rad * Random.Range(-60f, 60f), 0f);
                break;
            default:
                this.updateDelegate = null;
                break;
        }
        if (animator != null)
        {
            // Restarts layer 0 from time zero, so a reused instance does not resume mid-animation.
            animator.Play(0, 0, 0f);
        }
        if (ps != null)
        {
            ps.Play(true);
        }
    }

    /// <summary>
    /// Timed effects only watch the clock, and movement runs only when duration is zero. For
    /// example, with duration 0.5 and a start at 3.0, OnEnd fires on the first tick after 3.5.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (this.duration > 0)
        {
            float time = GameTime.time - startTime;
            if (time > this.duration)
            {
                OnEnd();
            }
        }
        else
        {
            if (this.updateDelegate != null)
            {
                this.updateDelegate();
            }
        }
    }

    private void LineMove()
    {
        // Speed ramps toward its cap, and each tick moves the effect at most speed × deltaTime
        // toward the target. The effect ends within 0.01 units of the target or when the target
        // card dies, and the references are then released.
        this.speed = Mathf.MoveTowards(this.speed, this.maxSpeed, this.speedAcc * GameTime.deltaTime);
        Vector3 position = Vector3.MoveTowards(transform.position, this.target.position, GameTime.deltaTime * this.speed);
        transform.position = position;
        if (Vector3.Distance(this.target.position, position) < 0.01f || (targetCard!=null && targetCard.IsDead()))
        {
            OnEnd();
            this.target = null;
            targetCard = null;
        }
    }

    private void MissileMove()
    {
        Vector3 dir = (this.target.transform.position - transform.position).normalized;
        // The push and the forward speed both change by speedAcc per second. For example, with
        // push 6 and acc 4, after one second the push is 2 and the forward speed is 4.
        this.negSpeed = Mathf.MoveTowards(this.negSpeed, 0, speedAcc * GameTime.deltaTime);
        if (this.negSpeed > 0)
        {
            transform.position += this.negForward * this.negSpeed * GameTime.deltaTime;
        }
        this.speed = Mathf.MoveTowards(this.speed, this.maxSpeed, speedAcc * GameTime.deltaTime);
        transform.position = Vector3.MoveTowards(transform.position, this.target.position, this.speed * GameTime.deltaTime);
        if (Vector3.Distance(target.position, transform.position) < 0.01f)
        {
            OnEnd();
            this.target = null;
            targetCard = null;
        }
    }

    /// <summary>
    /// The hit effect spawns at the current position before listeners are told.
    /// </summary>
    public void OnHit()
    {
        if (!StringUtil.Empty(this.data.hitEffectId))
        {
            Create(this.data.hitEffectId, transform.position);
        }
        HitEvent.Invoke(this);
    }

    /// <summary>
    /// Listeners are invoked before they are removed, so subscribers still hear this end. Removing
    /// them keeps them from carrying over to the next pooled use. Deregistering keeps
    /// HasProgressEffect limited to effects still in flight, and the recycle comes last.
    /// </summary>
    public void OnEnd()
    {
        if (!this._isEnd)
        {
            this._isEnd = true;
            if (this.data.endHit == EffectData.EndHit.YES)
            {
                OnHit();
            }
            this.EndEvent.Invoke(this);
            if (ps != null)
            {
                ps.Stop(true);
            }
            this.HitEvent.RemoveAllListeners();
            this.EndEvent.RemoveAllListeners();
            if (this.data.IsProgress())
            {
                EffectManager em = ConfigHelper.GetManager<EffectManager>();
                em.RemoveProgressEffect(this);
            }
            GameObjectPool.Recycle(gameObject);
        }
    }

    /// <summary>
    /// The target and position are assigned before Play, because Play reads both.
    /// </summary>
    public static Effect Create(string id, Vector3 position, Transform target = null, Transform parent = null)
    {
        Effect effect = CreateById(id, parent);
        if (effect == null)
        {
            return null;
        }
        effect.target = target;
        effect.transform.position = position;
        effect.Play();
        return effect;
    }
    /// <summary>
    /// NotMove effects appear at the target and get no target. Moving types start at the origin and
    /// fly toward targetTrans, also noting any Card on it.
    /// </summary>
    public static Effect Create(string id, Transform originTrans, Transform targetTrans, Transform parent = null)
    {
        Effect effect = CreateById(id, parent);
        if (effect == null)
        {
            return null;
        }
        switch(effect.data.effectType)
        {
            case EffectData.EffectType.NotMove:
                effect.transform.position = targetTrans.position;
                effect.target = null;
                break;
            case EffectData.EffectType.LineMove:
            case EffectData.EffectType.MissileMove:
                effect.transform.position = originTrans.position;
                effect.target = targetTrans;
                effect.targetCard = targetTrans.GetComponent<Card>();
                break;
        }
        effect.Play();
        return effect;
    }

    /// <summary>
    /// Returns null for an unknown id or a failed instantiate. The parent defaults to the battle
    /// UI. Moving effects are registered so that EffectManager counts them until OnEnd.
    /// </summary>
    private static Effect CreateById(string id, Transform parent = null)
    {
        EffectManager em = ConfigHelper.GetManager<EffectManager>();
        EffectData data = em.GetData(id);
        if (data == null)
        {
            return null;
        }
        if (parent == null)
        {
            parent = BattleCanvas.GetInstance().battleUI.transform;
        }
        Effect effect = GameObjectPool.Instantiate<Effect>(data.path, parent);
        if (effect == null)
        {
            return null;
        }
        effect.Init(data);
        if (data.IsProgress())
        {
            em.AddProgressEffect(effect);
        }
        return effect;
    }

}

/// <summary>
/// 特效 数据
/// </summary>
public class EffectData : ConfigData
{
    /// <summary>
    /// Values are matched to the integer "type" attribute through EnumHelper.GetEnumByCode.
    /// </summary>
    public enum EffectType
    {
        NotMove,
        LineMove,
        MissileMove,
    }
    public enum EndHit
    {
        YES,
        NO,
    }

    public EffectType effectType;
    public EndHit endHit;
    public float duration;         //动画时间（为0则要拖动）

    /// <summary>
    /// Holds one or two values from the "|"-separated speed attribute and is read only through the
    /// speed property.
    /// </summary>
    private float[] speedArr;
    public float acc;              //加速度
    public float maxSpeed;         //最大移动速度

    public float rotate;
    public float rotateAcc;
    public float rotateMax;

    public string path;
    public string birthEffectId;
    public string hitEffectId;
    public string sound;

    /// <summary>
    /// "type" and "end_hit" are parsed as integer codes. A missing path falls back to the id before
    /// the root prefix is added.
    /// </summary>
    public override void Init(System.Xml.XmlElement xml)
    {
        id = xml.GetAttribute("id");
        effectType = EnumHelper.GetEnumByCode<EffectType>(StringUtil.ToInt(xml.GetAttribute("type")));
        endHit = EnumHelper.GetEnumByCode<EndHit>(StringUtil.ToInt(xml.GetAttribute("end_hit")));
        duration = StringUtil.ToFloat(xml.GetAttribute("duration"));

        speedArr = StringUtil.SplitToFloat(xml.GetAttribute("speed"), '|');
        acc = StringUtil.ToFloat(xml.GetAttribute("acc"));
        maxSpeed = StringUtil.ToFloat(xml.GetAttribute("max"));

        rotate = StringUtil.ToFloat(xml.GetAttribute("rotate"));
        rotateAcc = StringUtil.ToFloat(xml.GetAttribute("rotate_acc"));
        rotateMax = StringUtil.ToFloat(xml.GetAttribute("rotate_max"));

        path = xml.GetAttribute("path");
        if (StringUtil.Empty(path))
        {
            path = id;
        }
        path = Effect.PATH_ROOT + path;

        this.birthEffectId = xml.GetAttribute("birth");
        this.hitEffectId = xml.GetAttribute("hit");
        this.sound = xml.GetAttribute("sound");
    }

    /// <summary>
    /// With two or more entries, each read returns a new random value between the first two; for
    /// example, "2|5" yields something in 2 to 5. One entry gives that value, and none gives 0.
    /// </summary>
    public float speed=>speedArr.Length>1? Random.Range(speedArr[0],speedArr[1]):speedArr.Length==0?0f:speedArr[0];

    /// <summary>
    /// The two moving types are the ones tracked as in progress by EffectManager.
    /// </summary>
    public bool IsProgress()
    {
        return effectType == EffectType.MissileMove || effectType == EffectType.LineMove;
    }
}


public class EffectManager : ConfigManager
{

    /// <summary>
    /// Effects added in CreateById and removed in OnEnd.
    /// </summary>
    private List<Effect> progressEffectList = new List<Effect>();

    public EffectManager()
    {
        this.InitByXML<EffectData>("XML/Config/All/effect_config");
    }

    /// <summary>
    /// Returns null when the id is unknown or the entry is not EffectData.
    /// </summary>
    public EffectData GetData(string id)
    {
        ConfigData data = null;
        if (dataDict.TryGetValue(id, out data))
        {
            return data as EffectData;
        }
        return null;
    }

    public void AddProgressEffect(Effect effect)
    {
        this.progressEffectList.Add(effect);
    }

    public void RemoveProgressEffect(Effect effect)
    {
        this.progressEffectList.Remove(effect);
    }

    /// <summary>
    /// True while any moving effect has not yet ended.
    /// </summary>
    public bool HasProgressEffect()
    {
        return this.progressEffectList.Count > 0;
    }
}

public class EffectName
{
    public const string MC_FLY = "MCFly";
    public const string CARD_SWAP = "CardSwap";
    public const string ATTACK_FLY = "AttackFly";
    public const string DAMAGE = "Damage";
    public const string HEAL = "Heal";
}

/// <summary>
/// The static properties read through instance, which is set in Awake and cleared in OnDestroy, so
/// they need a live GameConfig in the scene.
/// </summary>
public class GameConfig : MonoBehaviour
{
    private static GameConfig instance;
    
    public bool m_SkipSplashScreen;
    public bool m_SkipTutorial;
    public bool m_IgnoreShuffle;
    public bool m_XRayedCard;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public static bool skipSplashScreen
    {
        get { return instance.m_SkipSplashScreen; }
    }

    public static bool skipTutorial
    {
        get { return instance.m_SkipTutorial; }
    }

    public static bool ignoreShuffle
    {
        get { return instance.m_IgnoreShuffle; }
    }

    public static bool xRayedCard
    {
        get { return instance.m_XRayedCard; }
    }
}

/// <summary>
/// Attached to the <c>GameController</c> prefab. In charge of the state change
/// and handle corresponding behavior.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// SetState builds a handler type name as "Game" + value + "Handler", so renaming a value also
    /// means renaming its handler class.
    /// </summary>
    public enum State
    {
        Splash,
        MainUI,
        BattleLoad,
        BattleShow,
        Battle,
        BattleOver
    };

    public MainUI mainUI;
    
    private Dictionary<State, GameHandler> handlerDict;
    public State state;

    private GameHandler currentHandler;
    private BattleController battleController;

    /// <summary>
    /// A fixed step of 0.02 s gives 50 FixedUpdate calls per second. The battle controller is
    /// created here so handlers can reach it through GetBattleController.
    /// </summary>
    private void Awake()
    {
        Time.fixedDeltaTime = 0.02f;
        Debuger.EnableLog = true;
        this.battleController = new BattleController();
        this.handlerDict = new Dictionary<State, GameHandler>();
    }

    private void Start()
    {
        // The first state.
        SetState(State.Splash);
    }

    public BattleController GetBattleController()
    {
        return this.battleController;
    }

    /// <summary>
    /// The old handler ends before the new one is found. Handlers are cached per state, so
    /// re-entering a state reuses the same object and its fields. For example, BattleLoad resolves
    /// "GameBattleLoadHandler" by reflection. If no type matches, there is no handler and the ticks
    /// do nothing. The state field is already updated when End runs.
    /// </summary>
    public void SetState(State state)
    {
        this.state = state;
        if (this.currentHandler != null)
        {
            this.currentHandler.End(this);
        }
        this.currentHandler = null;
        this.handlerDict.TryGetValue(state, out this.currentHandler);
        if (this.currentHandler == null)
        {
            string typeName = "Game" + state.ToString() + "Handler";

            Debuger.Log("Create game hander : " + typeName);

            System.Type type = System.Type.GetType(typeName);
            if (type != null)
            {
                this.currentHandler = System.Activator.CreateInstance(type) as GameHandler;
                this.handlerDict.Add(state, this.currentHandler);
            }
        }
        if (this.currentHandler != null)
        {
            this.currentHandler.Begin(this);
        }
    }

    public void MyLegionsDisplay()
    {
    }

    private void Update()
    {
        if (this.currentHandler != null)
        {
            this.currentHandler.HandleUpdate(this);
        }
        // The escape check runs every frame, whatever the state.
        CameraController.CheckEscape();
    }

    private void FixedUpdate()
    {
        if (this.currentHandler != null)
        {
            this.currentHandler.HandleFixedUpdate(this);
        }
    }
}

public class GameBattleHandler : GameHandler
{
    private GameController gameController;

    /// <summary>
    /// Set while the quit prompt is open, and stops both battle ticks.
    /// </summary>
    private bool paused = false;

    /// <summary>
    /// Subscribes to battle over, shows the pause button and routes escape to the same prompt
    /// before starting the battle.
    /// </summary>
    public override void Begin(GameController gameController)
    {
        this.gameController = gameController;
        gameController.GetBattleController().BattleOverEvent.AddListener(OnBattleOver);
        BattleCanvas.GetInstance().pauseBtn.gameObject.SetActive(true);
        BattleCanvas.GetInstance().pauseBtn.onClick.AddListener(OnPauseClick);
        CameraController.SetEscapeCallBack(OnPauseClick);
        gameController.GetBattleController().StartBattle();
    }

    private void OnPauseClick()
    {
        paused = true;
        // The callback always unpauses. YES leaves for MainUI, which runs this handler's End.
        AlertPanel.Show(Language.GetStr("Battle", "quitAlert"), AlertPanel.YES | AlertPanel.NO, evt=>{
            paused = false;
            if (evt.detail == AlertPanel.YES)
            {
                gameController.SetState(GameController.State.MainUI);
            }
        });
    }

    private void OnBattleOver()
    {
        gameController.SetState(GameController.State.BattleOver);
    }


    public override void HandleUpdate(GameController gameController)
    {
        if(!paused)
            gameController.GetBattleController().Update();
    }

    public override void HandleFixedUpdate(GameController gameController)
    {
        if(!paused)
            gameController.GetBattleController().FixedUpdate();
    }

    /// <summary>
    /// Removes what Begin added, so a cached handler that is entered again does not subscribe
    /// twice. It uses the parameter because the field is cleared first.
    /// </summary>
    public override void End(GameController gameController)
    {
        this.gameController = null;
        gameController.GetBattleController().BattleOverEvent.RemoveListener(OnBattleOver);
        BattleCanvas.GetInstance().pauseBtn.onClick.RemoveListener(OnPauseClick);
        CameraController.SetEscapeCallBack(null);
    }

}

public class GameBattleLoadHandler : GameHandler
{
    private GameController gameController;
    private BattleLoadPanel loadPanel;
    private bool loaded;

    /// <summary>
    /// Resets the battle, then takes ten shuffled tile indices for the player and ten for the enemy
    /// from the same list. The list is then passed on for neutral cards.
    /// </summary>
    public override void Begin(GameController gameController)
    {
        this.gameController = gameController;
        this.gameController.GetBattleController().Reset();

        List<int> randomTileIndexList = gameController.GetBattleController().GetGridMap().GetRandomTileIndices();

        /***
         * 玩家的卡牌数据  英雄 + 卡牌
         */
        string[] testCardArr = new string[] {
            "card02090407001"
        };
        string heroId = Session.myUserData.witchId;
        string[] heroCardArr = new string[10];
        for (int i=0;i< heroCardArr.Length; ++i)
        {
            heroCardArr[i] = testCardArr[Random.Range(0, testCardArr.Length)];
        }

        // The player's selected cards fill all ten slots, so at least ten must be selected.
        CardItem[] selectedCards = Session.itemManager.GetSelectedCards();
        for(int i = 0; i < heroCardArr.Length; i++) {
            heroCardArr[i] = selectedCards[i].data.id;
        }

        List<int> heroRandomSeedsIndexArr = randomTileIndexList.GetRangeFromStart(10, true);


        /***
         * 对面的卡牌数据
         * */
        MapLevel currentLevel = ConfigHelper.GetManager<MapLevelManager>().currentMapLevel;
        string enemyHeroId = currentLevel.GetGuildId();
        List<string> enemyHeroCardArr = currentLevel.GetCardList();
        List<int> enemyRandomSeedIndexArr = randomTileIndexList.GetRangeFromStart(10, true);

        /***
         * 中立卡牌数据
         * */
        List<string> middleCardArr = currentLevel.GetNeutralList();
        List<int> randomSeedsIndexArr = randomTileIndexList;
        gameController.GetBattleController().GetMessageManager().SendPlayerMessage(heroId, heroRandomSeedsIndexArr.ToArray(), heroCardArr, Player.Side.Self, 0);
        // The enemy gets the level's HP limit, while the player passes 0.
        gameController.GetBattleController().GetMessageManager().SendPlayerMessage(enemyHeroId, enemyRandomSeedIndexArr.ToArray(), enemyHeroCardArr.ToArray(), Player.Side.Enemy, currentLevel.GetHpLimit());
        gameController.GetBattleController().GetMessageManager().SendNeutralCardMessage(randomSeedsIndexArr.ToArray(), middleCardArr.ToArray());

        // Registered after the messages are sent and before the panel exists.
        gameController.GetBattleController().BattleReadyEvent.AddListener(OnReady);

        // Only a shuffle run creates the panel, whose Shown and Closed events drive the next
        // steps.
        if (!GameConfig.ignoreShuffle)
        {
            loadPanel = BattleLoadPanel.Create();
            loadPanel.Shown.AddListener(OnShown);
            loadPanel.Closed.AddListener(OnClosed);
            loaded = false;
        }

        BattleCanvas.GetInstance().gameObject.SetActive(true);

        SoundManager.PlayBackground("battle");
    }
    
    /// <summary>
    /// Removes itself so it runs once. It applies inlaid jewel buffs to the player's hero, then
    /// asks the server to start the level and stores the battle id and physical value on success.
    /// </summary>
    private void OnReady()
    {
        BattleController battleController = gameController.GetBattleController();
        battleController.BattleReadyEvent.RemoveListener(OnReady);

        Player selfPlayer = battleController.GetPlayer(Player.Side.Self);
        List<JewelData> jewelList = ConfigHelper.GetManager<JewelManager>().GetInlayJewelDataList();
        battleController.GetBuffManager().CreateJewelBuff(jewelList, selfPlayer.hero, battleController);

        MapLevel currentLevel = ConfigHelper.GetManager<MapLevelManager>().currentMapLevel;
        BattleRequest.Start(currentLevel.GetId()).ResultEvent.AddListener((success, json) => {
            if (success)
            {
                battleController.battleId = JsonUtil.ToLong(json, "battle_id");
                Session.myUserData.SetPhysical(JsonUtil.ToString(json, "physical"));
            }
        });
    }

    /// <summary>
    /// Hides the pause button and main UI. With shuffle, it plays "BattleWait", hides every card
    /// and shows both heroes on the panel. Without it, it plays "BattleShow" and goes straight to
    /// Battle.
    /// </summary>
    private void OnShown()
    {
        BattleCanvas.GetInstance().pauseBtn.gameObject.SetActive(false);
        BattleUI.GetInstance().vortexPS.Stop(true);
        gameController.mainUI.gameObject.SetActive(false);
        
        if (!GameConfig.ignoreShuffle)
        {
            BattleUI.GetInstance().Play("BattleWait");
            List<Card> allCards = gameController.GetBattleController().allCards;

            for (int i = 0; i < allCards.Count; i++)
            {
                allCards[i].gameObject.SetActive(false);
            }

            if (loadPanel)
            {
                BattleController battle = gameController.GetBattleController();
                string leftHeroId = battle.GetPlayer(Player.Side.Self).hero.GetWitchId();
                string rightHeroId = battle.GetPlayer(Player.Side.Enemy).hero.GetWitchId();
                loadPanel.SetInfo(leftHeroId, rightHeroId);
            }
        }
        else
        {
            BattleUI.GetInstance().Play("BattleShow");
            gameController.SetState(GameController.State.Battle);
        }
    }

    /// <summary>
    /// Closing the panel moves the flow to BattleShow.
    /// </summary>
    private void OnClosed()
    {
        gameController.SetState(GameController.State.BattleShow);
    }

    /// <summary>
    /// Without a shuffle there is no panel to raise Shown, so the tick calls OnShown, whose switch
    /// to Battle ends this handler. The battle keeps ticking meanwhile.
    /// </summary>
    public override void HandleFixedUpdate(GameController gameController)
    {
        if (GameConfig.ignoreShuffle)
        {
            OnShown();
        }
        gameController.GetBattleController().FixedUpdate();
    }

    /// <summary>
    /// Drops the panel listeners so the panel no longer reaches this cached handler.
    /// </summary>
    public override void End(GameController gameController)
    {
        if (loadPanel)
        {
            loadPanel.Shown.RemoveListener(OnShown);
            loadPanel.Closed.RemoveListener(OnClosed);
            loadPanel = null;
        }

    }


    
}
