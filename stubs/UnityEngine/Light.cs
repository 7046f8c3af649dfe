// Stand-in for the Unity engine: UnityEngine.Light. Content gives its settings by field name.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [SerializeField]
        LightType m_type = LightType.Directional;

        [SerializeField]
        Color m_color = Color.white;

        [SerializeField]
        float m_intensity = 1f;

        [SerializeField]
        int m_culling_mask = -1;

        public LightType type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public float intensity
        {
            get { return m_intensity; }
            set { m_intensity = value; }
        }

        public int cullingMask
        {
            get { return m_culling_mask; }
            set { m_culling_mask = value; }
        }

        /// <summary>
        /// Content cannot set this, although Unity saves it with the light; it stays 1 until a
        /// script sets it.
        /// </summary>
        public float shadowStrength { get; set; } = 1f;
    }
}
