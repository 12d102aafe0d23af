// Stands in for Unity's renderer-side components (CanvasGroup, CanvasRenderer, Renderer, SpriteRenderer, TextMesh, ParticleSystem, AudioSource): plain data, nothing drawn or played.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class CanvasRenderer : Component
    {
        public bool cull { get; set; }
        /// <summary>
        /// SetMesh ignores its mesh in this stub, while Unity's CanvasRenderer keeps the mesh it is
        /// given for drawing.
        /// </summary>
        public void SetMesh(Mesh mesh) { }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class TextMesh : Component
    {
        private Color m_Color = Color.white;
        private int m_FontSize;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class AudioSource : Behaviour
    {
        private float m_Volume = 1f;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
        }

        // Like Unity's, a MainModule copy reads and writes the settings of its particle system.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor { get { return system.m_StartColor; } set { system.m_StartColor = value; } }
        }

        private MinMaxGradient m_StartColor = new MinMaxGradient { colorMin = Color.white, colorMax = Color.white };

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { Play(true); }
        /// <summary>
        /// Play and Stop do nothing in this stub, unlike Unity, where they start or stop the
        /// system's emission and, by default, that of its child systems.
        /// </summary>
        public void Play(bool withChildren) { }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { }
    }
}
