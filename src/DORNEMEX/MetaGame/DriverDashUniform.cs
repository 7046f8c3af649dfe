using DORNEMEX.Utility;
using UnityEngine;

namespace DORNEMEX.MetaGame
{
    /// <summary>
    /// Dresses the driver's arms seen in the cockpit in the car's uniform: the uniform goes on
    /// every material of the cockpit driver whose name starts with the uniform material's name.
    /// </summary>
    public class DriverDashUniform : MonoBehaviour
    {
        [SerializeField]
        private string m_uniform_material_name = "L_Body";

        private MaterialManager<Renderer> m_mat_manager;

        /// <summary>
        /// A null uniform leaves the driver as the cockpit was made.
        /// </summary>
        public void SetUniform(Texture uniform)
        {
            if (uniform == null)
            {
                return;
            }

            if (m_mat_manager == null)
            {
                m_mat_manager = new MaterialManager<Renderer>(gameObject);
            }
            m_mat_manager.SwapTexture(m_uniform_material_name, uniform);
        }

        private void OnDestroy()
        {
            if (m_mat_manager != null)
            {
                m_mat_manager.DestroyMaterials();
            }
        }
    }
}
