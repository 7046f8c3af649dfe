/*
 * On PC, switches the canvas scaler to scale with screen size against 1920x1080. Every frame it
 * then pushes the player's screen scale setting into the scaler whenever that value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using static DORNEMEX.GameState.Settings;
using DORNEMEX.GameState;

namespace DORNEMEX {
	public class ScreenScaler : MonoBehaviour
	{
		[SerializeField]
		private CanvasScaler m_cs;

		/// <summary>
		/// Seeded with -1 so the first desired scale differs and gets applied.
		/// </summary>
		private float m_previous_scale = -1;

		private void Start()
		{
			if (m_cs != null)
			{
				if (PlatformProxy.platformFeatures.GetPlatformType().isPC)
				{
					m_cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
					m_cs.referenceResolution = new Vector2(1920, 1080);
					m_cs.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
				}

				m_previous_scale = m_cs.scaleFactor;
			}
		}

		private void Update()
		{
			if (m_cs != null)
			{
				float desired_scale = 0;
				if( Application.isPlaying)
				{
					Data set_data = GSProxy.playerState.GetSettingsData();
					desired_scale = set_data.screenScaleFactor;
				}
				else
				{
					// Outside play mode the scale is fixed at 1.0 rather than read from player
					// settings.
					desired_scale = 1.0f;
				}

				// Approximately keeps tiny float differences from reassigning the scale every
				// frame.
				if (Mathf.Approximately(desired_scale, m_previous_scale) == false)
				{
					m_previous_scale = desired_scale;
					m_cs.scaleFactor = m_previous_scale;
				}
			}
		}
	}
}
