// Stands in for Unity's Animator: plays no clip; a played state's animation events (Resources/Animations.txt) are sent once its clip would have ended (ClipFrames later).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal float time;
        /// <summary>
        /// loop is always false here, for every state, unlike Unity, where it follows the playing
        /// clip's loop setting.
        /// </summary>
        public bool loop { get { return false; } }
        /// <summary>
        /// normalizedTime stays 0 from Play until ClipFrames pass and then jumps to 1 in Deliver,
        /// unlike Unity, which advances it steadily as the clip plays.
        /// </summary>
        public float normalizedTime { get { return time; } }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        public AnimationClip clip { get { return m_Clip; } }
    }

    public class Animator : Behaviour
    {
        class Pending
        {
            internal Animator animator;
            internal string state;
            internal int frame;
        }

        // Frames a clip lasts: long enough for the game's messages to be dealt meanwhile, as in the real clips.
        const int ClipFrames = 10;

        static readonly List<Pending> pending = new List<Pending>();
        static Dictionary<string, string[]> table;
        string state;
        float time;

        /// <summary>
        /// speed is stored but never read, so it does not change when events arrive, unlike Unity,
        /// where it scales playback.
        /// </summary>
        public float speed { get; set; } = 1f;

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        /// <summary>
        /// layer and normalizedTime are ignored and play always starts from time 0, unlike Unity,
        /// which starts the state at the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!gameObject.live || !gameObject.activeInHierarchy) return;
            state = stateName;
            time = 0f;
            pending.RemoveAll(p => p.animator == this);
            pending.Add(new Pending { animator = this, state = stateName, frame = Runtime.frame + ClipFrames });
        }

        // Hash 0 restarts the current state.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // Any hash other than 0 is ignored here, unlike Unity, which plays the state with that
            // hash.
            if (stateNameHash == 0 && state != null) Play(state, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { time = time }; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (state == null) return new AnimatorClipInfo[0];
            // The clip returned is a new one named after the state, whereas Unity returns the clip
            // asset, which carries the clip's own name.
            return new[] { new AnimatorClipInfo { m_Clip = new AnimationClip { name = state } } };
        }

        internal static void Reset()
        {
            pending.Clear();
            table = null;
        }

        static string[] Events(string objectName, string stateName)
        {
            if (table == null)
            {
                table = new Dictionary<string, string[]>();
                string file = Path.Combine(EngineHost.ResourcesRoot, "Animations.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int colon = line.IndexOf(':');
                        if (colon < 0 || line.TrimStart().StartsWith("#")) continue;
                        List<string> names = new List<string>();
                        foreach (string m in line.Substring(colon + 1).Split(','))
                            if (m.Trim().Length > 0) names.Add(m.Trim());
                        table[line.Substring(0, colon).Trim()] = names.ToArray();
                    }
            }
            string[] found;
            if (table.TryGetValue(objectName.Replace("(Clone)", "") + "/" + stateName, out found) || table.TryGetValue(stateName, out found)) return found;
            return new string[0];
        }

        internal static void Deliver()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (p.frame > Runtime.frame || !pending.Remove(p)) continue;
                Animator a = p.animator;
                if (a.destroyed || !a.enabled || !a.gameObject.activeInHierarchy) continue;
                a.time = 1f;
                foreach (string m in Events(a.gameObject.name, p.state))
                    if (!a.gameObject.destroyed) Runtime.SendMessage(a.gameObject, m);
            }
        }
    }
}
