/*
 * Holds one card's definition parsed from an XML element: enums are read from numeric codes,
 * features from a comma list, and the art sprites are loaded from Resources by id and by bg name.
 */
using System.Xml;

public class CardData : ConfigData
{
	public enum CardType
	{
		None,
		Conjuration,
		Enchantment,
		Mould,
		Imprint,
		MagicBook,
		MagicCircle,
		Curse,
		Bless,
		Troubadour,
		MagicShield
	}

	public enum Target
	{
		All,
		Opponent,
		Self
	}

	public enum Range
	{
		NearCross
	}

	public enum Feature
	{
		None,
		Activate,
		Assemble,
		Ambush,
		Origin,
		Sneak,
		Facilities,
		Counterattack,
		Summon,
		Destroy,
		Strengthen,
		Collect,
		Increase,
		Guide,
		Charm,
		EMPTY_1,
		Operate,
		Protect,
		Spread
	}

	public enum Sort
	{
		None,

		Basic,
	}

	public enum Camp
	{
		Witch,
		Guild,
		Neutral
	}

	public enum Faction
	{
		None,
		Earth,
		Fire,
		Water
	}

	/// <summary>
	/// Fixed attack cost given to every Imprint card in place of its atk.
	/// </summary>
	public const int IMPRINT_ATTACK_CRYSTAL = 10;

	public ConfigWord name;
	public ConfigWord desc;
	public Camp camp;
	public Faction faction;
	public CardType cardType;
	public Feature[] features;
	public Target target;
	public Range range;
	public int crystal;
	public int atk;
	public string atkEffect;
	public int hp;
	public string skill;
	public string buff;
	public string bg;
	public Sort sort;

	public CardData()
	{
	}

	public override void Init(XmlElement xml)
	{
		id = xml.GetAttribute("id");
		name = new ConfigWord("name", xml);
		desc = new ConfigWord("desc", xml);
		camp = EnumHelper.GetEnumByCode<Camp>(StringUtil.ToInt(xml.GetAttribute("camp")));
		faction = EnumHelper.GetEnumByCode<Faction>(StringUtil.ToInt(xml.GetAttribute("faction")));
		cardType = EnumHelper.GetEnumByCode<CardType>(StringUtil.ToInt(xml.GetAttribute("type")));
		features = StringUtil.SplitToEnum<Feature>(xml.GetAttribute("feature"), ',');
		target = EnumHelper.GetEnumByCode<Target>(StringUtil.ToInt(xml.GetAttribute("target")));
		range = EnumHelper.GetEnumByCode<Range>(StringUtil.ToInt(xml.GetAttribute("range")));
		// Cost copies atk except for Imprint cards: atk 4 gives cost 4 on an ordinary card and 10
		// on an Imprint.
		crystal = atk = StringUtil.ToInt(xml.GetAttribute("atk"));
		if (cardType == CardType.Imprint)
		{
			crystal = IMPRINT_ATTACK_CRYSTAL;
		}
		atkEffect = xml.GetAttribute("atk_effect");
		hp = StringUtil.ToInt(xml.GetAttribute("hp"));
		skill = xml.GetAttribute("skill");
		buff = xml.GetAttribute("buff");
		bg = xml.GetAttribute("bg");
		sort = EnumHelper.GetEnumByCode<Sort>(StringUtil.ToInt(xml.GetAttribute("sort")));
	}

	/// <summary>
	/// Character art is keyed by card id, background art by bg; Resources.Load gives null when no
	/// sprite is at the path.
	/// </summary>
	public UnityEngine.Sprite GetCharSprite()
	{
		return UnityEngine.Resources.Load<UnityEngine.Sprite>("Textures/Cards/" + id);
	}

	public UnityEngine.Sprite GetBgSprite()
	{
		return UnityEngine.Resources.Load<UnityEngine.Sprite>("Textures/CardBgs/" + bg);
	}
}
