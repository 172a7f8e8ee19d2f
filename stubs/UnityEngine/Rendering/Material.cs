// Stand-in for UnityEngine.Material and Shader (Unity engine, not available here): a material holds its shader, keywords and property values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        private static readonly Dictionary<string, Shader> mShaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> mPropertyIds = new Dictionary<string, int>();

        /// <summary>The stand-in knows every shader: the same name gives the same Shader.</summary>
        public static Shader Find(string name)
        {
            lock (mShaders)
            {
                Shader shader;
                // Unity's Shader.Find returns null for a name it does not know. Here any non-null
                // name, even one with no real shader behind it, gives a Shader object, so a
                // caller's null check on the result is never taken.
                if (!mShaders.TryGetValue(name, out shader) || shader == null)
                {
                    shader = new Shader();
                    shader.name = name;
                    mShaders[name] = shader;
                }
                return shader;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (mPropertyIds)
            {
                int id;
                if (!mPropertyIds.TryGetValue(name, out id))
                {
                    id = mPropertyIds.Count + 1;
                    mPropertyIds[name] = id;
                }
                return id;
            }
        }
    }

    public partial class Material : Object
    {
        private Dictionary<int, object> mValues = new Dictionary<int, object>();
        private HashSet<string> mKeywords = new HashSet<string>();

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>A copy of source: its shader, keywords and values.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            mValues = new Dictionary<int, object>(mat.mValues);
            mKeywords = new HashSet<string>(mat.mKeywords);
        }

        public void EnableKeyword(string keyword)
        {
            mKeywords.Add(keyword);
        }

        private T Get<T>(int id, T fallback)
        {
            object v;
            return mValues.TryGetValue(id, out v) && v is T t ? t : fallback;
        }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { mValues[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return Get(nameID, new Color(0, 0, 0, 0)); }

        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { mValues[nameID] = value; }
        public Vector4 GetVector(string name) { return Get(Shader.PropertyToID(name), Vector4.zero); }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { mValues[nameID] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { return Get<Texture>(nameID, null); }

        public void SetTextureOffset(string name, Vector2 value) { mValues[Shader.PropertyToID(name + "_ST.offset")] = value; }
        public void SetTextureScale(string name, Vector2 value) { mValues[Shader.PropertyToID(name + "_ST.scale")] = value; }

        public void SetMatrixArray(string name, Matrix4x4[] values) { SetMatrixArray(Shader.PropertyToID(name), values); }
        public void SetMatrixArray(int nameID, Matrix4x4[] values) { mValues[nameID] = (Matrix4x4[])values.Clone(); }
    }
}
