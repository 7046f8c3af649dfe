// Stand-in for the Unity engine: UnityEngine.Shader. Property names map to ids, and the global
// shader values and keywords are kept so that scripts can read back what they set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object, IArtAsset
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        static readonly List<string> s_names = new List<string>();
        static readonly Dictionary<int, object> s_globals = new Dictionary<int, object>();
        static readonly HashSet<string> s_keywords = new HashSet<string>();

        public static int PropertyToID(string name)
        {
            if (!s_ids.TryGetValue(name, out int id))
            {
                id = s_names.Count;
                s_names.Add(name);
                s_ids[name] = id;
            }
            return id;
        }

        /// <summary>Shaders are art: a named one comes back as a blank placeholder, the same one for the same name.</summary>
        public static Shader Find(string name)
        {
            // Any name gives a shader here; Unity's Find gives null for a shader it cannot find.
            Shader s;
            if (!s_shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_shaders[name] = s;
            }
            return s;
        }

        public static void EnableKeyword(string keyword) { s_keywords.Add(keyword); }

        public static void DisableKeyword(string keyword) { s_keywords.Remove(keyword); }

        public static bool IsKeywordEnabled(string keyword) { return s_keywords.Contains(keyword); }

        public static void SetGlobalFloat(int id, float value) { s_globals[id] = value; }
        public static void SetGlobalFloat(string name, float value) { SetGlobalFloat(PropertyToID(name), value); }
        /// <summary>
        /// The value is kept as an int, so GetGlobalFloat reads 0 for it; Unity stores a global int
        /// as a float.
        /// </summary>
        public static void SetGlobalInt(int id, int value) { s_globals[id] = value; }
        public static void SetGlobalVector(int id, Vector4 value) { s_globals[id] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { SetGlobalVector(PropertyToID(name), value); }
        public static void SetGlobalColor(int id, Color value) { s_globals[id] = value; }
        public static void SetGlobalMatrix(int id, Matrix4x4 value) { s_globals[id] = value; }
        public static void SetGlobalTexture(int id, Texture value) { s_globals[id] = value; }
        public static void SetGlobalTexture(string name, Texture value) { SetGlobalTexture(PropertyToID(name), value); }
        public static void SetGlobalVectorArray(int id, Vector4[] values) { s_globals[id] = (Vector4[])values.Clone(); }
        public static void SetGlobalFloatArray(int id, float[] values) { s_globals[id] = (float[])values.Clone(); }
        public static void SetGlobalBuffer(int id, ComputeBuffer value) { s_globals[id] = value; }
        public static void SetGlobalBuffer(string name, ComputeBuffer value) { SetGlobalBuffer(PropertyToID(name), value); }

        public static float GetGlobalFloat(int id) { return s_globals.TryGetValue(id, out object v) && v is float f ? f : 0f; }
        public static Vector4 GetGlobalVector(int id) { return s_globals.TryGetValue(id, out object v) && v is Vector4 f ? f : new Vector4(); }
        public static Texture GetGlobalTexture(int id) { return s_globals.TryGetValue(id, out object v) ? v as Texture : null; }
    }
}
