/*
 * A buff instance built from one BuffGenData. The constructor looks up the BuffData that the gen
 * data's buff id names. Its numbers come from the param and extra strings, either summed as single
 * integers or summed element by element as pipe-separated lists. The visual effects it spawns are
 * kept so that OnRemove can end them all. owner must be set before OnActive or OnEffect runs,
 * because both place effects at the owner's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff {
	private BuffData _data;

	private BuffGenData buffGenData;

	public int maxEffectCount;
	public int effectCount;
	public int interval;
	public int duration;
	public int turnCount;
	public Card caster;
	public Card owner;
	public string param;
	public string extra;

	private List<Effect> effectList = new List<Effect>();

	public Buff(BuffGenData buffGenData) {
		this.buffGenData = buffGenData;

		var buffId = buffGenData.buff;
		_data = ConfigHelper.GetManager<BuffManager>().GetData(buffId);

		effectList.Clear();
	}

	public BuffData data {
		get { return _data; }
	}

	public int GetIntValue() {
		// Example: param "3" and extra "2" give 5.
		return StringUtil.ToInt(param) + StringUtil.ToInt(extra);
	}

	/// <summary>
	/// The shorter array is padded with zeros by Resize, so param "2|3" with extra "1|1|4" gives 3,
	/// 4 and 4.
	/// </summary>
	public int[] GetIntArr() {
		var effectArr = StringUtil.SplitToInt(param, '|');
		var extraArr = StringUtil.SplitToInt(extra, '|');
		System.Array.Resize(ref effectArr, Mathf.Max(effectArr.Length, extraArr.Length));
		for(var i = 0; i < extraArr.Length; i++) {
			effectArr[i] += extraArr[i];
		}
		return effectArr;
	}

	public BuffGenData.Target GetEffectTarget() {
		return buffGenData.target;
	}

	public string GetEffect() {
		return buffGenData.effect;
	}

	public string GetEffectActive() {
		return buffGenData.effectActive;
	}

	public string GetEffectEffect() {
		return buffGenData.effectEffect;
	}

	public string GetGenId() {
		return buffGenData.id;
	}

	public string GetTimeUpBuffGenId() {
		return buffGenData.timeUp;
	}

	public string GetEndBuffGenId() {
		return buffGenData.end;
	}

	public void OnRemove() {
		for(var i = 0; i < effectList.Count; i++) {
			effectList[i].OnEnd();
		}
		effectList.Clear();
	}

	public void OnActive() {
		if(GetEffectActive().Empty()) {
			return;
		}
		// The active effect is also given the owner's transform, unlike OnEffect's, which is
		// placed at a position only.
		var effect = Effect.Create(GetEffectActive(), owner.transform.position, null, owner.transform);
		if(effect != null) {
			effectList.Add(effect);
		}
	}

	public void OnEffect() {
		if(GetEffectEffect().Empty()) {
			return;
		}
		var effect = Effect.Create(GetEffectEffect(), owner.transform.position);
		if(effect != null) {
			effectList.Add(effect);
		}
	}

	public int rate;
}
