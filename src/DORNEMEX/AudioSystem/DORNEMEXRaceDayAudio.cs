/*
 * Builds audio event instances for a car from the four sound sets given to the constructor. Each
 * public Create method picks one event path, mostly choosing the AI or player variant through
 * is_ai, and passes it to create_audio_event, which starts an instance for it. Engine and
 * transmission paths are looked up per league by indexing LeagueSounds with the current league's
 * type, so the result depends on the league active at call time. Misc, surface and snapshot paths
 * are read straight from their sets. A null or empty path yields null instead of an event, so
 * every caller must accept a null result.
 */
namespace DORNEMEX.AudioSystem
{
	using DORNEMEX.AudioSystem.SerializableTypes;
	using DORNEMEX.Globals;
	using DORNEMEX.Platform;
	using DORNEMEX.Types;

	using UnityEngine;

	/**
	 * Class for creating audio objects for the car. This class un-packs the sound sets for the engine, misc,
	 * surface and transmission sounds and creates an DORNEMEXAudioEvent for a requested sound. If the requested
	 * sound has no event path, no event is created.
	 */

	public sealed class DORNEMEXRaceDayAudio
	{
		/// <summary>
		/// Selects which of the two misc wind paths CreateWindSound reads; a value outside these
		/// two falls through to an empty path and thus to a null event.
		/// </summary>
		public enum WindSoundType
		{
			FRONT,
			REAR,
		};

		public DORNEMEXRaceDayAudio(EngineSoundSet engine_sounds,
							   MiscSoundSet	misc_sounds,
							   SurfaceSoundSet surface_sounds,
							   TransmissionSoundSet transmission_sounds)
		{
			// The sets are kept as given, without a null check, so a null set only fails later
			// with a NullReferenceException when a Create method reads from it.
			m_engine_sounds       = engine_sounds;
			m_misc_sounds         = misc_sounds;
			m_surface_sounds      = surface_sounds;
			m_transmission_sounds = transmission_sounds;
		}

		private EngineSoundSet       m_engine_sounds       = null;
		private MiscSoundSet         m_misc_sounds         = null;
		private SurfaceSoundSet      m_surface_sounds      = null;
		private TransmissionSoundSet m_transmission_sounds = null;

		//
		// CONVENIENCE FUNCTIONS
		//

		public static float KPH(float mps)
		{
			// Converts metres per second to km/h by multiplying by 3600 seconds per hour and
			// dividing by 1000 metres per km, using the absolute speed so that a negative speed
			// still gives a positive value; for example, 50 m/s gives 50 * 3600 / 1000 = 180 km/h.
			float kph = (Mathf.Abs(mps) * 60.0f * 60.0f) / 1000.0f;
			return kph;
		}

		//
		// PUBLIC INTERFACE
		//

		public DORNEMEXAudioEvent CreateChaseTone(bool is_ai)
		{
			LeagueEngineSounds sounds = get_engine_sounds_for_current_league();
			// AI cars have their own event paths, separate from the player car's; the other create
			// methods use the same choice.
			string evt = is_ai ? sounds.AI_ChaseTone : sounds.ChaseTone;
			return create_audio_event(evt);
		}

		public DORNEMEXAudioEvent CreateChaseCrackle(bool is_ai)
		{
			LeagueEngineSounds sounds = get_engine_sounds_for_current_league();
			string evt = is_ai ? sounds.AI_ChaseCrackle : sounds.ChaseCrackle;
			return create_audio_event(evt);
		}

		/**
		 * Create the engine sound event for the player or an AI car.
		 */
		public DORNEMEXAudioEvent CreateEngineSound(bool is_ai)
		{
			LeagueEngineSounds sounds = get_engine_sounds_for_current_league();
			string             evt = is_ai ? sounds.AI_Engine : sounds.Engine;
			return create_audio_event(evt);
		}

		public DORNEMEXAudioEvent CreateExhaustSound(bool is_ai)
		{
			LeagueEngineSounds sounds = get_engine_sounds_for_current_league();
			string             evt = is_ai ? sounds.AI_Exhaust : sounds.Exhaust;
			return create_audio_event(evt);
		}

		public DORNEMEXAudioEvent CreateStarterSound(bool is_ai)
		{
			LeagueEngineSounds sounds = get_engine_sounds_for_current_league();
			string             evt = is_ai ? sounds.AI_Starter : sounds.Starter;
			return create_audio_event(evt);
		}

		public DORNEMEXAudioEvent CreateWindSound(bool is_ai, WindSoundType t)
		{
			string evt;
			switch (t)
			{
				case WindSoundType.FRONT:
					evt = is_ai ? m_misc_sounds.AI_WindBuffet : m_misc_sounds.WindBuffet;
					break;

				case WindSoundType.REAR:
					evt = is_ai ? m_misc_sounds.AI_WindRear : m_misc_sounds.WindRear;
					break;

				default:
					// An empty path makes create_audio_event return null, so an unknown wind type
					// produces no event.
					evt = string.Empty;
					break;
			}
			return create_audio_event(evt);
		}

        public DORNEMEXAudioEvent CreateSuspensionSound()
        {
            string evt = m_misc_sounds.Suspension;
            return create_audio_event(evt);
        }

		public DORNEMEXAudioEvent CreateSurfaceSound(SurfaceSound s, bool is_ai)
		{
			FMOD_EventWrapper[] surface_sounds = is_ai ? m_surface_sounds.AI : m_surface_sounds.Player;
			// The SurfaceSound value is cast and used directly as an array index, so each side's
			// array needs one entry per enum value in enum order; a shorter array throws
			// IndexOutOfRangeException.
			return create_audio_event(surface_sounds[(int)s].FMOD_Event);
		}

		public DORNEMEXAudioEvent CreateTransmissionSound(TransmissionSound te, bool is_ai)
		{
			LeagueTransmissionSounds sounds = get_trans_sounds_for_current_league();
			string result = null;
			switch (te)
			{
				case TransmissionSound.IN:
					result = is_ai ? sounds.AI_Trans_In : sounds.Trans_In;
					break;

				case TransmissionSound.OUT:
					result = is_ai ? sounds.AI_Trans_Out : sounds.Trans_Out;
					break;

				default:
					// An unknown transmission sound returns null straight away, which matches the
					// result of an empty path.
					return null;
			}
			return create_audio_event(result);
		}

		public DORNEMEXAudioEvent CreateShiftSound(bool is_ai)
		{
			LeagueTransmissionSounds sounds = get_trans_sounds_for_current_league();
			string evt = is_ai ? sounds.AI_Shift : sounds.Shift;
			return create_audio_event(evt);
		}

		public DORNEMEXAudioEvent CreateCrashSound(bool is_ai)
		{
			return create_audio_event(is_ai ? m_misc_sounds.AI_CrashSound : m_misc_sounds.CrashSound);
		}

		//
		// SNAPSHOT CREATION
		//

		public DORNEMEXAudioEvent CreateCockpitSnapshot(bool open_cockpit)
		{
			// Open cockpits use their own snapshot path, so the caller must pass the car's actual
			// cockpit type.
			if (open_cockpit)
				return create_audio_event(m_engine_sounds.CockpitOpenSnapshot);
			else
				return create_audio_event(m_engine_sounds.CockpitSnapshot);
		}

		public DORNEMEXAudioEvent CreateSlipstreamSnapshot()
		{
			return create_audio_event(m_misc_sounds.SlipstreamSnapshot);
		}

		public DORNEMEXAudioEvent CreateAIDuckingSnapshot()
		{
			return create_audio_event(m_misc_sounds.AIDuckingSnapshot);
		}

		public DORNEMEXAudioEvent CreateLeftWallSnapshot()
		{
			return create_audio_event(m_engine_sounds.LeftWallSnapshot);
		}

		public DORNEMEXAudioEvent CreateRightWallSnapshot()
		{
			return create_audio_event(m_engine_sounds.RightWallSnapshot);
		}

		public DORNEMEXAudioEvent CreateCrowdNoise()
		{
			return create_audio_event(m_misc_sounds.CrowdNoise);
		}

		public DORNEMEXAudioEvent CreateCabinRattle()
		{
			return create_audio_event(m_misc_sounds.CabinRattle);
		}

		public DORNEMEXAudioEvent CreateWallReverbSnapshot()
		{
			return create_audio_event(m_engine_sounds.WallReverbSnapshot);
		}

		public DORNEMEXAudioEvent CreateCrowdSnapshot()
		{
			return create_audio_event(m_misc_sounds.CrowdSnapshot);
		}

		public DORNEMEXAudioEvent CreateBassBoostSnapshot()
		{
			return create_audio_event(m_misc_sounds.BassBoostSnapshot);
		}

		private static DORNEMEXAudioEvent create_audio_event(string path)
		{
			// Returning null here lets a sound set leave any sound out: no instance is created for
			// it.
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}

			DORNEMEXAudioEvent evt = new DORNEMEXAudioEvent();
			// Instances are created with callbacks disabled, so none of these events report back
			// through callbacks.
			evt.CreateInstance(path, DORNEMEXAudioEvent.CallbackMode.DISABLED);
			return evt;
		}

		/**
		 * Tells whether the given platform uses the lite engine sounds. Currently no platform does.
		 */
		private static bool platform_uses_lite_engine_sounds(PlatformType.Platform p)
		{
			return false;
		}

		/**
		 * Helper function that returns the engine sounds of the current league's sound set.
		 */
		private LeagueEngineSounds get_engine_sounds_for_current_league()
		{
			// The league sets are in LeagueType order, one per league.
			return m_engine_sounds.LeagueSounds[(int)InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType];
		}

		/**
		 * Helper function that returns the transmission sounds of the current league's sound set.
		 */
		private LeagueTransmissionSounds get_trans_sounds_for_current_league()
		{
			// This uses the same league indexing as the engine lookup, so leagueType must be a
			// valid index into the transmission LeagueSounds array as well.
			return m_transmission_sounds.LeagueSounds[(int)InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType];
		}
	}
}
