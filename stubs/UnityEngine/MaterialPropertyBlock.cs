// Stand-in for the Unity engine: UnityEngine.MaterialPropertyBlock, per-draw property values kept
// by id.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<int, object> m_values = new Dictionary<int, object>();

        public bool isEmpty { get { return m_values.Count == 0; } }

        public void Clear() { m_values.Clear(); }

        public void SetFloat(int id, float value) { m_values[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetInt(int id, int value) { m_values[id] = (float)value; }
        public void SetColor(int id, Color value) { m_values[id] = value; }
        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetVector(int id, Vector4 value) { m_values[id] = value; }
        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetMatrix(int id, Matrix4x4 value) { m_values[id] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { SetMatrix(Shader.PropertyToID(name), value); }
        public void SetTexture(int id, Texture value) { m_values[id] = value; }
        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetBuffer(int id, ComputeBuffer value) { m_values[id] = value; }
        public void SetBuffer(string name, ComputeBuffer value) { SetBuffer(Shader.PropertyToID(name), value); }
        public void SetFloatArray(int id, float[] values) { m_values[id] = (float[])values.Clone(); }
        public void SetFloatArray(string name, float[] values) { SetFloatArray(Shader.PropertyToID(name), values); }
        public void SetVectorArray(int id, Vector4[] values) { m_values[id] = (Vector4[])values.Clone(); }

        public float GetFloat(int id) { return m_values.TryGetValue(id, out object v) && v is float f ? f : 0f; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        /// <summary>
        /// A missing colour reads as Color.clear here, while Material.GetColor in these stubs gives
        /// white.
        /// </summary>
        public Color GetColor(int id) { return m_values.TryGetValue(id, out object v) && v is Color c ? c : Color.clear; }
        public Vector4 GetVector(int id) { return m_values.TryGetValue(id, out object v) && v is Vector4 c ? c : new Vector4(); }
        public Matrix4x4 GetMatrix(int id) { return m_values.TryGetValue(id, out object v) && v is Matrix4x4 m ? m : Matrix4x4.zero; }
        public Texture GetTexture(int id) { return m_values.TryGetValue(id, out object v) ? v as Texture : null; }
        public float[] GetFloatArray(int id) { return m_values.TryGetValue(id, out object v) ? v as float[] : null; }
        public float[] GetFloatArray(string name) { return GetFloatArray(Shader.PropertyToID(name)); }
        public ComputeBuffer GetBuffer(int id) { return m_values.TryGetValue(id, out object v) ? v as ComputeBuffer : null; }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_values.Clear();
            foreach (KeyValuePair<int, object> kv in other.m_values)
            {
                m_values[kv.Key] = kv.Value;
            }
        }
    }
}
