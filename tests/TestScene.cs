using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The battle canvas of the host's scene (Host/Scene.txt) alone, with the roots it finds, for battles driven without a login.
static class TestScene
{
    public static void BattleCanvas()
    {
        EngineHost.AddToScene("GameConfig: GameConfig");
        EngineHost.AddToScene("MainCanvas: MainCanvas, RectTransform");
        EngineHost.AddToScene(Host.SceneRoots(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Scene.txt"))).First(r => r.StartsWith("BattleCanvas:")));
    }
}
