// Stand-in for Unity's meshes, renderers, particles and text meshes (engine, not rebuilt): data and per-object copies, nothing drawn.
namespace UnityEngine
{
    public class Mesh : Object
    {
        internal Vector3[] V = new Vector3[0];
        internal int[] T = new int[0];
        internal Vector2[] UV = new Vector2[0];
        Vector2[] uv2v = new Vector2[0];
        Vector3[] n = new Vector3[0];
        Color[] c = new Color[0];
        internal MeshFilter owner; // the filter whose .mesh made this copy

        static TA[] Copy<TA>(TA[] a) { return a == null ? new TA[0] : (TA[])a.Clone(); }
        public Vector3[] vertices { get { return Copy(V); } set { V = Copy(value); RecalculateBounds(); } }
        /// <summary>
        /// Stores any indices, where Unity rejects a triangles array that points past the vertex
        /// array.
        /// </summary>
        public int[] triangles { get { return Copy(T); } set { T = Copy(value); RecalculateBounds(); } }
        /// <summary>
        /// Stores an array of any length here, as do normals and colors below, whereas Unity
        /// rejects uv, normals or colors whose length differs from the vertex count.
        /// </summary>
        public Vector2[] uv { get { return Copy(UV); } set { UV = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(uv2v); } set { uv2v = Copy(value); } }
        public Vector3[] normals { get { return Copy(n); } set { n = Copy(value); } }
        public Color[] colors { get { return Copy(c); } set { c = Copy(value); } }
        public int vertexCount { get { return V.Length; } }
        /// <summary>
        /// Fixed at 1 and read-only in this stub, whereas Unity reports the mesh's real submesh
        /// count and lets it be set.
        /// </summary>
        public int subMeshCount { get { return 1; } }
        public Bounds bounds { get; set; }

        public void Clear(bool keepVertexLayout = true) { V = new Vector3[0]; T = new int[0]; UV = new Vector2[0]; uv2v = new Vector2[0]; n = new Vector3[0]; c = new Color[0]; bounds = default(Bounds); }

        public void RecalculateBounds()
        {
            if (V.Length == 0) { bounds = default(Bounds); return; }
            var b = new Bounds(V[0], Vector3.zero);
            foreach (Vector3 v in V) b.Encapsulate(v);
            bounds = b;
        }

        // Area-weighted vertex normals; Unity's front faces wind clockwise, so Cross(b - a, c - a) points out.
        public void RecalculateNormals()
        {
            var r = new Vector3[V.Length];
            for (int i = 0; i + 2 < T.Length; i += 3)
            {
                Vector3 f = Vector3.Cross(V[T[i + 1]] - V[T[i]], V[T[i + 2]] - V[T[i]]);
                r[T[i]] += f; r[T[i + 1]] += f; r[T[i + 2]] += f;
            }
            for (int i = 0; i < r.Length; i++) r[i] = r[i].normalized;
            n = r;
        }

        internal Mesh Duplicate()
        {
            var m = (Mesh)MemberwiseClone();
            m.name = name + " Instance";
            m.owner = null;
            return m;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        // Like Unity, the first read gives this filter its own copy of a shared mesh.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh { owner = this };
                else if (sharedMesh.owner != this) { sharedMesh = sharedMesh.Duplicate(); sharedMesh.owner = this; }
                return sharedMesh;
            }
            set { sharedMesh = value; if (value != null) value.owner = this; }
        }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { var a = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; a[0] = value; mats = a; }
        }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = value == null ? new Material[0] : (Material[])value.Clone(); } }

        // Like Unity, reading .material(s) gives this renderer its own copies of shared materials (named "... (Instance)").
        public Material material
        {
            get { Own(); return sharedMaterial; }
            set { sharedMaterial = value; }
        }
        public Material[] materials { get { Own(); return sharedMaterials; } set { sharedMaterials = value; } }

        void Own()
        {
            Material[] a = null;
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i] == null || mats[i].owner == this) continue;
                a = a ?? (Material[])mats.Clone();
                a[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
            }
            if (a != null) mats = a;
        }

        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                return f != null && f.sharedMesh != null ? Physics.WorldBounds(transform, f.sharedMesh.bounds) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public float time { get; set; }

        ParticleSystem[] Targets(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
        public void Play(bool withChildren = true) { foreach (var p in Targets(withChildren)) { p.isPlaying = true; p.isPaused = false; } }
        public void Pause(bool withChildren = true) { foreach (var p in Targets(withChildren)) if (p.isPlaying) { p.isPlaying = false; p.isPaused = true; } }
        public void Stop(bool withChildren = true) { foreach (var p in Targets(withChildren)) { p.isPlaying = p.isPaused = false; p.time = 0; } }
        /// <summary>
        /// Empty, as this stub holds no particles, whereas Unity's Clear removes the live particles
        /// of the system (and of its children by default).
        /// </summary>
        public void Clear(bool withChildren = true) { }
        // Advances the system by t seconds and leaves it paused, as Unity's Simulate does.
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (var p in Targets(withChildren)) { p.time = (restart ? 0 : p.time) + t; p.isPlaying = false; p.isPaused = true; }
        }
    }

    public class ReflectionProbe : Behaviour { }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor anchor { get; set; }
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }
}
