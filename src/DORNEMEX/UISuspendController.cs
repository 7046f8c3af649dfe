/*
 * On start, passes the serialized pause flag to UISuspender once.
 */
using UnityEngine;
using DORNEMEX.UI;

namespace DORNEMEX
{
	public class UISuspendController : MonoBehaviour
    {
		[SerializeField] bool m_setPaused;

        void Start ()
        {
			UISuspender.SetPaused( m_setPaused );
        }
    }
}
