using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The battle canvas of the host's scene (Host/Scene.txt) alone, with the roots it finds, and a deal of level 1, for battles
// driven without a login.
static class TestScene
{
    public static void BattleCanvas()
    {
        EngineHost.AddToScene("GameConfig: GameConfig");
        EngineHost.AddToScene("MainCanvas: MainCanvas, RectTransform");
        EngineHost.AddToScene(Host.SceneRoots(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Scene.txt"))).First(r => r.StartsWith("BattleCanvas:")));
    }

    // level 1 dealt as the game deals it: the player's first ten cards against the level's guild, on random tiles
    public static void DealLevelOne(BattleController bc)
    {
        MapLevel level = ConfigHelper.GetManager<MapLevelManager>().GetData(1);
        var tiles = bc.GetGridMap().GetRandomTileIndices();
        MessageManager msg = bc.GetMessageManager();
        msg.SendPlayerMessage("witch1", tiles.GetRangeFromStart(10, true).ToArray(), Enumerable.Range(1, 10).Select(i => "card" + i.ToString("000")).ToArray(), Player.Side.Self);
        msg.SendPlayerMessage(level.GetGuildId(), tiles.GetRangeFromStart(10, true).ToArray(), level.GetCardList().ToArray(), Player.Side.Enemy, level.GetHpLimit());
        msg.SendNeutralCardMessage(tiles.ToArray(), level.GetNeutralList().ToArray());
    }
}
