// Stands in for the SmartFox client's data container (Sfs2X.Entities.Data.ISFSObject / SFSObject): a plain dictionary.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        string GetDump();
        void PutInt(string key, int val);
        int GetInt(string key);
        void PutFloat(string key, float val);
        float GetFloat(string key);
        void PutUtfString(string key, string val);
        string GetUtfString(string key);
        void PutIntArray(string key, int[] val);
        int[] GetIntArray(string key);
        void PutUtfStringArray(string key, string[] val);
        string[] GetUtfStringArray(string key);
        void PutSFSObject(string key, ISFSObject val);
        ISFSObject GetSFSObject(string key);
    }

    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }

        private T Get<T>(string key) { object v; return data.TryGetValue(key, out v) ? (T)v : default(T); }

        public void PutInt(string key, int val) { data[key] = val; }
        public int GetInt(string key) { return Get<int>(key); }
        public void PutFloat(string key, float val) { data[key] = val; }
        public float GetFloat(string key) { return Get<float>(key); }
        public void PutUtfString(string key, string val) { data[key] = val; }
        public string GetUtfString(string key) { return Get<string>(key); }
        public void PutIntArray(string key, int[] val) { data[key] = val; }
        public int[] GetIntArray(string key) { return Get<int[]>(key); }
        public void PutUtfStringArray(string key, string[] val) { data[key] = val; }
        public string[] GetUtfStringArray(string key) { return Get<string[]>(key); }
        public void PutSFSObject(string key, ISFSObject val) { data[key] = val; }
        public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }

        public string GetDump()
        {
            // This stub dumps on one line as {key: value, ...}, nesting objects and writing arrays
            // as [a, b], with no type names; the SmartFox client's GetDump instead lists each
            // entry with its data type, on separate lines.
            return "{" + string.Join(", ", data.Select(kv => kv.Key + ": " + Dump(kv.Value))) + "}";
        }

        private static string Dump(object v)
        {
            if (v is ISFSObject o) return o.GetDump();
            if (v is IEnumerable e && !(v is string)) return "[" + string.Join(", ", e.Cast<object>()) + "]";
            return v == null ? "null" : v.ToString();
        }
    }
}
