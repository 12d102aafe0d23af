/// <summary>
/// 魔女管理
/// </summary>
public class WitchManager : ConfigManager
{
    public WitchManager()
    {
        InitByXML<WitchData>("XML/Config/All/witch_config");
    }

    public WitchData GetData(string id)
    {
        // An unknown id, or an entry that is not WitchData, gives null.
        ConfigData data = null;
        dataDict.TryGetValue(id, out data);
        return data as WitchData;
    }
}
