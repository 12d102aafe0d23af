/*
 * Drives one board card: it binds card data to its UI, holds hp, attack and crystal cost, decides
 * whether it may move, attack or use its skill on a tile, and animates its flip. Flip starts a
 * rise along z in FixedUpdate; at the top a face-up card floats, a face-down one starts the flip
 * animation, and the public FlipUpComplete, FilpDownComplete and BounceComplete methods then
 * toggle the face, drop the card and return it to Normal. Hp reaching zero runs Die, which
 * detaches the card from its tile, raises DeathEvent and ends in DealDead returning the object to
 * the pool. Init and Clear reset a pooled card for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
	/// <summary>
	/// PlayAnim in this class maps only Die, FlipUp and Bounce to animator states; the other values
	/// play nothing here.
	/// </summary>
	public enum Anim
	{
		Die,
		FlipUp,
		Bounce,

		Idle,
		Hit,

		Win,
		Lose
	}

	/// <summary>
	/// Rise and Drop are moved by FixedUpdate, Flip and Bounce wait for their completion methods,
	/// Float is the raised face-up rest and Death marks a dying card.
	/// </summary>
	public enum State
	{
		Normal,
		Rise,
		Flip,
		Float,
		Drop,
		Bounce,
		Death,
	}

	protected Player player;

	public Tile tile;
	public RectTransform rectTrans;
	public Animator animator;

	CanvasGroup canvasGroup;

	/// <summary>
	/// True while the front face is shown; SetPositive is its only writer.
	/// </summary>
	bool m_IsPositive = false;

	public GameObject frontObj;
	public GameObject backObj;
	public CanvasGroup backCanvas;

	public State m_State = State.Normal;

	CardInfo m_CardInfo;
	CardData _cardData;

	#region flip rise_fall

	/// <summary>
	/// The rise goes toward negative z, so the top is z = -100 and the rest position z = 0; speedY
	/// is the per-step z velocity shared by rise and drop.
	/// </summary>
	const float RISE_HEIGHT = -100;
	const float GRAVITY = 400f;
	float speedY = 0;

	#endregion

	#region ui

	public Image factionBg;
	public Sprite[] factionBgSprites;

	public Image factionIcon;
	public Sprite[] factionIconSprites;

	public Image headBg;
	public Image headImg;
	public Text crystalText;
	public Image crystalNoneImg;
	public Text crystalModifyText;

	public Text hpText;
	public Text atkText;
	public Text atkCrystalModifyText;

	public Image borderImg;
	public Color[] borderColors;

	#endregion

	#region prop

	/// <summary>
	/// Invoked with this card from Die; its listeners are dropped in Clear and OnDestroy.
	/// </summary>
	public ObjectEvent DeathEvent = new ObjectEvent();

	int m_maxHp = 0;
	int m_Hp = 0;
	int m_Atk = 0;
	int _crystalModify = 0;

	protected List<Buff> buffList;

	bool _moveEnabled = true;
	bool _atkEnabled = true;
	bool _skillEnabled = true;
	/// <summary>
	/// The action flag gates the other three: moveEnabled, atkEnabled and skillEnabled each read
	/// false while it is false.
	/// </summary>
	bool _actionEnabled = true;

	private Player.Side _side = Player.Side.Neutral;

	/// <summary>
	/// Setting the side also recolors the border from borderColors indexed by the side's enum
	/// value, so that array needs an entry for every Player.Side value.
	/// </summary>
	public Player.Side side
	{
		get
		{
			return _side;
		}
		set
		{
			_side = value;
			if (borderImg)
			{
				borderImg.color = borderColors[(int)value];
			}
		}
	}

	#endregion

	#region life

	public Skill skill;

	/// <summary>
	/// Running Init with no info leaves a fresh card face down, opaque, in Normal state and without
	/// buffs, without touching card data.
	/// </summary>
	protected virtual void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		buffList = new List<Buff>();
		Init(null, 0);
	}

	protected virtual void OnDestroy()
	{
		DeathEvent.RemoveAllListeners();
	}

	/// <summary>
	/// The card data UI is applied only for a non-null cardInfo; RemoveAllBuff runs last so buffs
	/// from an earlier use are dropped either way.
	/// </summary>
	public void Init(CardInfo cardInfo, int hpLimit = 0)
	{
		m_CardInfo = cardInfo;
		SetPositive(false);
		Enable();
		state = State.Normal;

		if (cardInfo != null)
		{
			CardData data = cardInfo.cardData;
			InitByCardData(data, hpLimit);
		}

		RemoveAllBuff();
	}

	public void InitByCardData(CardData cardData, int hpLimit = 0)
	{
		crystalModify = 0;
		_cardData = cardData;

		factionBg.sprite = factionBgSprites[(int)cardData.faction];
		factionIcon.sprite = factionIconSprites[(int)cardData.cardType];
		headBg.sprite = cardData.GetBgSprite();
		headImg.sprite = cardData.GetCharSprite();

		// A positive hpLimit caps the starting hp: with cardData.hp 5, hpLimit 3 gives 3 and
		// hpLimit 0 gives 5; maxHp gets the same value.
		maxHp = hp = hpLimit > 0 ? Mathf.Min(hpLimit, cardData.hp) : cardData.hp;
		atk = cardData.atk;

		_moveEnabled = _atkEnabled = _skillEnabled = _actionEnabled = true;
		// SkillManager builds a skill for this card from the data's skill id; with no skill, the
		// none image replaces the cost and the modifier text is hidden.
		skill = ConfigHelper.GetManager<SkillManager>().CreateSkill(this, cardData.skill);
		crystalText.text = skill != null ? skill.crystalStr : string.Empty;
		crystalNoneImg.gameObject.SetActive(skill == null);
		crystalModifyText.gameObject.SetActive(skill != null);
	}

	public bool IsImprint()
	{
		if (cardInfo != null && cardInfo.cardData.cardType == CardData.CardType.Imprint)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Copying the player's side through the property also recolors the border.
	/// </summary>
	public void SetPlayer(Player player)
	{
		this.player = player;
		side = player.side;
	}

	/// <summary>
	/// Enable and Disable only set the CanvasGroup alpha to 1 or 0.5; the action flags are
	/// untouched.
	/// </summary>
	public void Enable()
	{
		if (canvasGroup)
		{
			canvasGroup.alpha = 1;
		}
	}

	public void Disable()
	{
		if (canvasGroup)
		{
			canvasGroup.alpha = 0.5f;
		}
	}

	/// <summary>
	/// Drops owner, info and skill, turns the card face down, has BuffManager remove its buffs and
	/// clears DeathEvent listeners; the zeroed modifier text then omits any hero modifier because
	/// player is null.
	/// </summary>
	public void Clear()
	{
		player = null;
		m_CardInfo = null;
		skill = null;
		SetPositive(false);
		ConfigHelper.GetManager<BuffManager>().RemoveBuff(this);

		DeathEvent.RemoveAllListeners();

		crystalModify = 0;
		RefreshCrystalModify();
	}

	#endregion

	public CardData cardData
	{
		get
		{
			return _cardData;
		}
	}

	public CardInfo cardInfo
	{
		get
		{
			return m_CardInfo;
		}
	}
	#region map

	/// <summary>
	/// Neighbours are read through this card's tile links; each is null at the board edge or over
	/// an empty tile, and this card must be on a tile.
	/// </summary>
	public Card left
	{
		get
		{
			var tile = this.tile.left;
			return tile != null ? tile.card : null;
		}
	}

	public Card right
	{
		get
		{
			var tile = this.tile.right;
			return tile != null ? tile.card : null;
		}
	}

	public Card top
	{
		get
		{
			var tile = this.tile.top;
			return tile != null ? tile.card : null;
		}
	}

	public Card bottom
	{
		get
		{
			var tile = this.tile.bottom;
			return tile != null ? tile.card : null;
		}
	}

	/// <summary>
	/// Is near by cross
	/// </summary>
	/// <param name="card"></param>
	/// <returns></returns>
	public bool IsNearBy(Card card)
	{
		// Manhattan distance: tiles (2,3) and (2,4) give 1 and count, a diagonal such as (3,4)
		// gives 2 and does not.
		int distance = Mathf.Abs(this.tile.col - card.tile.col) + Mathf.Abs(this.tile.row - card.tile.row);
		Debuger.Log(this.tile.col + "_" + this.tile.row + "   " + card.tile.col + "_" + card.tile.row + " dis " + distance);
		return distance == 1;
	}

	#endregion

	#region anim

	public virtual void PlayAnim(Anim anim)
	{
		switch(anim)
		{
			case Anim.Bounce: animator.Play("CardBounce"); break;
			case Anim.FlipUp: animator.Play("CardFlipUp"); break;
			case Anim.Die: animator.Play("CardDie"); break;
		}
	}

	public State state
	{
		// Entering Rise or Drop zeroes speedY so each motion starts from rest; other states keep
		// the current value.
		set
		{
			m_State = value;
			switch(m_State)
			{
				case State.Rise: 
				case State.Drop: 
					speedY = 0;	
					break;
			}
		}
		get
		{
			return m_State;
		}
	}

	/// <summary>
	/// Face down normally shows only the back; with GameConfig.xRayedCard the front is shown too
	/// and the back is drawn at half alpha. Missing face objects are skipped.
	/// </summary>
	public void SetPositive(bool value)
	{
		if (value)
		{
			if (backObj) backObj.SetActive(false);
			if (frontObj) frontObj.SetActive(true);
			m_IsPositive = true;
		}
		else
		{
			if (backObj)
			{
				backObj.SetActive(true);
				if (backCanvas)
				{
					backCanvas.alpha = GameConfig.xRayedCard ? 0.5f : 1f;
				}
			}
			if (frontObj) frontObj.SetActive(GameConfig.xRayedCard);
			m_IsPositive = false;
		}

	}

	public bool IsPositive()
	{
		return m_IsPositive;
	}

	/// <summary>
	/// With a step of 0.02, rising speedY goes -8, -16, -24, -32, -40, so z reaches -8, -24, -48,
	/// -80 and then -120, which is clamped to -100 before RiseComplete runs; Drop mirrors this
	/// toward z = 0.
	/// </summary>
	void FixedUpdate()
	{
		if (state == State.Rise)
		{
			var pos = rectTrans.anchoredPosition3D;
			speedY -= GRAVITY * GameTime.deltaTime;
			pos.z += speedY;

			if (pos.z <= RISE_HEIGHT)
			{
				pos.z = RISE_HEIGHT;
				rectTrans.anchoredPosition3D = pos;
				RiseComplete();
			}
			else
			{
				rectTrans.anchoredPosition3D = pos;
			}
		}
		else if (state == State.Drop)
		{
			var pos = rectTrans.anchoredPosition3D;
			speedY += GRAVITY * GameTime.deltaTime;
			pos.z += speedY;

			if (pos.z >= 0)
			{
				pos.z = 0;
				rectTrans.anchoredPosition3D = pos;
				DropComplete();
			}
			else
			{
				rectTrans.anchoredPosition3D = pos;
			}
		}
	}

	private void RiseComplete()
	{
		if (m_IsPositive)
		{
			state = State.Float;
		}
		else
		{
			PlayFlipUp();
		}

	}

	private void DropComplete()
	{
		PlayAnim(Anim.Bounce);
		state = State.Bounce;
	}

	public void BounceComplete()
	{
		state = State.Normal;
	}

	/// <summary>
	/// A neutral card joins the flipping player's cardList and takes its side; an owned card keeps
	/// its owner. SetAsLastSibling draws it above sibling cards, and the cost text is refreshed
	/// with the new owner's hero modifier.
	/// </summary>
	public void Flip(Player player)
	{
		if (side == Player.Side.Neutral)
		{
			player.cardList.Add(this);
			this.SetPlayer(player);
		}

		state = State.Rise;

		transform.SetAsLastSibling();

		RefreshCrystalModify();
		SoundManager.PlayEffect("SE_CARD_SLIDE");
	}

	private void PlayFlipUp()
	{
		PlayAnim(Anim.FlipUp);
		state = State.Flip;
	}

	/// <summary>
	/// Toggles the face, so it must run exactly once per flip; a second call turns the card back.
	/// </summary>
	public void FlipUpComplete()
	{
		SetPositive(!IsPositive());
	}

	/// <summary>
	/// Starts the drop; DropComplete then plays Bounce and the card waits in Bounce until
	/// BounceComplete.
	/// </summary>
	public void FilpDownComplete()
	{
		state = State.Drop;
	}

	#endregion

	#region prop

	public int maxHp
	{
		get
		{
			return m_maxHp;
		}
		set
		{
			m_maxHp = value;
		}
	}

	/// <summary>
	/// Hp is clamped at 0 and redrawn; reaching 0 calls Die at once, so hp 3 set to -2 stores 0 and
	/// kills the card.
	/// </summary>
	public int hp
	{
		get
		{
			return m_Hp;
		}
		set
		{
			m_Hp = Mathf.Max(value, 0);
			hpText.text = m_Hp.ToString();
			if (m_Hp == 0)
			{
				Die();
			}
		}
	}

	public int atk
	{
		get
		{
			return m_Atk;
		}
		set
		{
			m_Atk = value;
			atkText.text = m_Atk.ToString();
		}
	}

	/// <summary>
	/// Stores only the card's own modifier but shows finalCrystalModify: own -1 with hero +3 shows
	/// +2, a negative total keeps its minus sign, zero clears both texts.
	/// </summary>
	public int crystalModify
	{
		get
		{
			return _crystalModify;
		}
		set
		{
			_crystalModify = value;

			if (atkCrystalModifyText == null || crystalModifyText == null)
			{
				return;
			}
			float modify = finalCrystalModify;
			if (modify > 0)
			{
				atkCrystalModifyText.text = "+" + modify;
				crystalModifyText.text = "+" + modify;
			}
			else if (modify < 0)
			{
				atkCrystalModifyText.text = modify.ToString();
				crystalModifyText.text = modify.ToString();
			}
			else
			{
				atkCrystalModifyText.text = crystalModifyText.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Reassigns the same value only to rerun the setter's display, e.g. after the owner or hero
	/// changed.
	/// </summary>
	public void RefreshCrystalModify()
	{
		crystalModify = crystalModify;
	}

	/// <summary>
	/// Attack cost after modifiers, floored at 0: base 2 with a final modifier of -3 gives 0.
	/// Requires cardInfo.
	/// </summary>
	public int atkCrystal
	{
		get
		{
			return Mathf.Max(atkCrystalOrigin + finalCrystalModify, 0);
		}
	}

	public int atkCrystalOrigin
	{
		get
		{
			return cardInfo.atkCrystal;
		}
	}

	/// <summary>
	/// Adds the owner's hero modifier only when both player and hero exist.
	/// </summary>
	public virtual int finalCrystalModify
	{
		get
		{
			return player != null && player.hero != null ? crystalModify + player.hero.crystalModify : crystalModify;
		}
	}

	#endregion

	#region action

	/// <summary>
	/// Checks run in order: attack allowed, cost within player.crystal, occupied target, opposing
	/// side, nonzero attack. A hero tile then passes at any distance; any other target must be face
	/// up and cross-adjacent.
	/// </summary>
	public bool CanAttack(Tile tile)
	{
		if (!atkEnabled)
		{
			return false;
		}

		if (atkCrystal > player.crystal)
		{
			return false;
		}

		if (tile == null || tile.card == null)
		{
			return false;
		}

		if (tile.card.side == side)
		{
			return false;
		}

		if (atk == 0)
		{
			return false;
		}

		if (tile.IsHeroTile())
		{
			return true;
		}

		if (tile.card.IsPositive())
		{
			if (this.tile.IsNearCross(tile))
			{
				return true;
			}
		}

		return false;
	}

	public bool atkEnabled
	{
		set
		{
			_atkEnabled = value;
		}
		get
		{
			return _atkEnabled && _actionEnabled;
		}
	}

	/// <summary>
	/// Imprint cards never move; every other type may. Requires cardInfo.
	/// </summary>
	public bool Movable()
	{
		if (cardInfo.cardData.cardType == CardData.CardType.Imprint)
		{
			return false;
		}
		return true;
	}

	public bool CanMove(Tile tile)
	{
		if (!moveEnabled)
		{
			return false;
		}

		if (tile == null || tile.card != null)
		{
			return false;
		}

		if (this.tile.IsNearCross(tile))
		{
			return true;
		}

		return false;
	}

	public bool moveEnabled
	{
		set
		{
			_moveEnabled = value;
		}
		get
		{
			return _moveEnabled && _actionEnabled;
		}
	}

	/// <summary>
	/// The cost check is skipped when the skill selects its crystal later. The target needs a card,
	/// none of whose buffs may come from this card or share a gen id with any of the skill's three
	/// buff gens.
	/// </summary>
	public bool CanSkill(Tile tile)
	{
		if (!skillEnabled)
		{
			return false;
		}

		if (skill == null)
		{
			return false;
		}

		if (!skill.NeedSelectCrystal())
		{
			if (skill.crystal > player.crystal)
			{
				return false;
			}
		}

		if (tile == null || tile.card == null)
		{
			return false;
		}

		List<Buff> buffList = tile.card.GetBuffList();
		for (int i = 0; i < buffList.Count; i++)
		{
			Buff buff = buffList[i];

			// 已施加同技能光环的不能选
			if (buff.caster == this)
			{
				return false;
			}

			string genId = buff.GetGenId();
			if (genId.Equals(skill.GetData().buffGen) ||
				genId.Equals(skill.GetData().buffGenGuild) ||
				genId.Equals(skill.GetData().buffGenWitch))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True as soon as one tile passes; an empty list gives false.
	/// </summary>
	public bool CanSkill(List<Tile> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (CanSkill(list[i]))
			{
				return true;
			}
		}
		return false;
	}

	public bool skillEnabled
	{
		set
		{
			_skillEnabled = value;
		}
		get
		{
			return _skillEnabled && _actionEnabled;
		}
	}

	public bool actionEnabled
	{
		set
		{
			_actionEnabled = value;
		}
		get
		{
			return _actionEnabled;
		}
	}

	#endregion

	#region buff

	public virtual void AddBuff(Buff buff)
	{
		buffList.Add(buff);
	}

	public virtual void RemoveBuff(Buff buff)
	{
		buffList.Remove(buff);
	}

	public virtual void RemoveAllBuff()
	{
		buffList.Clear();
	}

	/// <summary>
	/// Returns the live list, not a copy, so callers see and change this card's buffs directly.
	/// </summary>
	public List<Buff> GetBuffList()
	{
		return buffList;
	}

	public virtual Transform GetBuffTrans()
	{
		return transform;
	}

	#endregion

	#region die

	/// <summary>
	/// The tile is freed before DeathEvent fires, so listeners see the card already off the board;
	/// the object lives on in Death state until OnDeadComplete.
	/// </summary>
	public void Die()
	{
		tile.RemoveCard();
		DeathEvent.Invoke(this);

		PlayAnim(Anim.Die);
		state = State.Death;
	}

	public void OnDeadComplete()
	{
		DealDead();
	}

	/// <summary>
	/// Spawns the death effect at the card and returns the object to the pool instead of destroying
	/// it.
	/// </summary>
	protected virtual void DealDead()
	{
		Effect.Create("CardDeath", transform.position);
		Remove();
	}

	public bool IsDead()
	{
		return state == State.Death;
	}

	public void Remove()
	{
		GameObjectPool.Recycle(gameObject);
	}

	#endregion

	public static Card NewInstance()
	{
		return GameObjectPool.Instantiate<Card>("Prefabs/Battle/Card");
	}

	public override string ToString()
	{
		return string.Format("[{0}, name={1}]", base.name, (cardInfo != null)?cardInfo.cardData.name.GetValue():string.Empty);
	}
}
