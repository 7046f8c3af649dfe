/*
 * Drives a shader frame animation per renderer through a MaterialPropertyBlock, leaving the shared
 * material unchanged. Awake reads the frame length and count from the material, seeds the block
 * and subscribes to the relayer's late update, where time advances unless paused and the current
 * and previous frames are pushed.
 */
using DORNEMEX.TrackSupport;
using DORNEMEX.Types;
using UnityEngine;
using UnityEngine.Assertions;

[RequireComponent(typeof(MeshRenderer))]
public class GPUAnimInstance : MonoBehaviour
{
    [HideInInspector]
    public float DefaultSpeed = 1.0f;
    [HideInInspector]
    public bool RandomStartFrame;

    MaterialPropertyBlock m_mpb;
    MeshRenderer m_renderer;

    float m_frame_length, m_anim_cycle_time, m_current_time;
    float m_speed_factor;
    float m_current_frame, m_prev_frame, m_scale_knob;

    public void SetAnimMagnitude(float magnitude)
    {
        // Takes effect on the next late update, which applies the block.
        m_mpb.SetFloat("_ScaleKnob", magnitude);
    }

    public void SetAnimSpeedFactor(float factor)
    {
        m_speed_factor = factor;
    }

    void do_late_update()
    {
        if (DORNEMEXPauseController.TryGlobal() == null || !DORNEMEXPauseController.GetGlobal().IsPaused())
        {
            float delta_t = Time.deltaTime;
            // Wraps time into one cycle: with _FrameLength 0.1 and res.x 30 the cycle is 3.0, so
            // time 2.95 plus a step of 0.1 gives 0.05, frame 0.5. With no pause controller the
            // clock always runs.
            m_current_time = (m_current_time + delta_t * m_speed_factor) % m_anim_cycle_time;
            m_current_frame = m_current_time / m_frame_length;
        }


        m_mpb.SetFloat("_CurrentFrame", m_current_frame);
        m_mpb.SetFloat("_PrevFrame", m_prev_frame);
        m_renderer.SetPropertyBlock(m_mpb);

        // The shader thus gets this call's frame and the previous call's; while paused both become
        // equal after one call.
        m_prev_frame = m_current_frame;
    }

	// Use this for initialization
	void Awake()
    {
        m_mpb = new MaterialPropertyBlock();
        m_renderer = GetComponent<MeshRenderer>();

        Vector4 res = m_renderer.sharedMaterial.GetVector("_AnimTexRes");

        m_frame_length = m_renderer.sharedMaterial.GetFloat("_FrameLength");
        m_anim_cycle_time = m_frame_length * res.x;

        if (RandomStartFrame)
        {
            float start_frame = Random.Range(0, res.x);
            m_mpb.SetFloat("_StartFrame", start_frame);
        }

        m_speed_factor = DefaultSpeed;

        m_mpb.SetFloat("_CurrentFrame", 0.0f);
        m_mpb.SetFloat("_PrevFrame", 0.0f);
        m_mpb.SetFloat("_ScaleKnob", 1.0f);

        m_renderer.SetPropertyBlock(m_mpb);

        // Unsubscribed in OnDestroy, so the relayer stops calling into this object once it is destroyed.
        DORNEMEXRaceMessageRelayer.Instance.e_OnLateUpdate += do_late_update;

	}

    void OnDestroy()
    {
        if (DORNEMEXRaceMessageRelayer.IsInstantiated)
        {
            DORNEMEXRaceMessageRelayer.Instance.e_OnLateUpdate -= do_late_update;
        }
    }

}
