/*
 * Publishes a mask texture, an intensity and a world-to-mask matrix as global shader properties,
 * and toggles a global keyword with the component's enabled state. The matrix is built from the
 * transform only in Awake and OnEnable, so later moves take effect only on re-enable.
 */
using UnityEngine;

namespace DORNEMEX
{
    public class LightRegion : MonoBehaviour
    {
        const string SHADER_KEYWORD = "LIGHT_REGION_ON";

        // Variables used to create texture mask
        [SerializeField] private Texture2D m_lightRegionMask;
        [SerializeField, ColorUsage(false, true, 0.0f, 8.0f, 0.125f, 3.0f)]
        private Color m_lightRegionIntensity;

        static readonly int ID_LightRegionMask = Shader.PropertyToID("_LightRegionMask");
        static readonly int ID_LightRegionIntensity = Shader.PropertyToID("_LightRegionIntensity");
        static readonly int ID_WorldToLightRegion = Shader.PropertyToID("_WorldToLightRegion");

        Transform m_xform;
        Matrix4x4 m_world_to_uv;

        void Awake()
        {
            m_xform = GetComponent<Transform>();
            refresh();
        }

        // Takes care of inversion and scale/translate operations
        static Matrix4x4 get_world_to_uv_matrix(Transform xform)
        {
            // Maps local x to u and local z to v, drops y, and adds 0.5: local (0.5, 3, -0.5)
            // gives uv (1, 0), so the object's unit square in local XZ covers the mask from 0 to
            // 1.
            Matrix4x4 uv_xform = new Matrix4x4();
            uv_xform.SetColumn(0, new Vector4(1, 0, 0, 0));
            uv_xform.SetColumn(1, new Vector4(0, 0, 0, 0));
            uv_xform.SetColumn(2, new Vector4(0, 1, 0, 0));
            uv_xform.SetColumn(3, new Vector4(0.5f, 0.5f, 0, 1));

            return uv_xform * xform.worldToLocalMatrix;
        }

        void refresh()
        {
            m_world_to_uv = get_world_to_uv_matrix(m_xform);

            Shader.SetGlobalTexture(ID_LightRegionMask, m_lightRegionMask);
            Shader.SetGlobalMatrix(ID_WorldToLightRegion, m_world_to_uv);
            Shader.SetGlobalVector(ID_LightRegionIntensity, m_lightRegionIntensity.linear);
        }

        void OnEnable()
        {
            Shader.EnableKeyword(SHADER_KEYWORD);
            // Awake runs first, so m_xform is already set here.
            refresh();
        }

        void OnDisable()
        {
            Shader.DisableKeyword(SHADER_KEYWORD);
        }
    }
}
