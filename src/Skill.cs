using UnityEngine;

public class Skill
{
    public Card owner;

    private SkillData data;
    private int _crystal;

    public Skill(Card owner, SkillData data)
    {
        this.owner = owner;
        this.data = data;
        _crystal = data.crystal;
    }

    public SkillData GetData()
    {
        return data;
    }

    // a chosen crystal is spent as chosen; a fixed one follows the card's crystal modify, as atkCrystal does
    public int crystal
    {
        get
        {
            return NeedSelectCrystal() ? _crystal : Mathf.Max(_crystal + owner.finalCrystalModify, 0);
        }
        set
        {
            _crystal = value;
        }
    }

    public string crystalStr
    {
        get
        {
            return data.crystalStr;
        }
    }

    public string desc
    {
        get
        {
            return data.desc.GetValue();
        }
    }

    public bool NeedSelectCrystal()
    {
        return data.crystalStr == SkillData.SELECT_CRYSTAL;
    }

    // the chosen crystal feeds the buff gens' p_modify; a fixed skill's buffs use their own extra
    public string GetParam()
    {
        return NeedSelectCrystal() ? _crystal.ToString() : string.Empty;
    }
}
