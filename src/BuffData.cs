/*
 * One buff definition read from an XML element. It holds the buff type, the opportune trigger with
 * its limit, sort and parameter, the turn it applies in, a shield pattern, a matching end
 * condition and three raw parameter strings. Every enum field is filled from an integer attribute
 * code through EnumHelper.
 */
using UnityEngine;
using System.Xml;

public class BuffData : ConfigData {

	public enum BuffType {
		None,
		ModifyAP,			// 增減行動力
		ModifyMCSpend,		// 增減魔晶所需量
		GetMC,				// 可以取得額外魔晶獎勵
		FlipCard,			// 直接翻牌
		GetExtraMC,			// 取得獎勵時，最大量增加
		ModifyDamage,		// 增減傷害
		Damage,				// 直接傷害
		Disaction,			// 禁止行動
		ModifyProperty,		// 增減屬性
		Heal,				// 治療
		Destroy,			// 摧毀
	}

	public enum Opportune {
		None,
		TurnBegin,			// 在回合開始時
		AttackBegin,		// 當發動攻撃時
		SkillBegin,			// 當發動技能時
		Damage,				// 當受到傷害
		CreateComplete,		// 當出現完成時
		UseMC,				// 當使用MC時
		ActionEnd,			// 當行動結束時
		ShieldHit,			// 當被攻撃時
		Destroy,			// 當目標卡片被摧毀時
	}

	public enum Limit {
		None,
		Target,
		TargetDead,
		Self,
		SelfDead,
	}
	public enum Sort {
		Card,
		Hero,
		OppCard,
		SelfCard,
	}

	public enum EffectTurn {
		BothTurn,
		MyTurn,
		EnemyTurn,
	}

	public enum Shield {
		None,
		NearCross,
	}

	/// <summary>
	/// buffType selects what the buff does when it triggers.
	/// </summary>
	public BuffType buffType;

	/// <summary>
	/// opportune names the event that triggers the buff, and oppLimit, oppSort and oppParam narrow
	/// which cases count.
	/// </summary>
	public Opportune opportune;
	public Limit oppLimit;
	public Sort oppSort;
	public int oppParam;

	public EffectTurn effectTurn;
	public Shield shield;

	/// <summary>
	/// The end fields use the same Limit and Sort scheme as the trigger fields to describe when the
	/// buff ends.
	/// </summary>
	public Limit endLimit;
	public Sort endSort;
	public int endParam;

	/// <summary>
	/// The parameters stay as raw strings, so each buff type parses its own format, such as
	/// pipe-separated integers.
	/// </summary>
	public string param1;
	public string param2;
	public string param3;

	public override void Init (XmlElement xml) {
		id = xml.GetAttribute("id");
		buffType = EnumHelper.GetEnumByCode<BuffType>(StringUtil.ToInt(xml.GetAttribute("type")));
		opportune = EnumHelper.GetEnumByCode<Opportune>(StringUtil.ToInt(xml.GetAttribute("opportune")));
		oppLimit = EnumHelper.GetEnumByCode<Limit>(StringUtil.ToInt(xml.GetAttribute("opp_limit")));
		oppSort = EnumHelper.GetEnumByCode<Sort>(StringUtil.ToInt(xml.GetAttribute("opp_sort")));
		oppParam =  StringUtil.ToInt(xml.GetAttribute("opp_param"));
		effectTurn = EnumHelper.GetEnumByCode<EffectTurn>(StringUtil.ToInt(xml.GetAttribute("turn")));
		shield = EnumHelper.GetEnumByCode<Shield>(StringUtil.ToInt(xml.GetAttribute("shield")));
		endLimit = EnumHelper.GetEnumByCode<Limit>(StringUtil.ToInt(xml.GetAttribute("end_limit")));
		endSort = EnumHelper.GetEnumByCode<Sort>(StringUtil.ToInt(xml.GetAttribute("end_sort")));
		endParam = StringUtil.ToInt(xml.GetAttribute("end_param"));
		param1 = xml.GetAttribute("param1");
		param2 = xml.GetAttribute("param2");
		param3 = xml.GetAttribute("param3");
	}
}
