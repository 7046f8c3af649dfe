/*
 * Timeline-activated override of the global shadow settings. When the activation track enables the
 * proxy's GameObject, OnEnable saves QualitySettings.shadowDistance and shadowCascade4Split, then
 * applies the distance for the chosen type. FAR also applies a fixed cascade split. OnDisable
 * restores the saved values. These are global settings, so each enable must be followed by its own
 * disable before another proxy saves them.
 */
using UnityEngine;

namespace DORNEMEX
{
	public class TimelineShadowDistanceProxy : BaseTimelineTargetProxy
	{
		private enum ShadowDistType
		{
			FAR,
			NEAR,
			CLOSEUP
		}

		private const float FAR_DIST = 5000.0f;
		private const float NEAR_DIST = 100.0f;
		private const float CLOSEUP_DIST = 50.0f;
		private const float INACTIVE_DIST = -9999.0f;

		[SerializeField]
		private ShadowDistType m_shadowDistance;

		private readonly Vector3 FAR_CASCADES = new Vector3(0.01f, 0.02f, 0.15f);
	    private Vector3 m_old_cascades;
		/// <summary>
		/// A negative marker meaning no distance is saved; OnDisable restores the distance only
		/// when the saved value is positive, then resets it.
		/// </summary>
		private float m_old_dist = INACTIVE_DIST;

		private static float get_reqd_dist(ShadowDistType t)
		{
			switch(t)
			{
			case ShadowDistType.NEAR:
				return NEAR_DIST;
			case ShadowDistType.FAR:
				return FAR_DIST;
			case ShadowDistType.CLOSEUP:
				return CLOSEUP_DIST;
			default:
				return 500.0f;
			}
		}
		private void set_active(bool b)
	    {
	        gameObject.SetActive(b);
	    }
	    private void bind_tracks()
	    {
	        bind_object_to_timeline<UnityEngine.Timeline.ActivationTrack>(gameObject);
	        // Binding leaves the object inactive so the activation track alone switches it on.
	        set_active(false);
	    }
	    private void unbind_tracks()
	    {
	        unbind_tracks_in_timeline<UnityEngine.Timeline.ActivationTrack>();
	        set_active(false);
	    }
	    
	    private void OnEnable()
	    {
		    m_old_dist = QualitySettings.shadowDistance;
		    m_old_cascades = QualitySettings.shadowCascade4Split;
		    // NEAR gives 100, CLOSEUP 50, FAR 5000.
		    float act = get_reqd_dist(m_shadowDistance);
	        QualitySettings.shadowDistance = act;
		    if (m_shadowDistance == ShadowDistType.FAR)
		    {
				// These are not ideal for very high distances. Not sure why.
			    QualitySettings.shadowCascade4Split = FAR_CASCADES;
		    }
		}
		private void OnDisable ()
		{
			if (m_old_dist > 0)
			{
				QualitySettings.shadowDistance = m_old_dist;
			}
			QualitySettings.shadowCascade4Split = m_old_cascades;
			m_old_dist = INACTIVE_DIST;
		}
		
		// BaseTimelineTargetProxy API
		public override TrackTypeFlags GetRequiredTracks()
	    {
	        return TrackTypeFlags.ACTIVATION;
	    }

	    public override void Initialize()
	    {
	        bind_tracks();
	        gameObject.SetActive(false);
	    }
	    public override void PrepForDestruction()
	    {
	        unbind_tracks();
	        gameObject.SetActive(false);
	    }
	    public override void Refresh()
	    {
	        unbind_tracks();
	        find_bound_tracks();
	        bind_tracks();
	    }
	    public override void PreSave()
	    {
	        unbind_tracks();
	    }
	    public override void PostSave()
	    {
	        bind_tracks();
	    }
	}
}
