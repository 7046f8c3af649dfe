/*
 * Turns spotter phrase IDs polled from the physics layer into audio events and, through the nested
 * Announcer, plays announcer lines tied to race mode, laps and qualifying pace. Start subscribes
 * to the race message relay; its start callback registers for pause and race-mode events and
 * builds the Announcer, and Stop undoes all of these. On each relay update the Announcer runs its
 * state checks first. Then, only when the one shared event is stopped, the next spotter phrase is
 * pulled and sent to the announcer or the spotter path. Event paths join the selected spotter's
 * id, an enum member's name and optional postfixes, so renaming an enum member changes which event
 * is looked up.
 */
using DORNEMEX.TrackData;
using DORNEMEX.TrackSupport;
using DORNEMEX.Types;
using System;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.AudioSystem.SerializableTypes;

namespace DORNEMEX.AudioSystem
{
	public sealed class DORNEMEXSpotterPlayer : IPauseListener
	{
		public const string DEFAULT_SPOTTER_STRING = "";

		private const string SPOTTER_EVENT_PREFIX = "event:/Placeholder/Announcer/";

		private const string UNLOCK_CATEGORY = "Spotter";

		/// <summary>
		/// Bank list supplied by the caller; selection, the DLC filter and phrase verification all
		/// read from it.
		/// </summary>
		private List<DORNEMEX.AudioSystem.SerializableTypes.SpotterBankInfo> m_spotter_infos;
		/// <summary>
		/// Chosen by SetCurrentSpotter; the getters below read it without a null check, so a
		/// selection must have been made, as the constructor does.
		/// </summary>
		private DORNEMEX.AudioSystem.SerializableTypes.SpotterBankInfo m_selected_spotter;
		/// <summary>
		/// Event path prefix for the selected spotter, rebuilt on every SetCurrentSpotter; every
		/// spotter and announcer event string starts with it.
		/// </summary>
		private string m_fmod_path;

		/// <summary>
		/// The one event instance shared by spotter and announcer playback, so starting any phrase
		/// destroys whatever was playing before.
		/// </summary>
		private DORNEMEXAudioEvent m_evt = new DORNEMEXAudioEvent();

		/// <summary>
		/// Variant suffix for overridable finish phrases; NONE and MAX both mean no suffix.
		/// </summary>
		private SpotterPhraseOverride m_phrase_override = SpotterPhraseOverride.NONE;

		/// <summary>
		/// Set on each race-mode change; while true, play_spotter_phrase plays nothing.
		/// </summary>
		private bool m_burnout_mode;

		private Announcer m_announcer;

		/// <summary>
		/// Relative spotter volume at or below which a falling fade cuts the current phrase.
		/// </summary>
		private const float FADE_STOP_LEVEL = 0.15f;

		public DORNEMEXSpotterPlayer(List<DORNEMEX.AudioSystem.SerializableTypes.SpotterBankInfo> infos)
		{
			m_spotter_infos = infos;
			// Selects the bank flagged IsDefault, so m_selected_spotter and m_fmod_path are set
			// before any other call.
			SetToDefault();
		}

		public bool SpotterIsAnnouncer()
		{
			return true;
		}

		public SpotterPhraseOverride phraseOverride
		{
			get { return m_phrase_override; }
			set { m_phrase_override = value; }
		}

		public void Start()
		{
			// Only the relay events are hooked here; pause registration, the race-mode event and
			// the Announcer wait for cb_start.
			DORNEMEXRaceMessageRelayer.Instance.e_OnUpdate += cb_update;
			DORNEMEXRaceMessageRelayer.Instance.e_OnStart += cb_start;
		}

		public void Stop()
		{
			// TryGlobal lookups with null checks allow Stop to run during teardown, after the
			// controllers are gone.
			DORNEMEXPauseController pause_controller = DORNEMEXPauseController.TryGlobal();
			if (pause_controller != null)
			{
				pause_controller.Unregister(this);
			}

			JalvoTixMaster game_master = JalvoTixMaster.TryGlobal();
			if (game_master != null)
			{
				game_master.RestartNewRaceModeEvent -= cb_new_race_mode;
			}

			if (m_evt.isPlaying)
			{
				m_evt.Stop(false);
			}

			// The instance is destroyed even when it was not playing, so Stop leaves no event
			// behind.
			m_evt.DestroyInstance();

			if (DORNEMEXRaceMessageRelayer.IsInstantiated)
			{
				DORNEMEXRaceMessageRelayer.Instance.e_OnUpdate -= cb_update;
				DORNEMEXRaceMessageRelayer.Instance.e_OnStart -= cb_start;
			}
		}

		public void NotifyIntroSkip()
		{
			if (SpotterIsAnnouncer())
			{
				// m_announcer is created only in cb_start, so this and the other forwarding calls
				// need the relay's start event to have fired.
				m_announcer.NotifyIntroSkip();
			}
		}

		/// <summary>
		/// Applies a spotter volume fade unless the announcer is in its unskipped long intro, when
		/// the volume is held at full instead.
		/// </summary>
		public void MaybeSetFadeVolume(float v)
		{
			bool should = true;

			if (SpotterIsAnnouncer())
			{
				should = m_announcer.ShouldObeyVolumeFade();
			}

			if (should)
			{
				// True when the new level is below the current one, that is, the fade is going
				// down. Example: current 0.5, v 0.1 gives true, and 0.1 is at most 0.15, so the
				// phrase is cut. A rise from 0.1 to 0.12 cuts nothing.
				bool was_bigger = v < DORNEMEXAudio.mixerManager.GetVolumeRelative(Mixer.SPOTTER);
				DORNEMEXAudio.mixerManager.SetVolumeRelative(Mixer.SPOTTER, v);

				if (v <= FADE_STOP_LEVEL && was_bigger)
				{
					ForceStopCurrentPhrase();
				}
			}
			else
			{
				DORNEMEXAudio.mixerManager.SetVolumeRelative(Mixer.SPOTTER, 1.0f);
			}
		}

		public void AnnouncerTalkAboutQualifyResults()
		{
			if (SpotterIsAnnouncer())
			{
				m_announcer.PlayAnnouncerPhrase(Announcer.AnnouncerPhraseID.AN_QUALIFY_RESULTS);
			}
		}

		public void AnnouncerTalkAboutPracticeResults()
		{
			if (SpotterIsAnnouncer())
			{
				m_announcer.PlayAnnouncerPhrase(Announcer.AnnouncerPhraseID.AN_PRACTICE_RESULTS);
			}
		}

		public void IgnoreNextRaceResultsPhrase()
		{
			if (SpotterIsAnnouncer())
			{
				m_announcer.IgnoreNextRaceResultsPhrase();
			}
		}

		public void AnnouncerTalkAboutRaceResults()
		{
			if (SpotterIsAnnouncer())
			{
				m_announcer.PlayAnnouncerPhrase(Announcer.AnnouncerPhraseID.AN_RACE_RESULTS);
			}
		}

		public void ForceStopCurrentPhrase()
		{
			// HasInstance is checked because play paths can leave no instance when an event string
			// is not found.
			if (m_evt != null && m_evt.HasInstance)
			{
				m_evt.Stop(true);
			}
		}

		public void StartRacedayAnnouncerChatter()
		{
			if (SpotterIsAnnouncer())
			{
				m_announcer.StartRacedayAnnouncerChatter();
			}
		}

		public List<string> GetAllSpotters()
		{
			// Only banks that are not DLC, or whose DLC key is unlocked under the Spotter
			// category, are offered.
			var valid = m_spotter_infos.FindAll(can_be_selected);
			return valid.ConvertAll(x => x.FriendlyName);
		}

		public void SetCurrentSpotter(string name)
		{
			// A null or empty name selects the default bank; any other name must match a
			// FriendlyName exactly.
			if (string.IsNullOrEmpty(name))
			{
				m_selected_spotter = m_spotter_infos.Find(x => x.IsDefault);
			}
			else
			{
				m_selected_spotter = m_spotter_infos.Find(x => x.FriendlyName == name);
			}

			string id = m_selected_spotter.id;
			// An id of "X" gives the prefix followed by "X/". An empty id appends null, which adds
			// nothing, leaving the bare prefix.
			m_fmod_path = SPOTTER_EVENT_PREFIX + ((!string.IsNullOrEmpty(id)) ? id + '/' : null);
		}

		public string GetCurrentSpotter()
		{
			return m_selected_spotter.FriendlyName;
		}

		public string GetBankForCurrentSpotter()
		{
			return m_selected_spotter.Bank;
		}

		public void SetToDefault()
		{
			SetCurrentSpotter(null);
		}

		/// <summary>
		/// Pauses or resumes only the current phrase; announcer timers keep running from relay
		/// updates.
		/// </summary>
		void IPauseListener.NotifyPauseStatus(bool is_paused)
		{
			if (m_evt == null)
			{
				return;
			}

			m_evt.Pause(is_paused);
		}

		/// <summary>
		/// Checks every expected spotter event in each bank. It returns at once when the spotter is
		/// the announcer.
		/// </summary>
		public void VerifySpotterPhrases()
		{
			if (SpotterIsAnnouncer())
			{
				return;
			}

			Action<string> verify = path =>
			{
				DORNEMEXAudio.EventExists(path);
			};

			m_spotter_infos.ForEach(info =>
			{
				string bank_path = SPOTTER_EVENT_PREFIX + info.id + "/";
				// Covers phrase IDs 1 through 128, skipping IDs 71 through 112 and the IDs listed
				// in m_unused_phrases.
				for (int i = 1; i < 129; i++)
				{
					if (i > 70 && i < 113)
					{
						continue;
					}

					SpotterPhraseID phrase = (SpotterPhraseID)i;
					if (m_unused_phrases.Contains(phrase))
					{
						continue;
					}

					// Enum ToString gives the member name, so a path looks like prefix + id + "/"
					// + "SP_WON".
					string event_string = bank_path + phrase;
					verify(event_string);

					if (is_overridable(phrase))
					{
						// Each override's variant of the phrase is checked.
						for (int j = 0; j < (int)SpotterPhraseOverride.MAX; j++)
						{
							verify(event_string + "(" + (SpotterPhraseOverride)j + ")");
						}
					}
				}
			});
		}

		void cb_new_race_mode(PhysType.RaceMode rm)
		{
			// Burnout mode is recomputed on every mode change, so leaving that mode clears it.
			m_burnout_mode = (rm == PhysType.RaceMode.VRM_BURNOUT_MODE);

			if (SpotterIsAnnouncer())
			{
				m_announcer.NotifyRaceModeChanged(rm);
			}
		}

		void cb_start()
		{
			// GetGlobal is used here, unlike the TryGlobal in Stop, so both controllers must exist
			// when the relay starts.
			DORNEMEXPauseController.GetGlobal().Register(this);
			JalvoTixMaster.GetGlobal().RestartNewRaceModeEvent += cb_new_race_mode;

			if (SpotterIsAnnouncer())
			{
				// A new Announcer is built on each start event, which resets its per-session flags
				// such as the practice intro.
				m_announcer = new Announcer(this);
			}
		}

		void cb_update()
		{
			// Announcer state checks run every update, even while a phrase is playing.
			if (m_announcer != null)
			{
				m_announcer.Update();
			}

			// A new phrase is pulled only after playback has fully stopped, so nothing is taken
			// from the physics side while a phrase is playing or stopping.
			if (m_evt.playbackState != DORNEMEXAudioEvent.PlaybackState.Stopped)
			{
				return;
			}

			SpotterPhraseID phrase = (SpotterPhraseID)PhysDLL.SpotterGrabNextPhrase();
			if (SpotterIsAnnouncer())
			{
				m_announcer.PlaySpotterPhraseAsAnnouncerPhrase(phrase);
			}
			else
			{
				play_spotter_phrase(phrase);
			}
		}

		void play_spotter_phrase(SpotterPhraseID phrase)
		{
			if (SpotterIsAnnouncer())
			{
				return;
			}

			if (m_burnout_mode)
			{
				return;
			}

			if (phrase == SpotterPhraseID.SP_NONE || phrase == SpotterPhraseID.SP_MAX)
			{
				return;
			}

			if (is_road_course())
			{
				// Side-specific calls are swapped for their road course variants. Other phrases
				// pass through unchanged.
				phrase = maybe_get_roadcourse_phrase(phrase);
			}

			string event_string = get_event_string(phrase);
			// The old instance is dropped before the lookup, so a missing event leaves silence
			// rather than the previous phrase.
			m_evt.DestroyInstance();
			if (DORNEMEXAudio.EventExists(event_string))
			{
				m_evt.CreateInstance(event_string, DORNEMEXAudioEvent.CallbackMode.DISABLED);
				m_evt.Play();
			}
		}

		string get_event_string(SpotterPhraseID phrase)
		{
			// A bad or top-twenty finish that met the career goal is replaced by the goal phrase.
			// No override suffix is added in that case.
			if (should_use_goal_achieved_phrase(phrase))
			{
				return m_fmod_path + SpotterPhraseID.SP_GOAL_ACHIEVED;
			}

			// Example: override CC_B with SP_TOP_TEN gives m_fmod_path + "SP_TOP_TEN(CC_B)". With
			// override NONE it stays m_fmod_path + "SP_TOP_TEN".
			string event_string = m_fmod_path + phrase;
			string override_string = get_override_string(phrase);

			if (override_string != null)
			{
				event_string += override_string;
			}

			return event_string;
		}

		string get_override_string(SpotterPhraseID phrase)
		{
			if (m_phrase_override != SpotterPhraseOverride.NONE && m_phrase_override != SpotterPhraseOverride.MAX && is_overridable(phrase))
			{
				return "(" + m_phrase_override + ")";
			}

			return null;
		}

		static bool is_overridable(SpotterPhraseID phrase)
		{
			return m_overridable_phrases.Contains(phrase);
		}

		bool should_use_goal_achieved_phrase(SpotterPhraseID phrase)
		{
			// The goal phrase is considered only with no override or with CC_B. Every other
			// override keeps its own suffixed finish phrase.
			if (m_phrase_override != SpotterPhraseOverride.NONE && m_phrase_override != SpotterPhraseOverride.CC_B)
			{
				return false;
			}

			if (!m_career_goal_replaceable_phrases.Contains(phrase))
			{
				return false;
			}

			if (!did_achieve_goal())
			{
				return false;
			}

			return true;
		}

		static bool did_achieve_goal()
		{
			ICareerStatus career_status = JalvoTixMaster.GetGlobal().GetCareerStatus();
			// Lower positions are better. Finishing 3rd against a goal of 5th counts as achieved;
			// 6th against 5th does not.
			if (career_status.GetFinishPosition() <= career_status.GetGoalPos())
			{
				return true;
			}

			return false;
		}

		SpotterPhraseID maybe_get_roadcourse_phrase(SpotterPhraseID phrase)
		{
			switch (phrase)
			{
			case SpotterPhraseID.SP_CAR_LEFT:
				return SpotterPhraseID.SP_CAR_LEFT_ROAD_COURSE;
			case SpotterPhraseID.SP_CAR_RIGHT:
				return SpotterPhraseID.SP_CAR_RIGHT_ROAD_COURSE;
			case SpotterPhraseID.SP_CLEAR_LEFT:
				return SpotterPhraseID.SP_CLEAR_LEFT_ROAD_COURSE;
			case SpotterPhraseID.SP_CLEAR_RIGHT:
				return SpotterPhraseID.SP_CLEAR_RIGHT_ROAD_COURSE;
			case SpotterPhraseID.SP_STAY_LEFT:
				return SpotterPhraseID.SP_STAY_LEFT_ROAD_COURSE;
			case SpotterPhraseID.SP_STAY_RIGHT:
				return SpotterPhraseID.SP_STAY_RIGHT_ROAD_COURSE;
			default:
				return phrase;
			}
		}

		static bool is_road_course()
		{
			// With no event info the track is treated as not a road course.
			IEventInfo info = DORNEMEXOptionsHub.GetGlobal().GetEventInfo();
			if (info != null)
			{
				return info.track.spotterTrackType == TrackType.ROAD;
			}

			return false;
		}

		static bool can_be_selected(SpotterBankInfo info)
		{
			return !info.IsDLC || BaseSingleton<DLCUnlockManager>.Instance.IsUnlocked(UNLOCK_CATEGORY, info.DLCUnlockKey);
		}

		readonly static List<SpotterPhraseID> m_overridable_phrases = new List<SpotterPhraseID>()
		{
			SpotterPhraseID.SP_BAD_FINISH,
			SpotterPhraseID.SP_TOP_FIVE,
			SpotterPhraseID.SP_TOP_TEN,
			SpotterPhraseID.SP_TOP_TWENTY,
			SpotterPhraseID.SP_WON,
		};

		readonly static List<SpotterPhraseID> m_career_goal_replaceable_phrases = new List<SpotterPhraseID>()
		{
			SpotterPhraseID.SP_BAD_FINISH,
			SpotterPhraseID.SP_TOP_TWENTY,
		};

		/// <summary>
		/// Read only by VerifySpotterPhrases, which skips these IDs when checking banks.
		/// </summary>
		readonly static List<SpotterPhraseID> m_unused_phrases = new List<SpotterPhraseID>()
		{
			SpotterPhraseID.SP_X_CAR_LEFT,
			SpotterPhraseID.SP_X_CAR_RIGHT,
			SpotterPhraseID.SP_GREEN_FLAG_RACING,
			SpotterPhraseID.SP_ENGINE_DAMAGED,
			SpotterPhraseID.SP_RADIATOR_DAMAGED,
			SpotterPhraseID.SP_BRAKE_DAMAGE,
			SpotterPhraseID.SP_CLUTCH_FAILURE,
			SpotterPhraseID.SP_GRILLE_DEBRIS,
			SpotterPhraseID.SP_POWER_STEERING,
			SpotterPhraseID.SP_GOT_LEAD,
			SpotterPhraseID.SP_LOST_LEAD,
			SpotterPhraseID.SP_X_IS_PITTING,
			SpotterPhraseID.SP_PITS_ARE_OPEN,
			SpotterPhraseID.SP_PITS_ARE_CLOSED,
			SpotterPhraseID.SP_RESTART_IS_IMMINENT,
			SpotterPhraseID.SP_HERE_COME_LAPPED_CARS,
			SpotterPhraseID.SP_X_HAS_CRASHED,
			SpotterPhraseID.SP_THERES_A_WRECK_X,
			SpotterPhraseID.SP_THERES_A_SPIN_X,
			SpotterPhraseID.SP_CAR_FIRST,
			SpotterPhraseID.SP_CAR_LAST,
			SpotterPhraseID.SP_TURN1,
			SpotterPhraseID.SP_TURN2,
			SpotterPhraseID.SP_TURN3,
			SpotterPhraseID.SP_TURN4
		};

		/// <summary>
		/// Maps game events onto announcer phrases and plays them through the owning player's
		/// shared event and path.
		/// </summary>
		class Announcer
		{
			/// <summary>
			/// Member names become part of event paths through ToString, so each name must match an
			/// event in the bank.
			/// </summary>
			public enum AnnouncerPhraseID
			{
				AN_NONE,
				AN_TEN_TO_GO,
				AN_FIVE_TO_GO,
				AN_TWO_TO_GO,
				AN_LAST_LAP,
				AN_HALF_WAY,
				AN_GREEN_FLAG,
				AN_GREEN_FLAG_A_MAIN,
				AN_GET_READY,
				AN_BEST_LAP,
				AN_BEST_LAP_EVER,
				AN_RACE_FINISH,
				AN_QUALIFY_FINISH,
				AN_QUALIFY_LAP_START,
				AN_WRONG_WAY,
				AN_YELLOW_FLAG,
				AN_MODE_START_PRACTICE,
				AN_MODE_START_QUALIFY,
				AN_MODE_START_RACE,
				AN_HEAT,
				AN_QUALIFY_DASH,
				AN_MAIN,
				AN_GENERIC_LAP,
				AN_RACEDAY_CHATTER,
				AN_RACEDAY_INTRO,
				AN_QUALIFY_LAP,
				AN_BEAT_PRACTICE_GOAL,
				AN_PRACTICE_RESULTS,
				AN_QUALIFY_RESULTS,
				AN_RACE_RESULTS,
			}

			/// <summary>
			/// Static, so the most recently built Announcer decides which player every announcer
			/// method, including the static play_announcer_phrase, uses.
			/// </summary>
			static DORNEMEXSpotterPlayer m_spotter_player = null;

			AnnouncerSpecialStateHandler m_special_state_handler = new AnnouncerSpecialStateHandler();

			/// <summary>
			/// Static, so the skip state is shared by every Announcer. It is cleared when a long
			/// intro starts.
			/// </summary>
			static bool m_user_skipped_intro;

			/// <summary>
			/// One-shot flag, consumed only by the next race results request; other phrases leave
			/// it set.
			/// </summary>
			bool m_ignore_next_race_results_phrase;

			public Announcer(DORNEMEXSpotterPlayer spotter_player)
			{
				m_spotter_player = spotter_player;
			}

			/// <summary>
			/// Keeps race-mode, lap and chatter state and picks announcer phrases from them.
			/// </summary>
			class AnnouncerSpecialStateHandler
			{
				const float ANNOUNCER_CHATTER_VOLUME = 0.5f;
				const float ANNOUNCER_CHATTER_DELAY = 18.0f;
				const float ANNOUNCER_INTRO_DELAY = 1.5f;

				const int LAP_TO_START_CARING_ABOUT_QUALIFY_TIME = 2;
				const int LAP_TO_START_CARING_ABOUT_PRACTICE_TIME = 1;

				bool m_has_said_raceday_intro;
				bool m_do_raceday_announcer_chatter;
				bool m_has_said_practice_goal_message;
				bool m_has_said_practice_intro;

				PhysType.RaceMode m_race_mode;
				int m_laps_to_go;
				int m_cur_lap;
				float m_chatter_t;

				const int MAX_LAPS = 40;
				/// <summary>
				/// Laps-to-go values with no generic phrase; 10, 5 and 2 to go have their own
				/// spotter-driven lines.
				/// </summary>
				readonly List<int> m_laps_with_no_generic_phrase = new List<int>() { 0, 1, 2, 5, 10, 20 };

				public AnnouncerSpecialStateHandler()
				{
				}

				public bool ShouldObeyVolumeFade()
				{
					// During the long race intro the fade is ignored until the user skips it, so
					// the intro stays at full volume.
					if (m_race_mode == PhysType.RaceMode.VRM_RACE_LONG_INTRO && !m_user_skipped_intro)
					{
						return false;
					}

					return true;
				}

				public void NotifyRaceModeChanged(PhysType.RaceMode rm)
				{
					AnnouncerPhraseID id = AnnouncerPhraseID.AN_NONE;
					string postfix = null;

					if (rm == PhysType.RaceMode.VRM_PLAYER_ENTERING_ACTIVE_EVENT)
					{
						// The practice intro plays once per handler, even if this mode is entered
						// again.
						if (!m_has_said_practice_intro)
						{
							id = AnnouncerPhraseID.AN_MODE_START_PRACTICE;
							m_has_said_practice_intro = true;
						}
					}
					else if (rm == PhysType.RaceMode.RM_QUALIFY)
					{
						id = AnnouncerPhraseID.AN_MODE_START_QUALIFY;
					}
					else if (rm == PhysType.RaceMode.VRM_RACE_LONG_INTRO)
					{
						m_user_skipped_intro = false;
						id = get_announcer_rolling_start_phrase(out postfix);
					}
					else if(rm == PhysType.RaceMode.RM_RACE)
					{
						// Entering the race itself cuts the current phrase, such as the intro, and
						// plays nothing new.
						if(m_spotter_player.m_evt.HasInstance)
						{
							m_spotter_player.m_evt.Stop(false);
						}
					}

					// Any new intro phrase first stops raceday chatter and restores full event
					// volume.
					if(id != AnnouncerPhraseID.AN_NONE)
					{
						StopRacedayAnnouncerChatter();
						play_announcer_phrase(id, postfix);
					}

					// Stored last, so Update and ShouldObeyVolumeFade see the new mode only after
					// the phrase choice above.
					m_race_mode = rm;
				}

				public void StartRacedayAnnouncerChatter()
				{
					m_chatter_t = 0.0f;
					m_do_raceday_announcer_chatter = true;
					// Chatter plays at half volume until StopRacedayAnnouncerChatter sets it back
					// to 1.0.
					m_spotter_player.m_evt.volume = ANNOUNCER_CHATTER_VOLUME;
				}

				public void StopRacedayAnnouncerChatter()
				{
					m_spotter_player.ForceStopCurrentPhrase();
					m_do_raceday_announcer_chatter = false;
					m_spotter_player.m_evt.volume = 1.0f;
				}

				public int GetCurrentLap()
				{
					return m_cur_lap;
				}

				public void Update()
				{
					JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
					if (gm == null)
					{
						return;
					}

					PhysType.LCarStats player_stats = gm.GetFocusCarStats(PhysType.Car.Player1);
					bool we_just_crossed_the_s_f_line = false;
					// A change in the player's lap counter marks a start/finish crossing.
					// m_cur_lap starts at 0, so a nonzero lap on the first update also counts as
					// one.
					if (m_cur_lap != player_stats.cur_lap)
					{
						m_cur_lap = player_stats.cur_lap;
						we_just_crossed_the_s_f_line = true;
					}

					if (m_race_mode == PhysType.RaceMode.RM_RACE)
					{
						// Only a change in laps to go can trigger a generic phrase, and only under
						// green.
						int cur_laps_to_go = VSLapPanelHelper.GetLapsToGo(gm, player_stats);
						if (m_laps_to_go != cur_laps_to_go)
						{
							m_laps_to_go = cur_laps_to_go;

							if (gm.GetRaceFlag() == PhysType.RaceFlag.RF_GREEN)
							{
								maybe_say_generic_lap_phrase();
							}
						}
					}
					else if (m_race_mode == PhysType.RaceMode.VRM_PLAYER_ENTERING_ACTIVE_EVENT || m_race_mode == PhysType.RaceMode.VRM_RESTARTING_INTERACTIVE_PRACTICE_MODE)
					{
						if (m_has_said_practice_goal_message)
						{
							return;
						}

						if (we_just_crossed_the_s_f_line)
						{
							// No goal check is made while the player is on lap 1 or earlier.
							if (m_cur_lap <= LAP_TO_START_CARING_ABOUT_PRACTICE_TIME)
							{
								return;
							}

							float last_laptime = player_stats.last_laptime;
							float goal = gm.GetPracticeQualifyGoalTime();

							// Said once, and only if nothing is playing; a goal lap made during a
							// phrase is not announced.
							if (last_laptime <= goal && is_stopped())
							{
								play_announcer_phrase(AnnouncerPhraseID.AN_BEAT_PRACTICE_GOAL);
								m_has_said_practice_goal_message = true;
							}
						}
					}
					else if (m_race_mode == PhysType.RaceMode.RM_QUALIFY)
					{
						if (we_just_crossed_the_s_f_line)
						{
							if (m_cur_lap < LAP_TO_START_CARING_ABOUT_QUALIFY_TIME)
							{
								return;
							}

							float time = player_stats.last_laptime;
							CarList cl = CarList.GetGlobal();
							int placed_better_or_same = 0;

							PhysType.DetailedQualifyResult qr;
							for (int i = 0; i < cl.Count(); ++i)
							{
								if (cl[i].IsPlayerCar())
								{
									continue;
								}

								PhysDLL.QMGetQualifyResult(out qr, i);
								// Counts the other cars with a valid qualifying time at or below
								// the player's lap, that is, the cars placed ahead or level.
								if (qr.is_valid && time >= qr.lap_time)
								{
									placed_better_or_same += 1;
								}
							}

							string postfix = get_qualify_lap_postfix(placed_better_or_same);
							// Lap 2 always gets a line. Later laps get one only when no car is
							// ahead or level.
							if (m_cur_lap == LAP_TO_START_CARING_ABOUT_QUALIFY_TIME || placed_better_or_same <= 0)
							{
								play_announcer_phrase(AnnouncerPhraseID.AN_QUALIFY_LAP, postfix);
							}
						}
					}
					else if (m_do_raceday_announcer_chatter)
					{
						// This branch runs only when the mode is none of those above, so chatter
						// timing pauses in race, practice and qualifying.
						m_chatter_t += Time.deltaTime;

						if (!m_has_said_raceday_intro)
						{
							if (m_chatter_t >= ANNOUNCER_INTRO_DELAY)
							{
								m_chatter_t = 0.0f;
								m_has_said_raceday_intro = true;
								// Example: a track named "Big Oval" gives the postfix "_BIG_OVAL".
								string postfix = '_' + DORNEMEXOptionsHub.GetGlobal().GetEventInfo().track.fullName.ToUpper().Replace(' ', '_');
								play_announcer_phrase(AnnouncerPhraseID.AN_RACEDAY_INTRO, postfix);
							}
						}
						else if (is_stopped() && m_chatter_t >= ANNOUNCER_CHATTER_DELAY)
						{
							m_chatter_t = 0.0f;
							play_announcer_phrase(AnnouncerPhraseID.AN_RACEDAY_CHATTER);
						}
					}
				}

				bool is_stopped()
				{
					return m_spotter_player.m_evt.playbackState == DORNEMEXAudioEvent.PlaybackState.Stopped;
				}

				string get_qualify_lap_postfix(int place)
				{
					// Example: 0 cars ahead gives "_S", 3 gives "_A", 12 gives "_B", 20 gives "_C"
					// and 31 gives "_D".
					if (place <= 0)
					{
						return "_S";
					}
					else if (place <= 5)
					{
						return "_A";
					}
					else if (place <= 15)
					{
						return "_B";
					}
					else if (place <= 30)
					{
						return "_C";
					}
					else
					{
						return "_D";
					}
				}

				public void GetStageInfo(out PhysType.HMStageType type, out int sequence)
				{
					int curr = PhysDLL.HMGetCurrentStageIdx();
					type = PhysDLL.HMGetStageType(curr);
					// Sequence is the stage's index among the stages of its own type.
					sequence = HeatHelper.FindStageSequenceIndex(type, curr);
				}

				AnnouncerPhraseID get_announcer_rolling_start_phrase(out string postfix)
				{
					postfix = null;

					AnnouncerPhraseID id = AnnouncerPhraseID.AN_MODE_START_RACE;

					// Without heats, or for stage types not handled below, the generic race start
					// is used with no postfix.
					if (!JalvoTixMaster.GetGlobal().AreHeatsActive())
					{
						return AnnouncerPhraseID.AN_MODE_START_RACE;
					}

					GetStageInfo(out PhysType.HMStageType type, out int seq);

					switch (type)
					{
					case PhysType.HMStageType.QUALIFY_DASH:
						id = AnnouncerPhraseID.AN_QUALIFY_DASH;
						break;
					case PhysType.HMStageType.HEAT:
						// Heat sequence 0 gives the postfix "_1".
						postfix = '_' + (seq + 1).ToString();
						id = AnnouncerPhraseID.AN_HEAT;
						break;
					case PhysType.HMStageType.MAIN:
						postfix = GetMainEventPostfix(seq);
						id = AnnouncerPhraseID.AN_MAIN;
						break;
					}

					if (id != AnnouncerPhraseID.AN_MODE_START_RACE)
					{
						if (id == AnnouncerPhraseID.AN_MAIN || id == AnnouncerPhraseID.AN_HEAT)
						{
							if (DORNEMEXOptionsHub.GetGlobal().GetIsShowcase())
							{
								postfix += "_SHOWCASE";
							}
						}

						// If the chosen heat, dash or main event is missing from the bank, it
						// falls back to the generic race start with no postfix.
						if (!DORNEMEXAudio.EventExists(m_spotter_player.m_fmod_path + id + postfix))
						{
							postfix = null;
							id = AnnouncerPhraseID.AN_MODE_START_RACE;
						}
					}

					return id;
				}

				public string GetMainEventPostfix(int seq)
				{
					int last = HeatHelper.GetNumberOfStagesByType(PhysType.HMStageType.MAIN) - 1;
					// Letters count down from the last main. Example: three mains give last 2, so
					// sequence 0 is "_C" and sequence 2 is "_A".
					return "_" + (char)('A' + (last - seq));
				}

				void maybe_say_generic_lap_phrase()
				{
					if (m_race_mode != PhysType.RaceMode.RM_RACE)
					{
						return;
					}

					// Only 1 to 40 laps to go qualify, minus the listed laps, and only after lap
					// 1.
					if (m_laps_to_go > MAX_LAPS || m_laps_to_go <= 0)
					{
						return;
					}

					if (m_laps_with_no_generic_phrase.Contains(m_laps_to_go))
					{
						return;
					}

					if (m_cur_lap <= 1)
					{
						return;
					}

					DORNEMEXReplayController rc = DORNEMEXReplayController.TryGlobal();
					if (rc != null && rc.IsPlaybackMode())
					{
						return;
					}

					if (!m_spotter_player.m_evt.isPlaying)
					{
						// Random.Range with int bounds excludes the maximum, so d is 0 or 1, a
						// one-in-two chance.
						int d = UnityEngine.Random.Range(0, 2);
						if (d == 0)
						{
							play_announcer_phrase(AnnouncerPhraseID.AN_GENERIC_LAP);
						}
					}
				}
			}

			static AnnouncerPhraseID get_announcer_phrase_from_spotter_phrase(SpotterPhraseID sp)
			{
				// Several spotter phrases share one announcer phrase. Anything unmapped gives
				// AN_NONE, which play_announcer_phrase ignores.
				switch (sp)
				{
				case SpotterPhraseID.SP_TEN_TO_GO:
					return AnnouncerPhraseID.AN_TEN_TO_GO;
				case SpotterPhraseID.SP_FIVE_TO_GO:
					return AnnouncerPhraseID.AN_FIVE_TO_GO;
				case SpotterPhraseID.SP_TWO_TO_GO:
					return AnnouncerPhraseID.AN_TWO_TO_GO;
				case SpotterPhraseID.SP_LAST_LAP:
					return AnnouncerPhraseID.AN_LAST_LAP;
				case SpotterPhraseID.SP_HALF_WAY:
					return AnnouncerPhraseID.AN_HALF_WAY;
				case SpotterPhraseID.SP_GREEN_FLAG:
					return AnnouncerPhraseID.AN_GREEN_FLAG;
				case SpotterPhraseID.SP_GETREADY:
					return AnnouncerPhraseID.AN_GET_READY;
				case SpotterPhraseID.SP_BEST_LAP:
					return AnnouncerPhraseID.AN_BEST_LAP;
				case SpotterPhraseID.SP_BEST_LAP_EVER:
					return AnnouncerPhraseID.AN_BEST_LAP;
				case SpotterPhraseID.SP_WON:
					return AnnouncerPhraseID.AN_RACE_FINISH;
				case SpotterPhraseID.SP_TOP_FIVE:
					return AnnouncerPhraseID.AN_RACE_FINISH;
				case SpotterPhraseID.SP_TOP_TEN:
					return AnnouncerPhraseID.AN_RACE_FINISH;
				case SpotterPhraseID.SP_TOP_TWENTY:
					return AnnouncerPhraseID.AN_RACE_FINISH;
				case SpotterPhraseID.SP_BAD_FINISH:
					return AnnouncerPhraseID.AN_RACE_FINISH;
				case SpotterPhraseID.SP_DONE_QUALIFY:
					return AnnouncerPhraseID.AN_QUALIFY_FINISH;
				case SpotterPhraseID.SP_QUALIFY_LAP:
					return AnnouncerPhraseID.AN_QUALIFY_LAP_START;
				case SpotterPhraseID.SP_WRONG_WAY:
					return AnnouncerPhraseID.AN_WRONG_WAY;
				case SpotterPhraseID.SP_YELLOW_FLAG:
					return AnnouncerPhraseID.AN_YELLOW_FLAG;
				default:
					return AnnouncerPhraseID.AN_NONE;
				}
			}

			public void IgnoreNextRaceResultsPhrase()
			{
				m_ignore_next_race_results_phrase = true;
			}

			public void PlaySpotterPhraseAsAnnouncerPhrase(SpotterPhraseID sp)
			{
				AnnouncerPhraseID id = get_announcer_phrase_from_spotter_phrase(sp);
				// The green flag for the A main on lap 0, during heats, gets its own line.
				if (JalvoTixMaster.GetGlobal().AreHeatsActive() && id == AnnouncerPhraseID.AN_GREEN_FLAG)
				{
					m_special_state_handler.GetStageInfo(out PhysType.HMStageType type, out int seq);
					if (type == PhysType.HMStageType.MAIN)
					{
						bool is_a_main = m_special_state_handler.GetMainEventPostfix(seq) == "_A";
						if (is_a_main && m_special_state_handler.GetCurrentLap() == 0)
						{
							id = AnnouncerPhraseID.AN_GREEN_FLAG_A_MAIN;
						}
					}
				}

				play_announcer_phrase(id);
			}

			public void PlayAnnouncerPhrase(AnnouncerPhraseID ap)
			{
				if (m_ignore_next_race_results_phrase && ap == AnnouncerPhraseID.AN_RACE_RESULTS)
				{
					m_ignore_next_race_results_phrase = false;
					return;
				}

                play_announcer_phrase(ap);
			}

			static void play_announcer_phrase(AnnouncerPhraseID phrase, string optional_postfix = null)
			{
				if (phrase == AnnouncerPhraseID.AN_NONE)
				{
					return;
				}

				// A null postfix adds nothing. Example: path + "AN_HEAT" + "_1".
				string event_string = m_spotter_player.m_fmod_path + phrase + optional_postfix;
				m_spotter_player.m_evt.DestroyInstance();
				if (DORNEMEXAudio.EventExists(event_string))
				{
					m_spotter_player.m_evt.CreateInstance(event_string, DORNEMEXAudioEvent.CallbackMode.DISABLED);
					// Announcer events play at the origin, unlike spotter phrases, which use Play.
					m_spotter_player.m_evt.PlayAt(Vector3.zero);
				}
			}

			public void NotifyIntroSkip()
			{
				m_user_skipped_intro = true;
			}

			public void NotifyRaceModeChanged(PhysType.RaceMode rm)
			{
				m_special_state_handler.NotifyRaceModeChanged(rm);
			}

			public void StartRacedayAnnouncerChatter()
			{
				m_special_state_handler.StartRacedayAnnouncerChatter();
			}

			public bool ShouldObeyVolumeFade()
			{
				return m_special_state_handler.ShouldObeyVolumeFade();
			}

			public void Update()
			{
				m_special_state_handler.Update();
			}
		}
	}
}
