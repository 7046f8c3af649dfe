/*
 * Places and shows a wheel's graphics from physics packets. Awake caches the transform and every
 * MeshRenderer below it, including one on this object; packets then copy position and rotation
 * onto that transform, while the visibility calls switch either the renderers or their
 * GameObjects. The list is gathered once, so renderers added later are untouched.
 */
using UnityEngine;

namespace DORNEMEX
{
    public class GfxWheelBehaviour : MonoBehaviour, IGfxWheel
    {
        Transform m_xform;
        MeshRenderer[] m_renderers;


        void set_vis(bool b)
        {
            for (int i = 0; i < m_renderers.Length; i++)
            {
                m_renderers[i].enabled = b;
            }
        }

        void set_go_enabled(bool b)
        {
            for (int i = 0; i < m_renderers.Length; i++)
            {
                m_renderers[i].gameObject.SetActive(b);
            }
        }

        void Awake()
        {
            m_xform = transform;
            m_renderers = GetComponentsInChildren<MeshRenderer>();
        }

        void IGfxWheel.SetWheelPacket(PhysType.LWheelPacket wp)
        {
            m_xform.position = wp.f.pos.Convert();
            m_xform.rotation = wp.f.q.Convert();
        }

        // NOTE: do not expose alpha
        void IGfxWheel.SetTransparent(bool b)
        {
        }

        void IGfxWheel.SetVis(bool b)
        {
            set_vis(b);
        }

        void IGfxWheel.SetEnabled(bool b)
        {
            set_go_enabled(b);
        }
    }
}
