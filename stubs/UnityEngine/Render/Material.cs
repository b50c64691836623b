// Stand-in for Unity's Material and Shader (engine, not rebuilt): materials keep their properties; shaders are names.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        Shader() { }

        /// <summary>
        /// Unity returns null for a shader it cannot find. This stub makes and caches a Shader for
        /// any name, so Find never returns null.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    public class Material : Object
    {
        Dictionary<int, object> props = new Dictionary<int, object>();
        internal Renderer owner; // the renderer whose .material made this copy

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        /// <summary>
        /// Only _Color gets a value here, set to white. Unity fills every property with the
        /// shader's defaults.
        /// </summary>
        public Material(Shader shader) { this.shader = shader; color = Color.white; }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }
        public void CopyPropertiesFromMaterial(Material mat) { shader = mat.shader; renderQueue = mat.renderQueue; props = new Dictionary<int, object>(mat.props); }

        T Get<T>(int id, T fallback) { return props.TryGetValue(id, out object o) && o is T t ? t : fallback; }
        static int Id(string name) { return Shader.PropertyToID(name); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        /// <summary>
        /// Unity answers from the properties the shader declares. Here, only a property set on this
        /// material, or copied into it, counts.
        /// </summary>
        public bool HasProperty(string name) { return props.ContainsKey(Id(name)); }
        public bool HasProperty(int nameID) { return props.ContainsKey(nameID); }
        public void SetColor(string name, Color value) { props[Id(name)] = value; }
        public void SetColor(int nameID, Color value) { props[nameID] = value; }
        public Color GetColor(string name) { return Get(Id(name), default(Color)); }
        public Color GetColor(int nameID) { return Get(nameID, default(Color)); }
        public void SetFloat(string name, float value) { props[Id(name)] = value; }
        public void SetFloat(int nameID, float value) { props[nameID] = value; }
        public float GetFloat(string name) { return Get(Id(name), 0f); }
        public float GetFloat(int nameID) { return Get(nameID, 0f); }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetVector(string name, Vector4 value) { props[Id(name)] = value; }
        public Vector4 GetVector(string name) { return Get(Id(name), default(Vector4)); }
        public void SetMatrix(string name, Matrix4x4 value) { props[Id(name)] = value; }
        public void SetMatrix(int nameID, Matrix4x4 value) { props[nameID] = value; }
        public Matrix4x4 GetMatrix(string name) { return Get(Id(name), default(Matrix4x4)); }
        public void SetTexture(string name, Texture value) { props[Id(name)] = value; }
        public void SetTexture(int nameID, Texture value) { props[nameID] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(Id(name), null); }
        public Texture GetTexture(int nameID) { return Get<Texture>(nameID, null); }

        // Texture scale and offset live in "<name>_ST" as (scale.x, scale.y, offset.x, offset.y), as in Unity's shaders.
        Vector4 ST(string name) { return Get(Id(name + "_ST"), new Vector4(1, 1, 0, 0)); }
        public void SetTextureOffset(string name, Vector2 value) { Vector4 s = ST(name); props[Id(name + "_ST")] = new Vector4(s.x, s.y, value.x, value.y); }
        public void SetTextureScale(string name, Vector2 value) { Vector4 s = ST(name); props[Id(name + "_ST")] = new Vector4(value.x, value.y, s.z, s.w); }
        public Vector2 GetTextureOffset(string name) { Vector4 s = ST(name); return new Vector2(s.z, s.w); }
        public Vector2 GetTextureScale(string name) { Vector4 s = ST(name); return new Vector2(s.x, s.y); }
    }
}
