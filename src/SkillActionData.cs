/*
 * Skill action adding the skill, its target cards and a crystal cost floored at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillActionData : ActionData
{
	public Skill skill;
	public int crystalOrigin;
	public int crystalModify;
	public List<Card> targetList = new List<Card>();

	public int crystal
	{
		get
		{
			return Mathf.Max(crystalOrigin + crystalModify, 0);
		}
	}
}
