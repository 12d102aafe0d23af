/*
 * Loads level experience thresholds from XML and answers which level an experience total belongs
 * to. Each entry reads only its start value, and the manager fills each level's end from the next
 * level's start as entries are added, so the last level keeps an end of zero and is open-ended.
 */
using System.Collections.Generic;
using System.Xml;
/// <summary>
/// 经验配置
/// </summary>
public class ExpData: ConfigData {
    public int level;
    public int expStart;
    public int expEnd;

    public ExpData() {}

    public override void Init(XmlElement xml)
    {
        id = xml.GetAttribute("id");
        level = StringUtil.ToInt(id);
        expStart = GetInt(xml, "exp");
    }

    /// <summary>
    /// An end of zero marks the top level, where any exp at or above its start counts. Example:
    /// starts of 0 and 100 give level 1 the range 0 to 99, so IsInLevel(50) is true and
    /// IsInLevel(100) is false.
    /// </summary>
    public bool IsInLevel(int exp) {
        if (expEnd == 0) {
            return exp >= expStart;
        } else {
            return exp >= expStart && exp < expEnd;
        }
    }
}

public class ExpManager : ConfigManager {
    private List<ExpData> expList;

    public ExpManager() {
        expList = new List<ExpData>();
        InitByXML<ExpData>("XML/Config/All/exp_config");
    }

    protected override void AddData(ConfigData data)
    {
        base.AddData(data);
        ExpData expData = data as ExpData;
        // This relies on levels arriving in ascending order; if the previous level has not been
        // added yet, its end stays unset.
        ExpData last = GetData(expData.level - 1);
        if (last != null) {
            last.expEnd = expData.expStart;
        }
        expList.Add(expData);
    }

    public ExpData GetData(int level) {
        ConfigData data = null;
        if (dataDict.TryGetValue(level.ToString(), out data)) {
            return data as ExpData;
        } else {
            return null;
        }
    }

    public ExpData GetDataByExp(int exp) {
        for (int i = 0; i < expList.Count; i++) {
            ExpData expData = expList[i];
            if (exp >= expData.expStart && exp < expData.expEnd) {
                return expData;
            }
        }
        // The top level's end is zero, so the loop above never matches it, and it is returned here
        // as the fallback.
        return expList[expList.Count-1];
    }
}
