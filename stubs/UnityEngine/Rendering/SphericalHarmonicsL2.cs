// Stand-in for the Unity engine: UnityEngine.Rendering.SphericalHarmonicsL2, nine coefficients for
// each of the red, green and blue channels.
namespace UnityEngine.Rendering
{
    public struct SphericalHarmonicsL2
    {
        float[] m_coefficients;

        float[] coefficients()
        {
            if (m_coefficients == null)
            {
                m_coefficients = new float[27];
            }
            return m_coefficients;
        }

        public float this[int rgb, int coefficient]
        {
            get { return coefficients()[rgb * 9 + coefficient]; }
            set { coefficients()[rgb * 9 + coefficient] = value; }
        }

        public void Clear() { m_coefficients = new float[27]; }

        /// <summary>Adds a constant light of the given colour.</summary>
        public void AddAmbientLight(Color color)
        {
            this[0, 0] += color.r;
            this[1, 0] += color.g;
            this[2, 0] += color.b;
        }
    }
}
