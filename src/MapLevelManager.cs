/*
 * Loads map_level_config on construction and tracks which level ids the player has passed.
 * InitPassed fills that list from login data and Pass adds to it, while currentMapLevel holds the
 * level chosen to play.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 关卡管理
/// </summary>
public class MapLevelManager : ConfigManager
{
    public MapLevel currentMapLevel;

    private MapLevel firstLevel;
    private List<int> passedList = new List<int>();

    public MapLevelManager()
    {
        InitByXML<MapLevel>("XML/Config/All/map_level_config");
    }

    protected override void AddData(ConfigData data)
    {
        base.AddData(data);
        // The first row added, which is the first item element in the XML, becomes firstLevel.
        if (firstLevel == null)
        {
            firstLevel = data as MapLevel;
        }
    }

    public MapLevel GetData(int id)
    {
        ConfigData data = null;
        // An unknown id yields null.
        dataDict.TryGetValue(id.ToString(), out data);
        return data as MapLevel;
    }

    // 登录返回的已通过关卡 ID 数组
    public void InitPassed(JsonData mapLevelJson)
    {
        passedList.Clear();
        for (int i = 0; i < mapLevelJson.Count; i++)
        {
            Pass(JsonUtil.ToInt(mapLevelJson[i]));
        }
    }

    public bool IsFirstLevelPassed()
    {
        return passedList.Contains(firstLevel.GetId());
    }

    public void Pass(int mapId)
    {
        // Repeats are skipped, so each id is stored once even if the login array lists it twice.
        if (!passedList.Contains(mapId))
        {
            passedList.Add(mapId);
        }
    }
}
