// Stand-in for the Unity engine: UnityEngine.Material. Nothing is drawn, but the properties and
// keywords set on a material are kept so that scripts read back what they set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object, IArtAsset, IEngineCopy
    {
        static readonly int ID_MainTex = Shader.PropertyToID("_MainTex");
        static readonly int ID_Color = Shader.PropertyToID("_Color");

        readonly Dictionary<int, object> m_values = new Dictionary<int, object>();
        readonly HashSet<string> m_keywords = new HashSet<string>();

        /// <summary>A blank material, as content gives for art it does not hold.</summary>
        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        /// <summary>A copy of the source's shader, properties and keywords, with its name.</summary>
        public Material(Material source)
        {
            name = source.name;
            ((IEngineCopy)this).CopyEngineState(source);
        }

        void IEngineCopy.CopyEngineState(Object source)
        {
            Material src = (Material)source;
            shader = src.shader;
            renderQueue = src.renderQueue;
            mainTextureScale = src.mainTextureScale;
            mainTextureOffset = src.mainTextureOffset;
            foreach (KeyValuePair<int, object> kv in src.m_values)
            {
                m_values[kv.Key] = kv.Value;
            }
            m_keywords.UnionWith(src.m_keywords);
        }

        public Shader shader { get; set; }
        /// <summary>
        /// Reads back -1 until set, whereas Unity reports the shader's queue when no value has been
        /// set.
        /// </summary>
        public int renderQueue { get; set; } = -1;

        public Texture mainTexture
        {
            get { return GetTexture(ID_MainTex); }
            set { SetTexture(ID_MainTex, value); }
        }

        public Color color
        {
            get { return GetColor(ID_Color); }
            set { SetColor(ID_Color, value); }
        }

        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Vector2 mainTextureOffset { get; set; }

        /// <summary>
        /// True only once a value has been set under the id, whereas Unity asks whether the shader
        /// declares the property, so a fresh material here has no properties.
        /// </summary>
        public bool HasProperty(int id) { return m_values.ContainsKey(id); }
        public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }

        public void SetTexture(int id, Texture value) { m_values[id] = value; }
        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public Texture GetTexture(int id) { return m_values.TryGetValue(id, out object v) ? v as Texture : null; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }

        public void SetFloat(int id, float value) { m_values[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public float GetFloat(int id) { return m_values.TryGetValue(id, out object v) && v is float f ? f : 0f; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }

        public void SetInt(int id, int value) { SetFloat(id, value); }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }

        public void SetColor(int id, Color value) { m_values[id] = value; }
        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public Color GetColor(int id) { return m_values.TryGetValue(id, out object v) && v is Color c ? c : Color.white; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }

        public void SetVector(int id, Vector4 value) { m_values[id] = value; }
        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public Vector4 GetVector(int id) { return m_values.TryGetValue(id, out object v) && v is Vector4 c ? c : new Vector4(); }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }

        public void SetVectorArray(int id, Vector4[] values) { m_values[id] = (Vector4[])values.Clone(); }
        public void SetVectorArray(string name, Vector4[] values) { SetVectorArray(Shader.PropertyToID(name), values); }
        public void SetFloatArray(int id, float[] values) { m_values[id] = (float[])values.Clone(); }

        public void SetMatrix(int id, Matrix4x4 value) { m_values[id] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { SetMatrix(Shader.PropertyToID(name), value); }

        public void SetBuffer(int id, ComputeBuffer value) { m_values[id] = value; }
        public void SetBuffer(string name, ComputeBuffer value) { SetBuffer(Shader.PropertyToID(name), value); }

        public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_keywords.Contains(keyword); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<int, object> kv in mat.m_values)
            {
                m_values[kv.Key] = kv.Value;
            }
        }
    }
}
