/*
 * Hands out one lazily created instance per ConfigManager subclass, caching it in a static
 * dictionary keyed by the type's name, so repeated calls for the same T return the same object.
 */
using System.Collections.Generic;

public class ConfigHelper
{
    private static Dictionary<string, ConfigManager> dataManagerDict;
    public static T GetManager<T>() where T : ConfigManager, new()
    {
        if (dataManagerDict == null)
        {
            dataManagerDict = new Dictionary<string, ConfigManager>();
        }
        ConfigManager manager = null;
        var key = typeof(T).ToString();
        dataManagerDict.TryGetValue(key, out manager);
        if (manager == null)
        {
            manager = new T();
            dataManagerDict.Add(key, manager);
        }
        return (T)manager;
    }
}
