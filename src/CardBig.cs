/*
 * Shows a large detail view of a card: Init fills faction art, name, skill description, cost,
 * attack, hp and portrait from card data, from a CardInfo or from a live Card. Flip first sets the
 * opposite face, and the animation's completion through FlipUpComplete toggles it to the requested
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardBig : MonoBehaviour
{
	public enum State
	{
		Normal,
		Flip
	}

	public Animator animator;
	public RectTransform rectTrans;

	public bool m_IsPositive = false;

	public GameObject frontObj;
	public GameObject backObj;

	public Image factionBg;
	public Sprite[] factionBgSprites;
	public Image factionIcon;
	public Sprite[] factionIconSprites;

	public Image nameBg;
	public Sprite[] nameBgSprites;
	public Text nameTxt;
	public Text infoTxt;

	public Image portraitBg;
	public Image portraitChar;

	public GameObject crystalObj;
	public Text crystalTxt;

	public GameObject dmgObj;
	public Text damageTxt;

	public GameObject hpObj;
	public Text hpTxt;

	public Image backImg;
	public Sprite[] backSprites;

	CardInfo m_CardInfo;
	CardData _cardData;

	CallBackUtil.SimpleCallBack updateDelegate;

	void Awake()
	{
		rectTrans = transform as RectTransform;
	}

	void OnDestroy()
	{
		if (m_CardInfo != null)
		{
			m_CardInfo = null;
		}
	}

	void Start()
	{

	}

	/// <summary>
	/// Init the specified cardInfo.
	/// </summary>
	public void Init(CardInfo cardInfo)
	{
		// OnDestroy is reused to drop the previous CardInfo; a null argument returns early and
		// keeps the card data already shown.
		OnDestroy();

		if (cardInfo == null)
		{
			return;
		}

		m_CardInfo = cardInfo;
		Init(cardInfo.cardData);
	}

	/// <summary>
	/// Init the specified cardData.
	/// </summary>
	public void Init(CardData cardData)
	{
		_cardData = cardData;
		if (cardData == null)
		{
			return;
		}

		// An int-backed enum's hash code is its value, so it indexes the sprite arrays; the back
		// sprite is clamped to the last entry, e.g. faction 3 with two back sprites uses index 1.
		int faction = cardData.faction.GetHashCode();
		backImg.sprite = backSprites[Mathf.Min(faction, backSprites.Length - 1)];
		factionBg.sprite = factionBgSprites[faction];
		factionIcon.sprite = factionIconSprites[cardData.cardType.GetHashCode()];
		nameBg.sprite = nameBgSprites[faction];
		nameTxt.text = cardData.name.GetValue();
		// Without skill data the description and cost are blank and the cost object is hidden.
		SkillData skillData = ConfigHelper.GetManager<SkillManager>().GetData(cardData.skill);
		infoTxt.text = skillData != null ? skillData.desc.GetValue(): string.Empty;
		crystalTxt.text = skillData != null ? skillData.crystalStr : string.Empty;
		crystalObj.SetActive(skillData != null);
		damageTxt.text = cardData.atk.ToString();
		hpTxt.text = cardData.hp.ToString();
		portraitBg.sprite = cardData.GetBgSprite();
		portraitChar.sprite = cardData.GetCharSprite();
	}

	/// <summary>
	/// The live skill's cost string replaces the configured one after the data fill.
	/// </summary>
	public void Init(Card card)
	{
		Init(card.cardData);
		if (card.skill != null)
		{
			crystalTxt.text = card.skill.crystalStr;
		}
	}

	public CardData GetData()
	{
		return _cardData;
	}

	public CardInfo GetInfo()
	{
		return m_CardInfo;
	}

	public void SetPositive(bool value)
	{
		if (value)
		{
			backObj.SetActive(false);
			frontObj.SetActive(true);
			m_IsPositive = true;
		}
		else
		{
			frontObj.SetActive(false);
			backObj.SetActive(true);
			m_IsPositive = false;
		}
	}

	public bool IsPositive()
	{
		return m_IsPositive;
	}

	/// <summary>
	/// Flip(true) first shows the back, then the animation's FlipUpComplete turns it face up; on an
	/// inactive object the toggle happens at once instead.
	/// </summary>
	public void Flip(bool positive)
	{
		SetPositive(!positive);

		if (gameObject.activeSelf)
		{
			animator.Play("CardBigFlipUp");
		}
		else
		{
			SetPositive(!IsPositive());
		}
	}

	public void FlipUpComplete()
	{
		SetPositive(!IsPositive());
	}

	public void FilpDownComplete()
	{
	}

	void FixedUpdate()
	{

	}

	public static CardBig NewInstance()
	{
		return GameObjectPool.Instantiate<CardBig>("Prefabs/Battle/CardBig");
	}
}
