/*
 * Runs the championship season home screen. The handler reads season progress and the player's car
 * appearances from game state, then sends the screen three messages in order: "SetSelectedSeason",
 * "SetSeasonDisplay" and "SetSeasonFinished". The screen uses them to build the menu buttons, fill
 * in the track and standings panels, and switch between the next-race and season-finished panels.
 * Each frame, the handler's update loop polls input and passes up and down moves to the screen's
 * menu controller. On accept, it asks the screen for the selected button's id and either picks a
 * return value or cycles the paintjob. Button ids are compared as literal title strings, so the
 * titles built in set_selected_season must match the ones tested in mach_update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Screens.Popups;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.GameState;
using DORNEMEX.Utility;
using DORNEMEX.Types;

using TMPro;

namespace DORNEMEX.UI.Screens.Championship_MachSeasonHome
{
	public class Championship_MachSeasonHome : AMachScreen
	{
		/// <summary>
		/// Menu controller that owns the selection; the screen gives it the button data and the
		/// spawned button visuals.
		/// </summary>
		[SerializeField]SeasonHomeVerticalMenuController m_season_home_controller;
		/// <summary>
		/// Filled by set_selected_season from the last menu entry down to the first, so its order
		/// is the reverse of the data list it is paired with.
		/// </summary>
		private List<Elements.MachElements.SeasonHomeMenuButton> m_visual_elements = new List<Elements.MachElements.SeasonHomeMenuButton>();
		[SerializeField] GameObject m_next_race_display;
		[SerializeField] GameObject m_season_finished_display;

		[SerializeField] Image m_event_logo;
		/// <summary>
		/// Each of these arrays lets one value appear in several places, because
		/// fill_in_place_display writes the same value into every element.
		/// </summary>
		[SerializeField] Image[] m_league_logo;
		[SerializeField] TextMeshProUGUI[] m_season_type;
		[SerializeField] TextMeshProUGUI[] m_place_text;
		[SerializeField] TextMeshProUGUI[] m_wins_text;
		[SerializeField] TextMeshProUGUI[] m_points_text;
		[SerializeField] TextMeshProUGUI m_race_number_text;
		[SerializeField] Elements.MachElements.TrackInfoDisplay m_track_info;
		[SerializeField] TextMeshProUGUI m_track_name_text;
		/// <summary>
		/// Template that is instantiated once per menu entry under m_attach_point.
		/// </summary>
		[SerializeField] GameObject m_button_to_dupe;
		[SerializeField] RectTransform m_attach_point;
		[SerializeField] MUI_ButtonPrompt m_accept_button;

		void update_race_number()
		{
			var season_progress = get_season_progress();
			var season_info 	= season_progress.GetSeasonInfo();
			var event_idx		= SeasonProgressUtil.GetValidCurrentEventIndex(season_progress);

			// D2 pads to two digits. For example, a valid event index of 2 in a 12-event season
			// gives "Race 03 / 12"; counts of 100 or more show three digits.
			m_race_number_text.text = "Race " + (event_idx + 1).ToString("D2") + " / " + season_info.seasonEventList.Count.ToString("D2");
		}

		protected override void mach_init()
		{
			// "OnInteract" is registered as a coroutine action and "GetSelectedId" as a request
			// that returns the selected id string; the rest run immediately when sent.
			m_msg_handler_registry.RegisterAction("OnInteract",        									new MessageHandlerRegistry.CrtAction( m_season_home_controller.Interact));
			m_msg_handler_registry.RegisterImmediateAction(            									"SelectDown", 		m_season_home_controller.SelectDown);
			m_msg_handler_registry.RegisterImmediateAction(            									"SelectUp", 		m_season_home_controller.SelectUp);
			m_msg_handler_registry.RegisterImmediateAction<SeasonScheduleParams>(						"SetSelectedSeason", set_selected_season);
			m_msg_handler_registry.RegisterImmediateAction(				                      			"FillInEventDisplay", fill_in_event_display);
			m_msg_handler_registry.RegisterImmediateAction<SeasonDisplayParams>(                        "SetSeasonDisplay",  fill_in_place_display);
			m_msg_handler_registry.RegisterRequest<string>(												"GetSelectedId", 	m_season_home_controller.GetCurrentSelectedID);
			m_msg_handler_registry.RegisterImmediateAction<bool>(										"SetSeasonFinished", show_season_finished_display);
		}

		void set_selected_season(SeasonScheduleParams season_params)
		{ 
			// The two fixed entries always come first; the optional entries are appended after
			// them, so with both flags set the menu has four entries.
			var button_buttons = new List<BasicTitleImageDataElement>{
				new BasicTitleImageDataElement("Start Next Event",MachStyleSupplier.StartRaceIcon),
				new BasicTitleImageDataElement("Championship Settings",MachStyleSupplier.SettingsIcon),
			};

			if(season_params.allow_change_paintjob)
			{
				button_buttons.Add(new BasicTitleImageDataElement("Change Paintjob",MachStyleSupplier.PaintJobIcon));
			}
			if (season_params.allow_competition_button)
			{
				button_buttons.Add(new BasicTitleImageDataElement("Race in Competition Mode",MachStyleSupplier.CompetitionIcon));
			}

			// The index sets the vertical slot, y = 40 + i*90. With four entries, index 0 sits at
			// y=40 and index 3 at y=310.
			for( int i=button_buttons.Count-1;i>=0;--i)
			{
				var button = GameObject.Instantiate(m_button_to_dupe);
				// Passing false keeps the prefab's local transform relative to the attach point
				// instead of preserving its world position.
				button.transform.SetParent(m_attach_point,false);
				button.transform.localPosition = new Vector3(320,40+i*90,0);
				m_visual_elements.Add(button.GetComponent<Elements.MachElements.SeasonHomeMenuButton>());
			}
			m_season_home_controller.Initialize(button_buttons,m_visual_elements,"Start Next Event",m_anim_system);
			
			// The track panel and race counter read game state directly, not season_params.
			fill_in_event_display();
			update_race_number();
		}

		void show_season_finished_display(bool season_is_finished)
		{
			// The two panels are always set to opposite states, and the accept prompt's image and
			// text are hidden once the season is finished.
			m_next_race_display.SetActive(!season_is_finished);
			m_season_finished_display.SetActive(season_is_finished);
			m_accept_button.ShowImageAndText(!season_is_finished);
		}

		ISeasonProgress get_season_progress()
		{
			var season_progress = GSProxy.gameState.GetSeasonProgress();
			return season_progress;
		}

		void set_as_visible(string id)
		{
			// Enabled, selectable and visible are always switched together for one id.
			m_season_home_controller.SetIsEnabledById(id,true);
			m_season_home_controller.SetIsSelectableById(id,true);
			m_season_home_controller.SetIsVisibleById(id, true);
		}

		void set_as_hidden(string id)
		{
			m_season_home_controller.SetIsEnabledById(id,false);
			m_season_home_controller.SetIsSelectableById(id,false);
			m_season_home_controller.SetIsVisibleById(id,false);
		}

		void fill_in_event_display()
		{
			var season_progress = get_season_progress();
			var season_info 	= season_progress.GetSeasonInfo();
			// The validated index is used to read seasonEventList directly, so it must fall inside
			// that list.
			var event_idx		= SeasonProgressUtil.GetValidCurrentEventIndex(season_progress);

			SeasonEvent current_event = season_info.seasonEventList[event_idx];

			var event_info = current_event.eventInfo;
			TrackSettings.Data track_settings = GSProxy.gameState.GetTrackSettingsData();
			// The main-race lap count depends on both the player's race length setting and the
			// event itself.
			var main_count = TrackSettingsConfig.GetRaceLengthInfo(track_settings.raceLength).GetLapCountForEvent(event_info).aMain;

			m_event_logo.sprite = event_info.track.logoTexture;
			m_track_name_text.text = event_info.track.trackName;
			// The zero, LeagueType.MAX and false arguments are fixed here rather than taken from
			// the event.
			m_track_info.SetData(
				event_info.track.trackMapData.GetSprite(),
				event_info.track.location,
				event_info.track.trackLength,
				main_count,
				event_info.track.trackBankingType,
				0,
				event_info.timeOfDay,
				LeagueType.MAX, 
				false);
		}

		void fill_in_place_display(SeasonDisplayParams display_params)
		{
			// Reads the progress and player model from the params instead of querying game state.
			var season_progress 		= display_params.seasonProgress;
			var season_info 			= season_progress.GetSeasonInfo();
			var season_player_model 	= display_params.seasonProgressPlayerViewModel;
			var player_position 		= season_player_model.GetBracketPos();

			Array.ForEach(m_place_text,t=>
			{
				// Bracket position is zero-based, so position 0 is passed to the ordinal formatter
				// as 1.
				t.text = StringUtil.MakeOrdinalString(player_position+1);
			});

			Array.ForEach(m_wins_text, t =>
			{
				t.text = season_player_model.GetTotalSeasonWins().ToString();
			});

			Array.ForEach(m_points_text, t =>
			{
				t.text = season_player_model.GetChampionshipPoints().ToString();
			});

			Array.ForEach(m_season_type, t =>
			{
				t.text = season_info.seasonName;
			});

			Array.ForEach(m_league_logo, l =>
			{
				// The logo comes from LeagueManager's current league, not from display_params.
				l.sprite = LeagueManager.Instance.GetCurrentLeagueInfo().logo;
			});
		}
	}

	public class Championship_MachSeasonHomeHandler : AMachScreenHandler<Championship_TabRoot.Championship_TabRootReturn>
	{
		/// <summary>
		/// Set only when m_selected_season_id is null; was_event_already_raced and find_event_index
		/// read these two fields.
		/// </summary>
		List<SeasonEvent> m_event_list;
		int m_current_race_index;
		SeasonId m_selected_season_id; //if null, go with current season

		/// <summary>
		/// Ends the mach_update loop once a return value has been set.
		/// </summary>
		bool m_should_exit = false;

		public Championship_MachSeasonHomeHandler() : base(typeof(Championship_MachSeasonHome).ToString(),HandlerAction.HA_PRESENT)
		{}

		/// <summary>
		/// The persona's appearances, cycled in order by "Change Paintjob"; m_car_appearance_idx
		/// points at the one currently applied.
		/// </summary>
		List<CarAppearanceId> m_car_appearances;
		int m_car_appearance_idx;

		protected override bool m_uses_screen_history_system { get { return false; } }

		/// <summary>
		/// Two paths. With no selected id, the current season's progress, player view model, event
		/// list and race index are loaded. Otherwise only the season info is fetched, and the
		/// progress and view model stay null.
		/// </summary>
		void set_selected_season()
		{
			ISeasonInfo season_info = null;
			ISeasonProgress season_progress = null;
			ISeasonProgressPlayerViewModel season_progress_player_view_model = null;

			if(m_selected_season_id == null)
			{
				season_progress = GSProxy.gameState.GetSeasonProgress();
				season_progress_player_view_model = GSProxy.gameState.GetSeasonProgressPlayerViewModel();
				season_info = season_progress.GetSeasonInfo();
				m_event_list = season_info.seasonEventList;
				m_current_race_index = SeasonProgressUtil.GetValidCurrentEventIndex();
				// A finished season moves the index one past the last event. For example, with 10
				// events the valid index 9 becomes 10, so was_event_already_raced reports every
				// event as raced.
				if(GSProxy.gameState.GetSeasonProgress().IsSeasonFinished())
				{ m_current_race_index++; }
			}
			else
			{
				season_info = SeasonProgressUtil.GetSeasonInfoBeforeSeasonProgressCreation(m_selected_season_id);
			}

			// This reads the current season's progress even when a specific season id is selected.
			bool allow_competition = !GSProxy.gameState.GetSeasonProgress().IsSeasonFinished() 
				&& CompetitionMode.IsCompetitionButtonAllowed();

			m_screen.DoImmediateAction("SetSelectedSeason",new SeasonScheduleParams(season_info,
				season_progress,
				season_progress_player_view_model,
				(m_car_appearances.Count > 1),
				allow_competition));
		}

		/// <summary>
		/// Checks that the stored car appearance belongs to the persona's list; if it does not, the
		/// first appearance is written back. An empty list makes the [0] lookup throw.
		/// </summary>
		protected override void mach_init()
		{
			var cs = GSProxy.gameState.GetChampionship().GetCurrentChampionshipState();

			m_car_appearances = CarAppearanceManager.GetCarAppearancesForPersona(cs.GetBasePersonaId(),false);
			m_car_appearance_idx = m_car_appearances.FindIndex(x=>x == cs.GetCarAppearanceId());
			if(m_car_appearance_idx < 0)
			{
				m_car_appearance_idx = 0;
				cs.SetCarAppearanceId(m_car_appearances[m_car_appearance_idx]);
				
			}

			// The menu is built first, then the standings, and then the finished flag switches the
			// panels.
			set_selected_season();
			var season_display_params = new SeasonDisplayParams(get_season_progress(),
													get_season_progress_view_model(),
													get_season_progress_player_view_model(),
													LeagueManager.Instance.GetPersonaFromAnyLeagueByPersonaId(cs.GetBasePersonaId()));

			m_screen.DoImmediateAction("SetSeasonDisplay",season_display_params);
			m_screen.DoImmediateAction("SetSeasonFinished",GSProxy.gameState.GetSeasonProgress().IsSeasonFinished());
		}

		protected override IEnumerator mach_transition_on()
		{
			// The UI car gets its stored appearance before the base transition plays.
			yield return UICar.SetCarAppearance(m_car_appearances[m_car_appearance_idx], null);
			yield return base.mach_transition_on();
		}

		/// <summary>
		/// Runs once per frame until m_should_exit is set. Up and down are ignored once the season
		/// is finished, and accept then does nothing beyond clearing input, so only cancel can
		/// leave.
		/// </summary>
		protected override IEnumerator mach_update()
		{
			while(!m_should_exit)
			{
				if(m_input_state.UP && !GSProxy.gameState.GetSeasonProgress().IsSeasonFinished())
				{
					ClearInput();
					m_screen.DoImmediateAction("SelectUp");
				}
				if(m_input_state.DOWN && !GSProxy.gameState.GetSeasonProgress().IsSeasonFinished())
				{
					ClearInput();
					m_screen.DoImmediateAction("SelectDown");
				}
				if(m_input_state.ACCEPT_BTN)
				{
					ClearInput();
					if(!GSProxy.gameState.GetSeasonProgress().IsSeasonFinished())
					{
						// These literals must match the titles built in set_selected_season, which
						// are also listed in CSH_Constants.
						var start_next_event = m_screen.GetValue<string>("GetSelectedId") == "Start Next Event";
						var start_competition_mode = m_screen.GetValue<string>("GetSelectedId") == "Race in Competition Mode";

						if(start_next_event || start_competition_mode)
						{
							if(!GSProxy.gameState.GetSeasonProgress().IsSeasonFinished())
							{
								bool proceed = start_next_event;
								if(start_competition_mode)
								{
									//ask competition mode
									var popup = new MachPopupHandler(HandlerAction.HA_ACCEPT, "Race in Competition Mode?",
										"Competition Mode is designed to create a specific experience for the most skilled players. " +
										"Many of your settings will be overridden to present you with the ultimate challenge.\n" +
										"\nAre you sure you want to race in Competition Mode?",
										"Race",
										"Cancel",
										true);
									yield return MachUIWindowManager.DoScreen(popup, null);
									// Declining the popup leaves proceed false, so the loop keeps
									// running with the selection unchanged.
									proceed = popup.retval.Accepted();
								}

								if(proceed)
								{
									var ret = new Championship_TabRoot.Championship_TabRootReturn(HandlerAction.HA_ACCEPT);
									if (start_competition_mode)
									{
										ret.selection = Championship_TabRoot.Championship_TabRootReturn.ReturnValue.COMPETITION;
									}
									else
									{
										ret.selection = Championship_TabRoot.Championship_TabRootReturn.ReturnValue.RACE;
									}

									SetReturnValue(ret);
									m_should_exit = true;
									// Set only on the race and competition exits, not on the
									// settings exit.
									m_trans_off_waits_for_next_screen = false;
								}
							}
                        }
						else if (m_screen.GetValue<string>("GetSelectedId") == "Championship Settings")
						{
							var ret = new Championship_TabRoot.Championship_TabRootReturn(HandlerAction.HA_OPTION);
							ret.selection = Championship_TabRoot.Championship_TabRootReturn.ReturnValue.OPTIONS;
							SetReturnValue(ret);
							m_should_exit = true;
						}
						else if(m_screen.GetValue<string>("GetSelectedId") == "Change Paintjob")
						{
							var cs = GSProxy.gameState.GetChampionship().GetCurrentChampionshipState();
							// Wraps around. For example, with 3 appearances, index 2 advances to
							// 0.
							m_car_appearance_idx = (m_car_appearance_idx + 1) % m_car_appearances.Count;
							cs.SetCarAppearanceId(m_car_appearances[m_car_appearance_idx]);
							play_sound(HandlerAction.HA_OPTION);

							// Waits for the UI car to show the new appearance before input is
							// polled again.
							yield return UICar.SetCarAppearance(m_car_appearances[m_car_appearance_idx], null);
						}
					}
				}
				else if(m_input_state.CANCEL_BTN)
				{
					ClearInput();
					var ret = new Championship_TabRoot.Championship_TabRootReturn(HandlerAction.HA_BACK);
					var season_progress = get_season_progress();
					// Cancel returns HA_BACK with END_SEASON when the season is finished, and with
					// RACE otherwise.
					ret.selection = season_progress.IsSeasonFinished() ? Championship_TabRoot.Championship_TabRootReturn.ReturnValue.END_SEASON : Championship_TabRoot.Championship_TabRootReturn.ReturnValue.RACE;
					SetReturnValue(ret);
					m_should_exit = true;
				}

				yield return null;
			}
		}

		/// <summary>
		/// The tab title follows the finished flag, matching the panel chosen in
		/// show_season_finished_display.
		/// </summary>
		protected override string get_tab_name() { return GSProxy.gameState.GetSeasonProgress().IsSeasonFinished() ? "Season Results" : "Next Race";  }

		public override Championship_TabRoot.Championship_TabRootReturn GetExitValue()
		{
			// The exit value carries HA_EXIT and no selection.
			return new Championship_TabRoot.Championship_TabRootReturn(HandlerAction.HA_EXIT);
		}

		ISeasonProgress get_season_progress()
		{
			var season_progress = GSProxy.gameState.GetSeasonProgress();
			return season_progress;
		}
		ISeasonProgressViewModel get_season_progress_view_model()
		{
			var spvm = GSProxy.gameState.GetSeasonProgressViewModel();
			return spvm;
		}
		ISeasonProgressPlayerViewModel get_season_progress_player_view_model()
		{
			var spvm = GSProxy.gameState.GetSeasonProgressPlayerViewModel();
			return spvm;
		}

		/// <summary>
		/// Always false when browsing a selected season. Otherwise an event counts as raced if its
		/// index is below m_current_race_index. An id that is not found yields -1, which counts as
		/// raced whenever the index is 0 or more.
		/// </summary>
		bool was_event_already_raced(EventId event_id)
		{
			if(m_selected_season_id != null)
			{
				return false;
			}
			return m_current_race_index > find_event_index(event_id);
		}

		int find_event_index(EventId event_id)
		{
			// Linear search that returns the first matching index, or -1 if there is none.
			for(var i=0;i<m_event_list.Count;++i) if(event_id == m_event_list[i].eventInfo.id) return i;
			return -1;
		}

	}
	/// <summary>
	/// Payload for "SetSeasonDisplay"; fill_in_place_display reads only seasonProgress and
	/// seasonProgressPlayerViewModel.
	/// </summary>
	public struct SeasonDisplayParams
	{
		public ISeasonProgress seasonProgress;
		public ISeasonProgressViewModel seasonProgressViewModel;
		public ISeasonProgressPlayerViewModel seasonProgressPlayerViewModel;
		public IPersona playerPersona;

		public SeasonDisplayParams(ISeasonProgress season_progress, ISeasonProgressViewModel season_progress_view_model, ISeasonProgressPlayerViewModel season_progress_player_view_model, IPersona player_persona)
		{
			seasonProgress = season_progress;
			seasonProgressPlayerViewModel = season_progress_player_view_model;
			seasonProgressViewModel = season_progress_view_model;
			playerPersona = player_persona;
		}
	}
	/// <summary>
	/// Holds the same title strings that the screen and handler use as literals for button ids.
	/// </summary>
	class CSH_Constants
	{
		public const string START_NEXT_EVENT = "Start Next Event";
		public const string CHAMPIONSHIP_SETTINGS = "Championship Settings";
		public const string CHANGE_PAINT_JOB = "Change Paintjob";
		public const string RACE_IN_COMPETITION_MODE = "Race in Competition Mode";
	}
}
