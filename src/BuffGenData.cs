/*
 * Describes how a buff is given out. It holds the buff id to create, a modifier for its
 * parameters, an effect count, a duration and an interval, a target choice, the gen ids that
 * follow at end and at time-up, and three effect names. Init clamps the counts, and ModifyParam
 * rewrites a pipe-separated integer parameter with the modifier.
 */
using UnityEngine;
using System.Xml;

public class BuffGenData : ConfigData {
	public enum Target {
		SkillTarget,
		OppHero,
		SelfHero,
		WitchHero,
		GuildHero,
		AttackTarget,
	}

	public string buff;
	public string paramModify;
	public string extra;
	public int effectCount;
	public int duration;
	public int interval;
	public Target target;
	public string end;
	public string timeUp;
	public string effect;
	public string effectActive;
	public string effectEffect;

	public override void Init (XmlElement xml) {
		id = xml.GetAttribute("id");
		buff = xml.GetAttribute("buff");
		paramModify = xml.GetAttribute("p_modify");
		extra = xml.GetAttribute("extra");
		effectCount = StringUtil.ToInt(xml.GetAttribute("count"));
		// A negative count means unlimited uses, stored as int.MaxValue. A count of 0 is raised to
		// 1.
		effectCount = effectCount < 0 ? int.MaxValue : Mathf.Max(effectCount, 1);
		duration =  StringUtil.ToInt(xml.GetAttribute("duration"));
		// The interval is at least 1.
		interval = Mathf.Max(StringUtil.ToInt(xml.GetAttribute("interval")), 1);
		target = EnumHelper.GetEnumByCode<Target>(StringUtil.ToInt(xml.GetAttribute("target")));
		end = xml.GetAttribute("end");
		timeUp = xml.GetAttribute("timeup");
		effect = xml.GetAttribute("effect");
		effectActive = xml.GetAttribute("eff_act");
		effectEffect = xml.GetAttribute("eff_eff");
	}

	/// <summary>
	/// An x prefix multiplies each value and a d prefix divides it with integer division. Any other
	/// modifier is parsed as a whole number and added. For "3|5", x2 gives "6|10", d2 gives "1|2"
	/// and -1 gives "2|4".
	/// </summary>
	public string ModifyParam(string param) {
		if(param.Empty()) {
			return param;
		}

		if(paramModify.Empty()) {
			return param;
		}

		var head = paramModify.Substring(0,1);
		var arr = StringUtil.SplitToInt(param, '|');
		for(var i = 0; i < arr.Length; i++) {
			var value = arr[i];

			if(head.Equals("x")) {
				value *= StringUtil.ToInt(paramModify.Substring(1));
			} else if(head.Equals("d")) {
				value /= StringUtil.ToInt(paramModify.Substring(1));
			} else {
				value += StringUtil.ToInt(paramModify);
			}

			arr[i] = value;
		}
		return StringUtil.Join(arr, "|");
	}
}
