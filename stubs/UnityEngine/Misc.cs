// Stands in for Unity's small leftovers: KeyCode, SystemLanguage, Analytics.CustomEvent, and the namespaces that the game only imports.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        C = 99,
        O = 111,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        ChineseSimplified = 40,
    }
}

namespace UnityEngine.Analytics
{
    // No analytics service here: each event is logged as one line.
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) { CustomEvent(customEventName, new Dictionary<string, object>()); }
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { Debug.Log("Analytics " + customEventName + " " + string.Join(" ", eventData)); }
    }
}

// Namespaces that the game imports but uses nothing of; a namespace reaches other assemblies only through a type.
namespace UnityEngine.SceneManagement
{
    internal static class Unused { }
}

namespace Spine.Unity
{
    internal static class Unused { }
}
