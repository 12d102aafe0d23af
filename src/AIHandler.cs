/*
 * Three checkers each fill one part of an AIData for the card that owns it: a skill plan, an
 * attack plan and a move plan. Each Check returns false without doing anything when its part has
 * already left the Wait state. Otherwise it records a decision, or a CantSkill, CantAttack or
 * NoMove state, and returns true. The skill checker draws a random crystal amount and a random
 * accepted tile. The attack checker ranks the reachable targets by hp. The move checker runs a
 * breadth-first search over the grid and returns the first step toward the closest enemy card.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIHandler {

}

public class AISkillChecker {
	public AISkillChecker() {

	}

	public bool Check(AIData data, BattleController battleController) {
		// Any state other than Wait means this part was already decided, so false tells the caller
		// nothing new was set.
		if(data.skillData.state != AISkillData.State.Wait) {
			return false;
		}

		if(data.owner.skill == null) {
			data.skillData.state = AISkillData.State.CantSkill;
			return true;
		}

		var card = data.owner;
		var skill = card.skill;
		var player = battleController.GetActionPlayer();

		// Random.Range with int bounds excludes the upper bound, so the cost is drawn from 1 to
		// min(crystal, 9). With 4 crystals the draw is 1, 2, 3 or 4.
		if(skill.NeedSelectCrystal()) {
			var max = Mathf.Min(player.crystal, 9);

			skill.crystal = Random.Range(1, max + 1);
		}
		// This catches any cost, drawn or fixed, that is higher than what the acting player holds.
		if(player.crystal < skill.crystal) {
			data.skillData.state = AISkillData.State.CantSkill;
			return true;
		}

		// Normal is set here before the tile checks, and the branches below can still turn it back
		// to CantSkill.
		data.skillData.skill = skill;
		data.skillData.state = AISkillData.State.Normal;

		var availableTileList = battleController.GetSkillManager().GetSkillAvailableTiles(skill, battleController);
		var selectTile = skill.GetData().selectTile;
		if(selectTile == SkillData.SelectTile.YES) {
			// The work copy lets tiles be drawn at random without repeats while the full list
			// stays intact for availableTileList.
			var tmpTileList = new List<Tile>();
			tmpTileList.AddRange(availableTileList);
			while(tmpTileList.Count > 0) {
				var tile = ListExtension.RemoveRandom(tmpTileList);
				if(card.CanSkill(tile)) {
					data.skillData.target = tile;
					break;
				}
			}
			if(data.skillData.target == null) {
				data.skillData.state = AISkillData.State.CantSkill;
				return true;
			}
		} else {
			// Skills without a chosen tile must pass CanSkill against the whole list, and an empty
			// list always fails.
			if(availableTileList.Count == 0 || !card.CanSkill(availableTileList)) {
				data.skillData.state = AISkillData.State.CantSkill;
				return true;
			}
		}

		data.skillData.availableTileList = availableTileList;

		// The chance depends only on the skill's sort: 0.5 for Crystal, 0.1 for MoreAction and 0.2
		// for every other sort.
		switch(skill.GetData().sort) {
			case SkillData.Sort.Crystal:
				// 增添魔力
				data.skillData.chance = 0.5f;
				break;
			case SkillData.Sort.MoreAction:
				// 增添AP
				data.skillData.chance = 0.1f;
				break;
			default:
				// 需要攻擊
				data.skillData.chance = 0.2f;
				break;
		}

		return true;
	}
}

public class AIAttackChecker {
	public AIAttackChecker() {

	}

	public bool Check(AIData data, BattleController battleController) {
		if(data.attackData.state != AIAttackData.State.Wait) {
			return false;
		}

		var card = data.owner;
		
		// The planned damage starts as the card's full atk, and a kill below lowers it to the
		// target's hp.
		var damage = card.atk;
		if(damage == 0) {
			data.attackData.state = AIAttackData.State.CantAttack;
			return true;
		}
		data.attackData.damage = damage;

		var attackableTileList = battleController.GetAttackableTiles(card);
		if(attackableTileList.Count == 0) {
			data.attackData.state = AIAttackData.State.CantAttack;
			return true;
		}

		// The first tile that passes CanAttack becomes the fallback target. A killable tile then
		// replaces it. Among killable tiles the one with the highest hp wins, and among non-kill
		// tiles in Normal state the one with the lowest hp wins. Example with atk 3 and tiles of
		// hp 5, 2 and 3: 5 becomes Normal, then 2 becomes Kill with damage 2, then 3 replaces it
		// with damage 3.
		for(var i = 0; i < attackableTileList.Count; i++) {
			var tile = attackableTileList[i];
			
			if(!card.CanAttack(tile)) {
				continue;
			}
			if(data.attackData.target == null) {
				data.attackData.target = tile;
				data.attackData.state = card.IsImprint() ? AIAttackData.State.ImprintNormal : AIAttackData.State.Normal;
			}
			var targetCard = tile.card;
			if(targetCard.hp <= damage) {
				// 可以擊殺
				if(data.attackData.state != AIAttackData.State.Kill) {
					data.attackData.target = tile;
					data.attackData.state = card.IsImprint() ? AIAttackData.State.ImprintKill : AIAttackData.State.Kill;
					data.attackData.damage = targetCard.hp;
					continue;
				} else if(targetCard.hp > data.attackData.target.card.hp) {
					// 多次可擊殺的目標,會選擇hp較高之攻擊目標
					data.attackData.target = tile;
					data.attackData.damage = targetCard.hp;
					continue;
				}
			} else {
				// 殘血優先攻擊
				if(data.attackData.state == AIAttackData.State.Normal) {
					if(targetCard.hp < data.attackData.target.card.hp) {
						data.attackData.target = tile;
						continue;
					}
				}
			}
		}

		// Wait is left only when no tile passed CanAttack.
		if(data.attackData.state == AIAttackData.State.Wait) {
			// 沒有找到目標不會繼續判斷下去
			data.attackData.state = AIAttackData.State.CantAttack;
		}

		return true;
	}
}

public class AIMoveChecker {
	/// <summary>
	/// searchDict marks grid indices already seen, open is the FIFO queue of the search, and step
	/// carries the depth between GetMoveTile, CheckMoveTile and Check.
	/// </summary>
	private Dictionary<int, Tile> searchDict = new Dictionary<int, Tile>();
	private List<AIPathData> open = new List<AIPathData>();
	private int step;

	public AIMoveChecker() {

	}

	public bool Check(AIData data, BattleController battleController) {
		if(data.moveData.state != AIMoveData.State.Wait) {
			return false;
		}

		var card = data.owner;
		// Cards with zero atk are never moved toward enemies, just like cards that are not
		// Movable.
		if(card.atk == 0 || !card.Movable()) {
			data.moveData.state = AIMoveData.State.NoMove;
			return true;
		}

		data.moveData.target = GetMoveTile(card, battleController);
		data.moveData.state = data.moveData.target == null ? AIMoveData.State.NoMove : AIMoveData.State.CloseTo;
		if(data.moveData.target != null) {
			// step is the depth of the node whose neighbour held the enemy, plus one. The start is
			// 1, so an enemy next to a tile one move away gives 3.
			data.moveData.step = step;
		}
		return true;
	}

	/// <summary>
	/// Breadth-first search from the card's tile. Each expanded node checks its four neighbours in
	/// random order, so ties between equally near paths break at random. The search stops at the
	/// first expanded node that has an enemy beside it, then walks parent links back to the node
	/// directly under the start. If that node is the start itself, the enemy is already adjacent
	/// and null is returned, so the card does not move.
	/// </summary>
	private Tile GetMoveTile(Card card, BattleController battleController) {
		searchDict.Clear();
		open.Clear();
		// The fields are reset here because one checker instance keeps them from search to search.
		step = 1;

		var start = card.tile;
		var startData = new AIPathData(start, null, step);

		open.Add(startData);
		// The start is marked as seen so that no neighbour can queue it again.
		searchDict.Add(battleController.GetGridMap().GetTileIndex(start), start);

		var childTileList = new List<Tile>();

		while(open.Count > 0) {
			var data = open[0];
			open.RemoveAt(0);
			step = data.step + 1;

			childTileList.Clear();
			childTileList.Add(data.tile.top);
			childTileList.Add(data.tile.bottom);
			childTileList.Add(data.tile.left);
			childTileList.Add(data.tile.right);

			CheckMoveTile(start, data, childTileList.RemoveRandom(), battleController);
			CheckMoveTile(start, data, childTileList.RemoveRandom(), battleController);
			CheckMoveTile(start, data, childTileList.RemoveRandom(), battleController);
			CheckMoveTile(start, data, childTileList.RemoveRandom(), battleController);

			if(data.nearCard != null) {
				var target = data;
				// The walk stops at the child of startData, which is the one tile the card should
				// step onto.
				while(target.parent != null && target.parent != startData) {
					target = target.parent;
				}
				if(target != startData) {
					return target.tile;
				} else {
					break;
				}
			}
		}
		return null;
	}

	private void CheckMoveTile(Tile start, AIPathData origin, Tile target, BattleController battleController) {
		if(target == null) {
			return;
		}

		var index = battleController.GetGridMap().GetTileIndex(target);
		// A tile is judged once only. An occupied tile met first by one node is never seen again
		// from another node.
		if(searchDict.ContainsKey(index)) {
			return;
		}
		searchDict.Add(index, target);

		// Only empty tiles are queued. Occupied tiles block the path, and an opposing card that
		// passes IsPositive is recorded on the node that found it, keeping the one with the lowest
		// hp.
		if(target.card == null) {
			// 允許搜尋
			var data = new AIPathData(target, origin, step);
			open.Add(data);
		} else if(target.card.IsPositive() && target.card.side != start.card.side) {
			// 找到最近的敵方卡牌,並記錄第一個走到距離它最近的位子
			if(origin.nearCard == null) {
				origin.nearCard = target.card;
			} else if(target.card.hp < origin.nearCard.hp) {
				origin.nearCard = target.card;
			}
		}
	}
}
