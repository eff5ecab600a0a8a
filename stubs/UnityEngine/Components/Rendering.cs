// Stand-in for UnityEngine's render-side components and assets (Mesh, MeshFilter, Renderer, Material,
// Light, ParticleSystem, Collider ...): they keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];
        // Like Unity, a copy goes in and out.
        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh shared;
        Mesh instance;
        public Mesh sharedMesh { get => shared; set { shared = value; instance = null; } }

        // This filter's own copy of the shared mesh, made on first get (a new empty mesh when none).
        public Mesh mesh
        {
            get
            {
                if (instance == null)
                    shared = instance = shared == null ? new Mesh() : new Mesh { name = shared.name + " Instance", vertices = shared.vertices };
                return instance;
            }
            set => shared = instance = value;
        }
    }

    public class Shader : Object
    {
        // Stand-in: no shaders are compiled, so every name is found.
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        /// <summary>
        /// Only colour properties are kept here, so the copy constructor below carries colours
        /// alone; a Unity material also holds floats, vectors and textures.
        /// </summary>
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader { get; set; }

        // A new material has the main colour property _Color, white.
        public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
        public bool HasProperty(string name) => colors.ContainsKey(name);
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [SerializeField] Material shared;
        Material instance;
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        public Material sharedMaterial { get => shared; set { shared = value; instance = null; } }

        // This renderer's own copy of the shared material, made on first get.
        public Material material
        {
            get
            {
                if (instance == null && shared != null)
                    shared = instance = new Material(shared) { name = shared.name + " (Instance)" };
                return instance;
            }
            set => shared = instance = value;
        }

        /// <summary>
        /// The colours go into a private block that no member of this class reads back; Unity's
        /// Renderer also has GetPropertyBlock to read them.
        /// </summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block.colors.Clear();
            foreach (var p in properties.colors) block.colors[p.Key] = p.Value;
        }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public static class RenderSettings
    {
        static RenderSettings() { Player.Cleared += () => skybox = null; }
        public static Material skybox { get; set; }
    }

    public class Light : Behaviour
    {
        [field: SerializeField] public float intensity { get; set; } = 1;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] float rate = 10;
        /// <summary>
        /// A system here plays only once Play is called; Unity starts one whose Play On Awake is
        /// set (the default) when its object becomes active.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission => new EmissionModule(this);

        // Writes go through to the system, as in Unity.
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public class Collider : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

        // World-space box around the transformed corners.
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
                        new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
                return b;
            }
        }
    }
}
