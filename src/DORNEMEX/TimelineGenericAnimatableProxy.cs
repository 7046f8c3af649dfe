/*
 * Gives the generic proxy a target to animate. For SKY_LIGHT it returns the GameObject of the
 * first Light under the scene's DORNEMEXSkyBox, or null when either is missing. Only animation
 * tracks are required.
 */
using DORNEMEX.CarManager;
using UnityEngine;
using UnityEngine.Timeline;

namespace DORNEMEX
{
	public class TimelineGenericAnimatableProxy : BaseTimelineGenericProxy
	{
		private enum AnimatableType
		{
			SKY_LIGHT
		}

		[SerializeField]
		private AnimatableType m_type;

		private static GameObject find_skybox_light()
		{
			DORNEMEXSkyBox skybox = FindObjectOfType<DORNEMEXSkyBox> ();
			if (skybox != null)
			{
				Light skybox_light = skybox.GetComponentInChildren<Light>();
				if (skybox_light != null)
				{
					return skybox_light.gameObject;
				}
			}
			return null;
		}
		protected override GameObject find_target()
		{
			switch (m_type)
			{
			case AnimatableType.SKY_LIGHT:
				return find_skybox_light();
			}
			return null;
		}

		// BaseTimelineTargetProxy API
		public override TrackTypeFlags GetRequiredTracks()
		{
			return TrackTypeFlags.ANIMATION;
		}
	}
}
