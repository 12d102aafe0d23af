/*
 * Runs one battle. It owns the grid, the managers and the three card sets (self, enemy, neutral),
 * and it drives a state machine whose handler classes are found by name through reflection. Setup
 * runs in this order: Reset, then SetPlayer for both sides and SetNeutralCards, which raise
 * BattleReadyEvent once all three are present. StartBattle makes the self player act first and
 * enters Start. Update and FixedUpdate forward to the current handler. Turns, AP, crystals,
 * damage, healing, card deaths and the battle result are handled here, with buff hooks at action
 * end, damage and destruction.
 */
using UnityEngine.Events;
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

public class BattleController {
	public long battleId;

	private MessageManager messageManager;
	private AIManager aiManager;
	private SkillManager skillManager;
	private BuffManager buffManager;
	private ReplayManager replayManager;

	public Card selectedCard;
	public Card hoverCard;
	public Tile targetTile;
	public Skill activeSkill;
	public ISFSObject activeSkillData;

	private GridMap gridMap;

	public GameEvent BattleReadyEvent = new GameEvent();
	public GameEvent MyTurnStartEvent = new GameEvent();
	public GameEvent EnemyTurnStartEvent = new GameEvent();
    public GameCardEvent CardFlipEvent = new GameCardEvent();
    public GameCardEvent SelectTargetShowEvent = new GameCardEvent();
	public GameCardEvent HeroHitEvent = new GameCardEvent();
	public GameEvent BattleOverEvent = new GameEvent();

	public List<Card> allCards = new List<Card>();
	public List<Card> neutralCards = new List<Card>();
	public List<CardInfo> neutralCardInfos = new List<CardInfo>();

	// Handler
	private State m_State;
	/// <summary>
	/// SetState sets both flags, so the first Update and the first FixedUpdate after a state change
	/// are skipped for the new handler.
	/// </summary>
	private bool stateUpdateHold;
	private bool stateFixedUpdateHold;
	private BattleHandler currentHandler;
	/// <summary>
	/// Handlers are created once per state and reused, so a handler's fields persist across its
	/// Begin and End calls.
	/// </summary>
	private Dictionary<State, BattleHandler> handlerDict;

	private Player selfPlayer;
	private Player enemyPlayer;
	private Player actionPlayer;

	public BattleController() {
		handlerDict = new Dictionary<State, BattleHandler>();

		gridMap = new GridMap();
		gridMap.CreateMap(null);

		aiManager = new AIManager(this);
		messageManager = new MessageManager(this);
		replayManager = new ReplayManager();
		skillManager = ConfigHelper.GetManager<SkillManager>();
		buffManager = ConfigHelper.GetManager<BuffManager>();
		buffManager.SetBattleController(this);
	}

	public GridMap GetGridMap() {
		return gridMap;
	}

	/// <summary>
	/// End runs on the old handler even when the same state is set again. The handler class name is
	/// built as Battle plus the state name plus Handler, for example State.Move gives
	/// BattleMoveHandler. If no such type is found, currentHandler stays null and the per-frame
	/// calls do nothing until the next SetState.
	/// </summary>
	public void SetState(State state) {
		m_State = state;

		if(currentHandler != null) {
			currentHandler.End(this);
		}

		currentHandler = null;
		handlerDict.TryGetValue(state, out currentHandler);

		if(currentHandler == null) {
			var className = "Battle" + state.ToString() + "Handler";
			// Given a bare type name, Type.GetType searches only the calling assembly and
			// mscorlib.
			var handlerType = System.Type.GetType(className);
			if(handlerType != null) {
				currentHandler = System.Activator.CreateInstance(handlerType) as BattleHandler;
				handlerDict.Add(state, currentHandler);
			}
		}

		if(currentHandler != null) {
			currentHandler.Begin(this);
		}

		stateUpdateHold = stateFixedUpdateHold = true;
	}

	/// <summary>
	/// One action costs one AP. ActionEnd buffs run before PlayerAct chooses the next state.
	/// </summary>
	public void PlayerActEnd() {
		actionPlayer.ap--;

		buffManager.EffectBuff(BuffData.Opportune.ActionEnd, this, null);
		PlayerAct();
	}

	public void PlayerAct() {
		// During a replay, the Replay state takes precedence over input and AI.
		if(replayManager.isReplaying) {
			SetState(State.Replay);
			return;
		}
		var player = GetActionPlayer();
		if(player.side == Player.Side.Self) {
			SetState(State.Input);
		} else {
			SetState(State.AI);
		}
	}

	public Player GetPlayer(Player.Side side) {
		return side == Player.Side.Self ? selfPlayer : enemyPlayer;
	}

	public Player GetPlayer(int sideCode)
	{
		return GetPlayer(EnumHelper.GetEnumByCode<Player.Side>(sideCode));
	}

	public Player GetOppPlayer(Player.Side side) {
		return side == Player.Side.Self ? enemyPlayer : selfPlayer;
	}

	public Player GetActionPlayer() {
		return actionPlayer;
	}

	public Player GetHoldPlayer() {
		// The hold player is whichever side is not acting, so actionPlayer must already be set.
		return actionPlayer.side == Player.Side.Self ? enemyPlayer : selfPlayer;
	}

	public MessageManager GetMessageManager() {
		return messageManager;
	}

	public AIManager GetAIManager() {
		return aiManager;
	}

	public SkillManager GetSkillManager() {
		return skillManager;
	}

	public BuffManager GetBuffManager() {
		return buffManager;
	}

	public ReplayManager GetReplayManager() {
		return replayManager;
	}

	/// <summary>
	/// Only the players, the winner and the card sets are cleared. The current state, the handler
	/// cache and actionPlayer keep their values.
	/// </summary>
	public void Reset() {
		selfPlayer = null;
		enemyPlayer = null;
		_winSide = Player.Side.Neutral;

		gridMap.InitCard();

		allCards.Clear();
		neutralCardInfos.Clear();
		neutralCards.Clear();
	}

	/// <summary>
	/// Only the self hero is subscribed to OnCardDeath here. Each card info is bound to the card
	/// object already on its tile, with hpLimit passed to Card.Init.
	/// </summary>
	public void SetPlayer(Player player, int hpLimit = 0) {

		if(player.side == Player.Side.Self) {
			selfPlayer = player;
			selfPlayer.hero.DeathEvent.AddListener(OnCardDeath);
		} else if(player.side == Player.Side.Enemy) {
			enemyPlayer = player;
		}

		var targetTile = gridMap.GetHeroTile(player.side);
		player.hero.tile = targetTile;
		targetTile.card = player.hero;

		for(var i = 0; i < player.cardInfoList.Count; i++) {
			var cardInfo = player.cardInfoList[i];
			var card = InitCard(cardInfo, player.side, hpLimit);

			player.cardList.Add(card);
			card.SetPlayer(player);
		}

		if(IsBattleReady()) {
			BattleReady();
		}
	}

	public void SetNeutralCards(List<CardInfo> cardInfos) {
		neutralCardInfos = cardInfos;

		for(var i = 0; i < cardInfos.Count; i++) {
			var cardInfo = cardInfos[i];
			var card = InitCard(cardInfo, Player.Side.Neutral);
			neutralCards.Add(card);
		}

		if(IsBattleReady()) {
			BattleReady();
		}
	}

	/// <summary>
	/// The card is not created here. It is taken from the grid tile at cardInfo.tileIndex, given
	/// its side and death listener, and added to allCards.
	/// </summary>
	private Card InitCard(CardInfo cardInfo, Player.Side side, int hpLimit = 0) {
		var tile = gridMap.GetTileByIndex(cardInfo.tileIndex);
		var card = tile.card;
		card.side = side;
		card.DeathEvent.AddListener(OnCardDeath);
		card.Init(cardInfo, hpLimit);

		allCards.Add(card);
		return card;
	}

	public bool IsBattleReady() {
		if(selfPlayer == null) 									return false;
		if(enemyPlayer == null)									return false;
		// Without neutral card infos the battle never counts as ready.
		if(neutralCardInfos.Count == 0)							return false;
		return true;
	}

	public void StartBattle() {
		actionPlayer = selfPlayer;

		SetState(State.Start);
	}

	/// <summary>
	/// The O and C keys show and hide the replay panel on every frame, whatever the state.
	/// </summary>
	public void Update() {
		if(Input.GetKeyDown(KeyCode.O)) {
			ReplayPanel.Show();
		}
		if(Input.GetKeyDown(KeyCode.C)) {
			ReplayPanel.Hide();
		}

		if(currentHandler != null) {
			if(stateUpdateHold) {
				stateUpdateHold = false;
			} else {
				currentHandler.Update(this);
			}
		}
	}

	public void FixedUpdate() {
		// Handler
		if(currentHandler != null) {
			if(stateFixedUpdateHold) {
				stateFixedUpdateHold = false;
			} else {
				currentHandler.FixedUpdate(this);
			}
		}

		messageManager.Update();
	}

	/// <summary>
	/// Buff durations count down for the outgoing player before the switch. The incoming player
	/// gets a turn counter increment, full AP, one more base crystal and zero extra crystals, and
	/// then the turn tip state runs.
	/// </summary>
	public void SetTurn(Player.Side side) {
		if(actionPlayer != null) {
			buffManager.ReduceDuration(actionPlayer, this);
		}
		actionPlayer = GetPlayer(side);
		actionPlayer.turnCount++;
		actionPlayer.ap = actionPlayer.maxAp;

		// 自動增加1MC
		actionPlayer.crystalOrigin++;
		// 清除額外MC
		actionPlayer.crystalExtra = 0;

		BattleUI.GetInstance().fireBallContainer.SetTarget(actionPlayer.hero);

		SetState(State.TurnTip);
	}

	public void SwitchTurn() {
		var player = GetHoldPlayer();
		SetTurn(player.side);
	}

	/// <summary>
	/// A flipped neutral card leaves the neutral list. The player's base crystal rises only when
	/// the MCFly effect reaches the hero's crystal text, not when the card is flipped.
	/// </summary>
	public void FlipCard(Card target, Player.Side side) {
		var player = GetPlayer(side);
		if(target.cardInfo.cardData.camp == CardData.Camp.Neutral) {
			neutralCards.Remove(target);
		}

		target.Flip(player);

		var effect = Effect.Create("MCFly", target.transform, player.hero.crystalText.transform);
		effect.HitEvent.AddListener((eff) => {
			player.crystalOrigin++;
		});
        CardFlipEvent.Invoke(target);

        SoundManager.PlayEffect("SE_CARD_SLIDE");
	}

	/// <summary>
	/// Neighbours are checked in the order left, right, top, bottom, and a disabled or immovable
	/// card gets an empty list.
	/// </summary>
	public List<Tile> GetMovableTiles(Card card) {
		var movableTileList = new List<Tile>();

		if(!card.moveEnabled) {
			return movableTileList;
		}

		if(!card.Movable()) {
			return movableTileList;
		}

		if(card.CanMove(card.tile.left)) {
			movableTileList.Add(card.tile.left);
		}
		if(card.CanMove(card.tile.right)) {
			movableTileList.Add(card.tile.right);
		}
		if(card.CanMove(card.tile.top)) {
			movableTileList.Add(card.tile.top);
		}
		if(card.CanMove(card.tile.bottom)) {
			movableTileList.Add(card.tile.bottom);
		}
		return movableTileList;
	}

	public List<Tile> GetAttackableTiles(Card card) {
		var attackableTiles = new List<Tile>();
		if(!card.atkEnabled) {
			return attackableTiles;
		}
		// An Imprint card returns only the opposing hero tile, and CanAttack is not checked for
		// it.
		if(card.cardInfo.cardData.cardType == CardData.CardType.Imprint) {
			// 密印固定眼攻擊HERO
			var oppPlayer = GetOppPlayer(card.side);
			attackableTiles.Add(gridMap.GetHeroTile(oppPlayer.side));
			return attackableTiles;
		}
		if(card.CanAttack(card.tile.left)) {
			attackableTiles.Add(card.tile.left);
		}
		if(card.CanAttack(card.tile.right)) {
			attackableTiles.Add(card.tile.right);
		}
		if(card.CanAttack(card.tile.top)) {
			attackableTiles.Add(card.tile.top);
		}
		if(card.CanAttack(card.tile.bottom)) {
			attackableTiles.Add(card.tile.bottom);
		}
		return attackableTiles;
	}

	public List<Tile> GetSkillAvailableTiles(Skill skill) {
		return skillManager.GetSkillAvailableTiles(skill, this);
	}

	public void MakeHeal(Card caster, Card target, int hp) {
		var effect = Effect.Create("Heal", target.transform.position);
		var text = effect.GetComponentInChildren<Text>();
		text.text = hp.ToString();

		// Healing is capped at maxHp: hp 8 of 10 healed by 5 becomes 10, while the popup still
		// shows 5.
		target.hp = Mathf.Min(target.maxHp, target.hp + hp);

        SoundManager.PlayEffect("SE_HP_RECOVERY");
	}

	public void MakeDamage(Card attacker, Card target, int damage) {
		var effect = Effect.Create("Damage", target.transform.position);
		var text = effect.GetComponentInChildren<Text>();
		text.text = damage.ToString();

		// hp is reduced with no floor at zero. Damage buffs run after the cut, and only the self
		// hero plays the hit animation and raises HeroHitEvent.
		target.hp -= damage;
		buffManager.EffectBuff(BuffData.Opportune.Damage, this, target);

		if(target is Hero && target.side == Player.Side.Self) {
			var hero = GetPlayer(target.side).hero;
			hero.PlayAnim(Card.Anim.Hit);

			HeroHitEvent.Invoke(hero);
		}
	}

	private void OnCardDeath(object obj) {
		var card = obj as Card;
		// The listener is removed first, so a card's death is handled once only.
		card.DeathEvent.RemoveListener(OnCardDeath);
		Debug.LogWarning(card.ToString() + " Dead");

		// Non-hero cards leave allCards and their side's list. Self and enemy cards are also
		// recorded as dead, but neutral cards are not.
		if(!(card is Hero)) {
			allCards.Remove(card);

			switch(card.side) {
				case Player.Side.Self:
					selfPlayer.cardList.Remove(card);
					selfPlayer.deadCardList.Add(card.cardInfo);
					break;
				case Player.Side.Enemy:
					enemyPlayer.cardList.Remove(card);
					enemyPlayer.deadCardList.Add(card.cardInfo);
					break;
				case Player.Side.Neutral:
					neutralCards.Remove(card);
					break;
			}

			buffManager.EffectBuff(BuffData.Opportune.Destroy, this, card);
		}

		buffManager.RemoveBuff(card);
		
		// An enemy Imprint death sends an effect to the enemy hero, which applies the hit on
		// arrival. A hero that is not on the enemy side makes the enemy the winner.
		if(card.side == Player.Side.Enemy) {
			if(card.IsImprint()) {
				var hero = GetPlayer(Player.Side.Enemy).hero;
				var effect = Effect.Create("AttackFly", card.transform, hero.transform);
				effect.HitEvent.AddListener(OnEnemyHit);
			}
		} else if(card is Hero) {
			BattleOver(Player.Side.Enemy);
		}
	}

	/// <summary>
	/// The enemy hero's hp is set to the number of Imprint cards left in the enemy card list, not
	/// reduced by the displayed 1. The dead card has already been removed, so losing one of 3
	/// Imprints leaves hp 2, and reaching 0 gives the self side the win.
	/// </summary>
	private void OnEnemyHit(Effect eff) {
		var hero = GetPlayer(Player.Side.Enemy).hero;
		hero.PlayAnim(Card.Anim.Hit);

		var effect = Effect.Create("Damage", hero.transform.position);
		var text = effect.GetComponentInChildren<Text>();
		text.text = "1";

		var heroHp = 0;
		for(var i = 0; i < enemyPlayer.cardList.Count; i++) {
			if(enemyPlayer.cardList[i].cardInfo.cardData.cardType == CardData.CardType.Imprint) {
				heroHp++;
			}
		}
		hero.hp = heroHp;

		HeroHitEvent.Invoke(hero);

		if(heroHp == 0) {
			BattleOver(Player.Side.Self);
		}
	}

	private void BattleReady() {
		BattleReadyEvent.Invoke();
	}

	private Player.Side _winSide;
	/// <summary>
	/// The winner is stored before the event fires, so listeners can read winSide. After Reset it
	/// is Neutral.
	/// </summary>
	public void BattleOver(Player.Side winSide) {
		_winSide = winSide;
		BattleOverEvent.Invoke();
	}

	public Player.Side winSide {
		get { return _winSide; }
	}

	public enum State {
		Start,
		WaitMsg,
		TurnTip,
		Input,
		CardInfo,
		SelectTarget,
		AI,
		Flip,
		Move,
		Attack,
		Skill,
		Replay,
	}
}
