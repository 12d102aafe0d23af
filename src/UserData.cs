/*
 * Holds the player's account fields read from a JSON object, and derives level and experience
 * progress from the ExpManager entry that matches the total exp.
 */
using LitJson;

/// <summary>
/// 玩家数据
/// </summary>
public class UserData
{
    public int id;
    public string witchId;
    public int coin;
    public int diamond;
    public int exp;
    private int physical;

    public void Init(JsonData user)
    {
        id = JsonUtil.ToInt(user, "id");
        witchId = JsonUtil.ToString(user, "witch_id");
        coin = JsonUtil.ToInt(user, "coin");
        diamond = JsonUtil.ToInt(user, "diamond");
        exp = JsonUtil.ToInt(user, "exp");
        // Physical arrives as a string and goes through StringUtil.ToInt, so a malformed value
        // becomes 0.
        SetPhysical(JsonUtil.ToString(user, "physical"));
    }

    public void SetPhysical(string physical)
    {
        this.physical = StringUtil.ToInt(physical);
    }

    private ExpData expData
    {
        // The entry is looked up again on every read, so level and progress follow exp as soon as
        // it changes.
        get { return ConfigHelper.GetManager<ExpManager>().GetDataByExp(exp); }
    }

    public int level
    {
        get { return expData.level; }
    }

    // 当前等级内的经验，如 "50/200"
    public string expStr
    {
        get
        {
            ExpData data = expData;
            // An expEnd of 0 marks the last level: no cap is shown and expPercent reports full.
            if (data.expEnd == 0)
            {
                return (exp - data.expStart).ToString();
            }
            return (exp - data.expStart) + "/" + (data.expEnd - data.expStart);
        }
    }

    public float expPercent
    {
        get
        {
            ExpData data = expData;
            if (data.expEnd == 0)
            {
                return 1f;
            }
            // The cast avoids integer division: with expStart 100, expEnd 300 and exp 150, this
            // gives 50 / 200 = 0.25.
            return (float)(exp - data.expStart) / (data.expEnd - data.expStart);
        }
    }
}
