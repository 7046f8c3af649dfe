namespace DORNEMEX.AudioSystem
{
	using DORNEMEX.Globals;
	using DORNEMEX.GameState;
	using DORNEMEX.Platform;
	using DORNEMEX.Types;
	using UnityEngine;
	using UnityEngine.UI;

	/**
	 * This is a class to scale and coordinate the music and sfx volumes that arises from from the use
	 * of vsActual fade-out and fade-in effects. For example, we do not want the player to be able to hear the
	 * car engine in cut scenes at the beginning of a race, so the the player audio is vsActually faded out at the
	 * beginning of the race. However, when a player exits a free run session, we want to statically restore the
	 * sound to the original volume (because we have no splash screen to cover us), so we manually fade the
	 * audio back in at start.
	 */
	public class DORNEMEXOverlayAudioFader : MonoSingleton<DORNEMEXOverlayAudioFader>
	{
		public const float CROWD_VOLUME_RACING     = 1.0f;
		public const float CROWD_VOLUME_NOT_RACING = 0.4f;

		void Start()
		{
			// Outside the game project nothing is gathered or subscribed, so Update and the volume
			// setters also bail out on the same check.
			if (!AppManager.AppRunModeIsGameProject())
			{
				return;
			}
			/*
			 * Gets the vs actual fade groups for this race day.
			 */
			m_actual_fades = gameObject.transform.parent.GetComponentsInChildren<VSActualFade>();
            // Settings volumes are read once at start; later changes to the settings are not
            // picked up by this fader.
            Settings.Data data = GSProxy.playerState.GetSettingsData();
            m_racing_music_volume = data.raceMusicVolume;
			m_general_music_volume = data.musicVolume;
			JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
			// Subscribing here lets every later race mode change reapply the racing music and
			// crowd levels.
			gm.RestartNewRaceModeEvent += cb_racemode_changed;
		}

		/// <summary>
		/// Record the quietest volume for all vs actual faders in this race day. 
		/// </summary>
		void Update()
		{
			if (!AppManager.AppRunModeIsGameProject())
			{
				return;
			}
			if (m_actual_fades == null || m_actual_fades.Length == 0)
			{
				return;
			}
			float v = get_quietest_volume(m_actual_fades);
			// Mixer writes happen only when the quietest level moves, so a steady fade state costs
			// no mixer calls each frame.
			if (!Mathf.Approximately(m_volume, v))
			{
				set_sfx_volume(v);
				set_music_volume(v);
			}
			// Stored after the compare so the next frame tests against the level just applied.
			m_volume = v;
		}

		/// <summary>
		/// Special notification function that tells us that the race mode is now going to a RM_RACE mode, at which we start
		/// fading in the music.
		/// </summary>
		public void NotifyGoingToRaceMode(PhysType.RaceMode rm)
		{
			if (!AppManager.AppRunModeIsGameProject())
			{
				return;
			}
			if (rm == PhysType.RaceMode.RM_RACE)
			{
				// Music follows the scene fade only from here until the fade reaches near silence,
				// when the post-fade action turns it back off.
				m_fade_out_music_with_vsactualfade = true;
				m_music_post_fade_action = delegate
				{
					// Cleared first so set_music_volume stops driving music from the fade and the
					// action cannot fire again on later quiet frames.
					m_fade_out_music_with_vsactualfade = false;
					if (DORNEMEXAudio.musicPlayer != null && DORNEMEXAudio.mixerManager != null)
					{
						DORNEMEXAudio.musicPlayer.Restart();
						// Restarted music is set straight to the racing volume rather than the
						// faded relative level.
						DORNEMEXAudio.mixerManager.SetVolume0to10(Mixer.MUSIC, m_racing_music_volume, false);
						DORNEMEXCrowdSoundController.SetCrowdVolume(CROWD_VOLUME_RACING);
					}
				};
			}
		}

		/*
		 * This is a special function that is called when a player leaves a replay, in all cases where the spotter
		 * usually speaks a phrase before the race.
		 */
		public void NotifyLeavingReplay()
		{
			if (!DORNEMEXAudio.musicPlayer.IsPlaying())
			{
				// Two second fade-in, and only when music is silent, so leaving a replay never
				// restarts a track already playing.
				DORNEMEXAudio.musicPlayer.Play(2.0f);
			}
			DORNEMEXAudio.spotterPlayer.IgnoreNextRaceResultsPhrase();
		}

		/*
		 * Toggles whether or not the music player is playing.
		 * For the moment, this overrides and ignores the requested pause on a 3 second delay
		 * of the Champion's Circle music.
		 */
		public void NotifyToggleReplayMusic()
		{
			if (DORNEMEXAudio.musicPlayer.IsPlaying())
			{
				DORNEMEXAudio.musicPlayer.Stop(2.0f, null);
			}
			else
			{
				DORNEMEXAudio.musicPlayer.Play(2.0f);
			}
		}

		/*
		 * Restores the non-racing music and crowd volume when a contest is abandoned.
		 */
		public void NotifyAbandonContest()
		{
			set_volume_not_racing();
		}

		public void NotifyPostRace()
		{
			set_volume_not_racing();
		}

		/* 
		 * A coroutine that ramps up the sfx volume after a short delay, so that the effects do not
		 * cut in abruptly. Once the ramp is complete, the vsActualFaders take control of the sfx volume.
		 */
		private System.Collections.IEnumerator cr_fx_ramp()
		{
			float t = 0;
			// Effects stay at whatever level they had for 0.75 seconds, then ramp over 0.5
			// seconds; at 0.25 seconds into the ramp the relative volume is 0.5.
			yield return new WaitForSeconds(0.75f);
			while (t < 0.5f)
			{
				t += Time.deltaTime;
				/* we map the elapsed t to be the final value 0.0-0.5f , and then create a value that will register from 0-1 when given 0-t. */
				float v = Mathf.InverseLerp(0.0f, 0.5f, Mathf.Clamp(t, 0.0f, 0.5f));
				DORNEMEXAudio.mixerManager.SetVolumeRelative(Mixer.EFFECTS, v, false);
				yield return null;
			}
			// From here set_sfx_volume lets the fade groups drive effects; before this, the ramp
			// alone owns the effects volume.
			m_actualfade_should_control_fx = true;
		}

		public void NotfiyRacedayEntered()
		{
			set_volume_not_racing();
			// The ramp runs only until fades take control, so re-entering a race day does not
			// start a second ramp.
			if (!m_actualfade_should_control_fx)
			{
				StartCoroutine(cr_fx_ramp());
			}
		}

		private void set_volume_not_racing()
		{
			if (!AppManager.AppRunModeIsGameProject())
			{
				return;
			}
			DORNEMEXAudio.mixerManager.SetVolume0to10(Mixer.MUSIC, m_general_music_volume, true);
			DORNEMEXCrowdSoundController.SetCrowdVolume(CROWD_VOLUME_NOT_RACING);
		}

		/// <summary>
		/// Applies the racing music and crowd volume whenever the race mode changes to entering an active event,
		/// qualifying or racing.
		/// </summary>
		private void cb_racemode_changed(PhysType.RaceMode rm)
		{
			// Entering an active event, qualifying and racing all count as racing for music and
			// crowd; other modes leave the volumes unchanged.
			if (rm == PhysType.RaceMode.VRM_PLAYER_ENTERING_ACTIVE_EVENT ||
				rm == PhysType.RaceMode.RM_QUALIFY ||
				rm == PhysType.RaceMode.RM_RACE)
			{
				DORNEMEXAudio.mixerManager.SetVolume0to10(Mixer.MUSIC, m_racing_music_volume, true);
				DORNEMEXCrowdSoundController.SetCrowdVolume(CROWD_VOLUME_RACING);
			}
		}

		private void set_sfx_volume(float v)
		{
			if (!AppManager.AppRunModeIsGameProject())
			{
				return;
			}
			if (m_actualfade_should_control_fx)
			{
				// The spotter fade below is applied even while the effects ramp still owns the
				// effects volume.
				DORNEMEXAudio.mixerManager.SetVolumeRelative(Mixer.EFFECTS, v, false);
			}
			DORNEMEXAudio.spotterPlayer.MaybeSetFadeVolume(v);
		}

		private void set_music_volume(float v)
		{
			if (!AppManager.AppRunModeIsGameProject())
			{
				return;
			}
			if (m_fade_out_music_with_vsactualfade)
			{
				DORNEMEXAudio.mixerManager.SetVolumeRelative(Mixer.MUSIC, v, false);
				// Below 0.1 counts as faded out; the action then restarts music at full racing
				// volume.
				if (v <= 0.1f && m_music_post_fade_action != null)
				{
					m_music_post_fade_action();
				}
			}
		}

		private static float get_quietest_volume(VSActualFade[] afs)
		{
			if (afs == null || afs.Length == 0)
			{
				// With no fade groups the level is treated as fully audible, 1.0.
				return 1.0f;
			}
			float v = afs[0].GetAudioLevel();
			// Minimum of all groups, so one faded-out group silences audio; levels 0.8, 0.3 and
			// 1.0 give 0.3.
			for (int i = 1; i != afs.Length; ++i)
			{
				float t = afs[i].GetAudioLevel();
				if (t < v)
				{
					v = t;
				}
			}
			return v;
		}

		private VSActualFade[] m_actual_fades = null;
		private float m_volume = 1.0f;
		private int m_racing_music_volume = 10;
		private int m_general_music_volume = 10;
		private bool m_fade_out_music_with_vsactualfade = false;
		private System.Action m_music_post_fade_action = null;
		private bool m_actualfade_should_control_fx = false;
	}
}
