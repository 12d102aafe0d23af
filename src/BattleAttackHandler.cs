/*
 * Plays out one attack from the selected card on the hovered card. On the first fixed step it
 * builds damage action data and stores it on the acting player. It then lets attack-start and
 * crystal-use buffs act on that data, charges the crystal cost and spawns the attack effect turned
 * toward the target. The effect's hit event applies the damage held in that data. Its end event
 * drops both cards back and ends the player's action.
 */
using UnityEngine;

public class BattleAttackHandler : BattleHandler
{
    Effect effect;
	private BattleController battleController;

	public override void Begin(BattleController battleController)
	{
		this.battleController = battleController;
		this.effect = null;
	}

	public override void FixedUpdate(BattleController battleController)
	{
		// The field is reset only in Begin, so the setup below runs once per attack.
		if (effect == null)
        {
			Card attacker = battleController.selectedCard;
			Card target = battleController.hoverCard;
			DamageActionData actionData = new DamageActionData ();
			actionData.owner = attacker;
			actionData.crystalOrigin = attacker.atkCrystal;
			actionData.damageOrigin = attacker.atk;
			actionData.targetTile = target.tile;
			actionData.targetList.Add(target);

			Player player = battleController.GetActionPlayer ();
			player.actionData = actionData;

			// Buffs run after the action data is stored on the player, so they can read it, and
			// the crystal value below is charged only after they have run.
			battleController.GetBuffManager ().EffectBuff (BuffData.Opportune.AttackBegin, battleController, target);
			battleController.GetBuffManager ().EffectBuff (BuffData.Opportune.UseMC, battleController, attacker);

			player.crystalOrigin -= actionData.crystal;

			effect = Effect.Create (attacker.cardInfo.cardData.atkEffect, attacker.transform, target.transform, null);
			effect.HitEvent.AddListener (OnEffectHit);
			effect.EndEvent.AddListener (OnEffectEnd);
			// Turns the effect about Z to point from attacker to target using the X and Z world
			// offsets; a target straight along +X gives 0 degrees and one along +Z gives 90.
			Vector3 dir = target.transform.position - attacker.transform.position;
			float radian = Mathf.Atan2 (dir.z, dir.x);
			float angle = radian * Mathf.Rad2Deg;
			effect.transform.localEulerAngles = new Vector3 (0, 0, angle);
        }
    }

    private void OnEffectHit(Effect effect)
    {
		Card attacker = battleController.selectedCard;
		Card target = battleController.hoverCard;
		// Damage is read from the action data stored in FixedUpdate, not from the attacker's atk.
		int actionDamage = (battleController.GetActionPlayer().actionData as DamageActionData).damage;
		battleController.MakeDamage(attacker, target, actionDamage);
    }

    private void OnEffectEnd(Effect effect)
    {
        effect = null;
		Card attacker = battleController.selectedCard;
		Card target = battleController.hoverCard;

		attacker.state = Card.State.Drop;

		// A dead target is left in its current state.
		if (!target.IsDead())
		{
			target.state = Card.State.Drop;
		}

		battleController.PlayerActEnd();
    }
}
