/*
 * Swaps named textures or materials through a MaterialManager<Renderer> built from this GameObject
 * on first use, and destroys that manager's materials when the component is destroyed.
 */
using UnityEngine;

namespace DORNEMEX.Utility
{
	public class TextureSwapper : MonoBehaviour
	{
		MaterialManager<Renderer> m_matman;

		public void SetTexture( string mat_name, Texture t )
		{
			if( m_matman == null )
			{
				m_matman = new MaterialManager<Renderer>( gameObject );
			}
			m_matman.SwapTexture( mat_name, t );
		}

		public void SetMaterial( string mat_name, Material m )
		{
			if( m_matman == null )
			{
				m_matman = new MaterialManager<Renderer>( gameObject );
			}
			m_matman.SwapMaterial( mat_name, m );
		}

		void OnDestroy()
		{
			// Skipped when no swap ever ran, because the manager is then never created.
			if( m_matman != null )
			{
				m_matman.DestroyMaterials();
			}
		}
	}
}
