/*
 * Shows and hides one named CutSceneOverlay entry from a timeline activation track. The proxy's
 * own GameObject is bound to the track, and its OnEnable and OnDisable toggle the entry, setting
 * the focused car before showing. m_cs is fetched only in Initialize, so toggling does nothing
 * before that runs.
 */
using UnityEngine;
using UnityEngine.Timeline;
using DORNEMEX;
using DORNEMEX.Utility;
using DORNEMEX.GameState;
using DORNEMEX.TrackData;
using Overlay;

namespace DORNEMEX
{
	public class TimelineOverlayProxy : BaseTimelineTargetProxy
	{
		public static readonly string NONE = "None";
		
		[SerializeField]
		private VSSelectDriver.FocusType m_focus;
		[SerializeField]
		private string m_overlay_name = NONE;

		[SerializeField,HideInInspector]
		private string m_base_name = string.Empty;

		private CutSceneOverlay m_cs;
		
		private void bind_track()
		{
			name = string.Format("{0} [{1}]", m_base_name, m_overlay_name);
			bind_object_to_timeline<ActivationTrack>(gameObject);
			// Binding also hides the overlay entry, so it starts hidden until the track enables
			// the object.
			set_active(false);
		}
		private void unbind_tracks()
		{
			unbind_tracks_in_timeline<ActivationTrack>();
		}
		
		// The overlay uses hide and show, so no need to call active like the others use.
		private void set_active(bool active)
		{
			// Nothing happens without an overlay or when the name is NONE.
			if(m_cs != null && m_overlay_name != NONE)
			{
				if( active ){
					m_cs.MaybeSetFocusedCar( m_overlay_name, m_focus );
				}
				m_cs.SetVisibility( m_overlay_name, active );
			}
		}

		public VSSelectDriver.FocusType GetFocusType()
		{
			return m_focus;
		}

		private void OnEnable()
		{
			set_active(true);
		}
		private void OnDisable()
		{
			set_active(false);
		}
		
		// BaseTimelineTargetProxy API
		public override TrackTypeFlags GetRequiredTracks()
		{
			return TrackTypeFlags.ACTIVATION;
		}
		
		public override void SetName(string n)
		{
			m_base_name = n;
			base.SetName(n);
		}

		public override void Initialize()
		{
			m_cs = CutSceneOverlay.TryGlobal();
			bind_track();
			// Starts inactive; when the activation track enables it, OnEnable shows the entry.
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
			bind_track();
		}
		public override void PreSave()
		{
			unbind_tracks();
		}
		public override void PostSave()
		{
			bind_track();
		}
	}
}
