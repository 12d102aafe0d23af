// Stands in for the Unity player's own side: what a host program or a test sets and drives (resources, data folder, seed, frames, scene).
using System;
using System.IO;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string dataPath = "./data";

        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string DataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static void Seed(int seed) { Random.Seed(seed); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Runtime.Step();
        }

        // Builds a live scene object tree from prefab-format text: wired, active, Awake/OnEnable run; Start comes on its first frame.
        public static GameObject AddToScene(string prefabText) { return Runtime.Build(prefabText, true); }

        public static void Reset()
        {
            Runtime.Reset();
            Resources.Clear();
            Animator.Reset();
            Time.Reset();
            Input.Reset();
            UnityWebRequest.Reset();
            PlayerPrefs.Reload();
        }
    }
}
