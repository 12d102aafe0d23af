/*
 * Creates Skill objects from skill_config and carries a skill use between players.
 * GetSkillAvailableTiles picks the legal targets, and PackMessageData writes the cost and target
 * tiles into an ISFSObject under "c" and "t". HandleSkill reads that object back, fills the acting
 * player's action data, fires the SkillBegin and UseMC buffs, deducts the crystal and creates one
 * skill buff per target.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// 技能管理
/// </summary>
public class SkillManager : ConfigManager
{
    public SkillManager()
    {
        InitByXML<SkillData>("XML/Config/All/skill_config");
    }

    public SkillData GetData(string id)
    {
        ConfigData data = null;
        dataDict.TryGetValue(id, out data);
        return data as SkillData;
    }

    /// <summary>
    /// These keys are shared by PackMessageData and HandleSkill, so the packing and reading sides
    /// must use the same ones.
    /// </summary>
    private const string LABEL_CRYSTAL = "c";
    private const string LABEL_TARGETS = "t";

    public Skill CreateSkill(Card owner, string skillId)
    {
        // An empty id, or one not in the table, gives null rather than an exception.
        if (StringUtil.Empty(skillId))
        {
            return null;
        }
        SkillData data = GetData(skillId);
        return data != null ? new Skill(owner, data) : null;
    }

    public List<Tile> GetSkillAvailableTiles(Skill skill, BattleController battleController)
    {
        List<Tile> tileList = new List<Tile>();
        Card owner = skill.owner;
        if (skill.GetData().sort == SkillData.Sort.Attack)
        {
            // face-up cards of the other side
            Player.Side oppSide = battleController.GetOppPlayer(owner.side).side;
            tileList = battleController.GetGridMap().GetTileListBySide(oppSide);
        }
        else if (skill.GetData().sort == SkillData.Sort.Flip)
        {
            // face-down cards of any side
            tileList = battleController.GetGridMap().GetReverseCardTileList();
        }
        else
        {
            // Crystal, MoreAction: the caster itself; its buff gens send the gain to a hero
            tileList.Add(owner.tile);
        }
        // Every candidate tile is finally filtered through the owner's CanSkill check.
        return tileList.FindAll(owner.CanSkill);
    }

    public ISFSObject PackMessageData(Skill skill, Tile target, List<Tile> availableTiles, BattleController battleController)
    {
        ISFSObject data = new SFSObject();
        // skill.crystal is the effective cost: a chosen amount as chosen, or a fixed cost after
        // the owner's crystal modify, floored at 0. A cost of 2 with a modify of -3 sends 0.
        data.PutInt(LABEL_CRYSTAL, skill.crystal);

        // the tiles the skill works on: the chosen one, or all the available ones
        List<Tile> targetList = skill.GetData().selectTile == SkillData.SelectTile.YES ? new List<Tile> { target } : availableTiles;
        GridMap gridMap = battleController.GetGridMap();
        // With select_tile YES only the chosen tile is sent; otherwise every available tile is
        // sent. The receiver works on this list rather than recomputing it.
        int[] indices = new int[targetList.Count];
        for (int i = 0; i < targetList.Count; i++)
        {
            indices[i] = gridMap.GetTileIndex(targetList[i]);
        }
        data.PutIntArray(LABEL_TARGETS, indices);
        return data;
    }

    public void HandleSkill(Skill skill, Tile targetTile, ISFSObject skillData, BattleController battleController)
    {
        if (skill.NeedSelectCrystal())
        {
            // Only a chosen cost is taken from the message; a fixed cost is recomputed locally
            // from the card's own modify.
            skill.crystal = skillData.GetInt(LABEL_CRYSTAL);
        }

        SkillActionData actionData = new SkillActionData();
        actionData.owner = skill.owner;
        actionData.skill = skill;
        actionData.crystalOrigin = skill.crystal;
        actionData.targetTile = skill.GetData().selectTile == SkillData.SelectTile.YES ? targetTile : null;
        GridMap gridMap = battleController.GetGridMap();
        int[] indices = skillData.GetIntArray(LABEL_TARGETS);
        // Tiles whose card is gone are skipped, so targetList can be shorter than the index array,
        // or empty.
        for (int i = 0; i < indices.Length; i++)
        {
            Card card = gridMap.GetTile(indices[i]).card;
            if (card != null)
            {
                actionData.targetList.Add(card);
            }
        }

        Player player = battleController.GetActionPlayer();
        // Stored on the acting player before the buff calls below run.
        player.actionData = actionData;

        BuffManager buffManager = battleController.GetBuffManager();
        // With no targets, SkillBegin is fired with null.
        Card firstTarget = actionData.targetList.Count > 0 ? actionData.targetList[0] : null;
        buffManager.EffectBuff(BuffData.Opportune.SkillBegin, battleController, firstTarget);
        buffManager.EffectBuff(BuffData.Opportune.UseMC, battleController, skill.owner);

        // The deduction reads actionData.crystal after the SkillBegin and UseMC buffs have run,
        // not skill.crystal.
        player.crystalOrigin -= actionData.crystal;

        for (int i = 0; i < actionData.targetList.Count; i++)
        {
            // Creates one skill buff per remaining target, in the order of the sent indices.
            buffManager.CreateSkillBuff(skill, actionData.targetList[i], battleController);
        }
    }
}
