using UnityEngine;

/// <summary>
/// 地图关卡界面：选中关卡后开始战斗
/// </summary>
public class MapPanel : View
{
    public GameEvent BattleStartEvent = new GameEvent();

    /// <summary>
    /// 关卡按钮：mapId 是 map_level_config 中关卡的 id
    /// </summary>
    public void StartLevel(int mapId)
    {
        MapLevelManager mapLevelManager = ConfigHelper.GetManager<MapLevelManager>();
        mapLevelManager.currentMapLevel = mapLevelManager.GetData(mapId);
        BattleStartEvent.Invoke();
    }
}
