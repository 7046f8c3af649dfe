/*
 * Each frame, copies the movie material of the video canvas controller returned by UI_Attach onto
 * this object's MeshRenderer, and leaves the material unchanged while no controller is returned.
 */
using UnityEngine;
using DORNEMEX.UI.Attach;
using DORNEMEX.Types;

namespace DORNEMEX.UI
{
	[RequireComponent( typeof( MeshRenderer ) )]
	public class UIMovieApplyToMaterial : MonoBehaviour
	{
		private MeshRenderer m_mesh_renderer;
		
		private void Awake()
		{
			m_mesh_renderer = GetComponent< MeshRenderer >();
		}

		private void Update()
		{
			UIMovieController cvo = UI_Attach.Instance.GetVideoCanvasObject();
			
			if( cvo != null && m_mesh_renderer != null )
			{
				m_mesh_renderer.sharedMaterial = cvo.GetMovieMaterial();
			}
		}
	}
}
