/*
 * Skill action carrying damage, whose total is floored at zero.
 */
using UnityEngine;

public class DamageActionData : SkillActionData
{
	public int damageOrigin;
	public int damageModify;

	public int damage
	{
		get
		{
			return Mathf.Max(damageOrigin + damageModify, 0);
		}
	}
}
