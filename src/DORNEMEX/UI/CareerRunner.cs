/*
 * Runs career mode as one coroutine state machine. Run saves the current game mode and car
 * appearance and switches to career. It then loops over STATE values until EXIT. Each state shows
 * a screen through MachUIWindowManager.DoScreen or does one setup step, then picks the next state,
 * directly or through determine_post_season_state, which holds the post-season flow from series
 * involvement to the final confirm. Locals in Run carry the player's post-season choices between
 * states. The fields m_state, m_race_return and the loading-indicator flag and timer are shared
 * with the helper coroutines. After the loop it saves, rebuilds singleplayer paint kits and
 * restores the earlier mode, league and car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.AudioSystem;
using DORNEMEX.CarManager;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.PaintKitTextureBuilder;
using DORNEMEX.UI.Screens;
using DORNEMEX.UI.Screens.Career_CarPreview;
using DORNEMEX.UI.Screens.Career_CustomStartSelect;
using DORNEMEX.UI.Screens.Career_LogoSelection;
using DORNEMEX.UI.Screens.Career_NewsHeadlines;
using DORNEMEX.UI.Screens.Career_PostSeasonConfirm;
using DORNEMEX.UI.Screens.Career_PostSeasonSplash;
using DORNEMEX.UI.Screens.Career_SeriesInvolvementSelection;
using DORNEMEX.UI.Screens.Career_Stats;
using DORNEMEX.UI.Screens.Career_IntroHub;
using DORNEMEX.UI.Screens.Career_SponsorSelection;
using DORNEMEX.UI.Screens.Career_TabRoot;
using DORNEMEX.UI.Screens.Career_Agent;
using DORNEMEX.UI.Screens.Common_CharacterCreator;
using DORNEMEX.UI.Screens.Common_PaintKit;
using DORNEMEX.Utility;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.Utility.MemCard;
using DORNEMEX.UI.Screens.Popups.Career_SponsorImpressed;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Attach;
using DORNEMEX.UI.Screens.Options_MachAdjustSettings;
using DORNEMEX.UI.Screens.Options_TabRoot;
using DORNEMEX.UI.Screens.Common_SeasonStandings;

namespace DORNEMEX.UI
{

	/// <summary>
	/// Overrides AModeRunner. All control flow lives in the Run iterator, so every wait in this
	/// class is a yield inside a coroutine chain and no state change happens outside it.
	/// </summary>
	public class CareerRunner : AModeRunner
	{

		/// <summary>
		/// Start league used in demo builds in place of TRUCK. It is passed unchanged to the intro
		/// hub and to prepare_for_career.
		/// </summary>
		public const LeagueType DEMO_START_LEAGUE = LeagueType.MAX;

		/// <summary>
		/// Sub-states walked by the do-while inside the START case. The two START_SETTINGS_MENU
		/// values share one case label and behave the same.
		/// </summary>
		enum START_STATE
		{
			START_SETTINGS_MENU_FROM_BEGINNING,
			START_SETTINGS_MENU_FROM_END,
			ADJUST_SETTINGS,
			LOAD_CAREER,
			CHARACTER_CREATOR,
			CLEAN_UP_AND_PROCEED,
			START_SERIES,
			BACK_OUT
		}

		/// <summary>
		/// Main states of the Run loop. Every case ends by setting m_state, or by leaving it as it
		/// is so that the same state runs again on the next pass.
		/// </summary>
		enum STATE
		{
			HOME,
			START,
			RACE,
			STATS,
			ALL_TEAMS,
			EDIT_WORK_PLAN,
			PAINT_KIT,
			PAINT_SCHEME_SELECTION,
			PURCHASE_CHASSIS,
			PS_SERIES_INVOLVEMENT,
			LOGO_SELECTION,
			SPONSOR_SELECTION,
			INTRO_SPONSORS_AWARDED,
			PS_CHASSIS_BUY,
			PS_EMPLOYEE_BUY,
			PS_EMPLOYEE_TRAINING,
			PS_CAR_PREVIEW,
			PS_SPLASH,
			POST_SEASON_CONFIRM,
			CHARACTER_CREATOR,
			OPTIONS,
			EXIT
		}

		enum CONTRACT_COMMITMENT_STATE
		{
			CONTRACT_SELECTION,
			EXIT
		}

		enum CUSTOM_CREATION_STATE
		{
			NAME,
			LOGO,
			SPONSOR
		}

		/// <summary>
		/// Written by Run, by HandleScreen and by do_headlines_intro. do_headlines_intro sets EXIT
		/// when the player backs out of the headlines, and Run reads that right after the call.
		/// </summary>
		STATE m_state = STATE.START;
		/// <summary>
		/// Saved at the top of Run and restored after the loop, so career mode leaves the game mode
		/// as it found it.
		/// </summary>
		GSProxy.GameMode m_previous_game_mode;
		/// <summary>
		/// Appearance to restore after the loop. It is the UI car's desired appearance, or the
		/// first selected driver's appearance when there is no desired one.
		/// </summary>
		CarAppearanceId m_previous_car_appearance;
		/// <summary>
		/// Results of the last real or faked race. Null means no race has just happened: HOME then
		/// plays the non-race mentor videos instead of the just-raced ones. It is cleared after the
		/// HOME screen, after the sponsors-awarded step, and when a race did not advance the event.
		/// </summary>
		private RaceResultsHandler m_race_return;

		/// <summary>
		/// Minimum time in seconds the loading indicator stays up before a transition may hide it.
		/// For example, if it was pushed at t = 10.0 and a screen transition starts at 10.3, the
		/// hide waits until Time.time reaches 10.75.
		/// </summary>
		private const float LOADING_SCREEN_MIN_DURATION = 0.75f;

		/// <summary>
		/// True between start_loading_indicator and stop_loading_indicator.
		/// maybe_stop_loading_in_transition reads it to decide whether a screen transition should
		/// hide the indicator.
		/// </summary>
		private bool			m_loading_screen_is_up;
		/// <summary>
		/// Time.time of the latest push, so each new push restarts the minimum-duration window.
		/// </summary>
		private float 			m_loading_screen_timer;

		public override IEnumerator Run()
		{
			// Set when HOME returns SIM_RACE. The RACE state reads it and resets it to false after
			// the race branch.
			bool sim_race = false;

			m_previous_game_mode = GSProxy.GetCurrentGameMode();
			m_previous_car_appearance = UICar.Instance.GetDesiredCarAppearance();
			// Falls back to the first selected driver's appearance when the UI car has no desired
			// appearance, so there is always something to restore at the end.
			if ( m_previous_car_appearance == null )
			{
				m_previous_car_appearance = GSProxy.gameState.GetSelectedDrivers()[0].appearance_id;
			}

			// Switched before any career work so the career code below sees career mode. Custom
			// driver names are turned back off after the loop.
			GSProxy.SetCurrentGameMode( GSProxy.GameMode.CAREER );
			UICar.Instance.SetCustomDriverNamesEnabled( true );

			m_state = STATE.START;

			// League that was active before career mode. After the loop it is restored with
			// SetCurrentLeague.
			LeagueType	starting_series = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
			// The next four locals hold post-season team-creation choices across states.
			// LOGO_SELECTION fills the name and logo, SPONSOR_SELECTION the sponsor and
			// PS_CHASSIS_BUY the chassis type. PS_EMPLOYEE_BUY passes all four to
			// StartPlayerOwnedTeam. The chassis type stays speedway until PS_CHASSIS_BUY
			// overwrites it.
			string		planned_driver_name = string.Empty;
			CustomTeamLogoId selected_logo = null;
			TeamChassisType team_chassis_type = TeamChassisType.TCT_SPEEDWAY;
			SponsorId selected_sponsor = null;

			// Tab the career root opens on. It is set to ABOUT before the character creator and
			// the paint kit so that HOME returns to that tab, and it is reset to DEFAULT after
			// each HOME screen.
			CareerTabStartScreen career_start_screen = CareerTabStartScreen.DEFAULT;

			while ( m_state != STATE.EXIT )
			{
				switch ( m_state )
				{
					case STATE.START:
					{
						ICareerProgress career_progress = get_career_progress();
						// A career already in progress skips the intro hub and goes straight to
						// LOAD_CAREER. A new career starts at the hub.
						bool career_already_in_progress = career_progress.IsCareerInProgress();
						bool casual_exit = false;
						LeagueType career_start_league = LeagueType.TRUCK;
						if ( Policy.IsDemoBuild() )
						{
							career_start_league = DEMO_START_LEAGUE;
						}
						START_STATE start_state = career_already_in_progress ? START_STATE.LOAD_CAREER : START_STATE.START_SETTINGS_MENU_FROM_BEGINNING;
						// Repeats until casual_exit is set, which only CLEAN_UP_AND_PROCEED and
						// BACK_OUT do. Every other sub-state only picks the next start_state.
						do
						{
							switch ( start_state )
							{
								case START_STATE.START_SETTINGS_MENU_FROM_END:
								case START_STATE.START_SETTINGS_MENU_FROM_BEGINNING:
									// The hub gets the league chosen so far, so a STARTING_SERIES
									// pick shows up the next time the hub is built.
									Career_IntroHubHandler intro = new Career_IntroHubHandler( career_start_league );
									yield return MachUIWindowManager.DoScreen( intro );

									switch ( intro.GetReturnValue().selection )
									{
										case Career_IntroHubReturn.ReturnValue.START:
											start_state = START_STATE.LOAD_CAREER;
											break;
										case Career_IntroHubReturn.ReturnValue.OPTIONS:
											start_state = START_STATE.ADJUST_SETTINGS;
											break;
										case Career_IntroHubReturn.ReturnValue.STARTING_SERIES:
											start_state = START_STATE.START_SERIES;
											break;
										case Career_IntroHubReturn.ReturnValue.EXIT:
											start_state = START_STATE.BACK_OUT;
											break;
										// An unknown selection keeps start_state as it is, so the
										// hub is shown again.
										default:
											break;
									}
									break;
								case START_STATE.ADJUST_SETTINGS:
									var options = new Options_TabRootHandler( ScreenSource.CAREER_INTRO );
									yield return MachUIWindowManager.DoScreen( options );
									// Options always returns to the intro hub rather than into the
									// career.
									start_state = START_STATE.START_SETTINGS_MENU_FROM_BEGINNING;
									break;
								case START_STATE.LOAD_CAREER:
									// The indicator pushed here stays up through
									// CLEAN_UP_AND_PROCEED. It is popped by a later
									// stop_loading_indicator or by a screen transition.
									start_loading_indicator();
									start_state = career_already_in_progress ? START_STATE.CLEAN_UP_AND_PROCEED : START_STATE.CHARACTER_CREATOR;
									break;
								case START_STATE.CHARACTER_CREATOR:
									// Only a new career reaches this sub-state. The intro movie
									// cannot be skipped (NONE flag), and the character creator is
									// built with true, unlike the HOME-state creator, which gets
									// false.
									yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( "Career/CareerMode_Intro", MoviePlayer.PlaybackFlags.NONE );

									Common_CharacterCreatorHandler character_creator = new Common_CharacterCreatorHandler( true );
									yield return MachUIWindowManager.DoScreen( character_creator );
									start_loading_indicator();
									start_state = START_STATE.CLEAN_UP_AND_PROCEED;
									break;
								case START_STATE.START_SERIES:
									// Demo builds skip series selection and return to the hub, so
									// the demo start league is kept.
									if (!Policy.IsDemoBuild())
									{
										var series_select = new Career_CustomStartSelectHandler(HandlerAction.HA_PRESENT);
										yield return MachUIWindowManager.DoScreen(series_select);
										Career_CustomStartSelectReturn series_select_return = series_select.GetReturnValue();
										// The choice only changes career_start_league, which goes
										// to the next hub and then to prepare_for_career. An
										// unmatched selection keeps the previous league.
										switch (series_select_return.selection)
										{
											case Career_CustomStartSelectReturnValue.TRADITIONAL:
												career_start_league = LeagueType.TRUCK;
												break;
											case Career_CustomStartSelectReturnValue.MIDGET:
												career_start_league = LeagueType.TRUCK;
												break;
											case Career_CustomStartSelectReturnValue.SPRINT305:
												career_start_league = LeagueType.XFINITY;
												break;
											case Career_CustomStartSelectReturnValue.SPRINT410:
												career_start_league = LeagueType.CUP;
												break;
											default:
												break;
										}
									}
									start_state = START_STATE.START_SETTINGS_MENU_FROM_BEGINNING;
									break;
								case START_STATE.CLEAN_UP_AND_PROCEED:
									// HOME is set first as the default. The intro path below can
									// change it to RACE or EXIT, and the post-season check to a
									// post-season state.
									m_state = STATE.HOME;

									// Cached or rebuilt career paint-kit textures for every valid
									// league come first. prepare_for_career then activates the
									// career progress, picks the league and sets the career car
									// appearance.
									yield return prepare_career_cars();
									yield return prepare_for_career( career_start_league );

									// The driver name is only refreshed when the name builder
									// singleton already exists.
									if (CustomDriverNameBuilder.isInstantiated)
									{
										yield return CustomDriverNameBuilder.Instance.MaybeUpdateDriverName();
									}

									// Sets the garage camera and hides the non-career UI without
									// showing the car. LeagueType.MAX means no league override.
									yield return load_office_garage_view(false, LeagueType.MAX);

									// On the intro path the player goes straight to a race instead
									// of HOME. If a series intro is due, the game is saved and the
									// headlines are shown first.
									if ( career_progress.ShouldTakeIntroPath() )
									{
										if ( career_progress.ShouldStartSeriesIntro( career_start_league ) )
										{
											yield return MemCardSystem.Save();
											yield return do_headlines_intro( career_start_league, career_progress );
											// Backing out of the headlines sets m_state to EXIT.
											// The break leaves the sub-state switch with
											// casual_exit set, which skips the race setup and the
											// post-season check.
											if ( m_state == STATE.EXIT )
											{
												casual_exit = true;
												break;
											}
										}

										// The indicator is popped directly, without waiting for
										// the minimum duration, before the pre-season completion
										// is reported.
										stop_loading_indicator();
										yield return career_progress.NotifyPreSeasonComplete();
										career_progress.NotifyReadyToRace();
										m_state = STATE.RACE;
									}

									// Resumes a career saved during the post season.
									// determine_post_season_state(START) maps the saved plan to a
									// state and may start a league switch.
									if( is_in_post_season() )
									{
										m_state = determine_post_season_state( STATE.START );

										if( m_state == STATE.POST_SEASON_CONFIRM )
										{
											// Before confirming, the current league is moved to
											// the one of the highest joined team. That league's
											// car paint kit is rebuilt, then the paint job is
											// updated for the career's current league (MAX means
											// no override).
											LeagueType league_type = get_career_progress().GetLeagueTypeForHighestJoinedTeam();
											if( !LeagueManager.Instance.CurrentLeagueMatches( league_type ) )
											{
												yield return LeagueManager.Instance.SetCurrentLeague( league_type );
											}
											yield return prepare_career_car(league_type);
											yield return update_paint_job( true, LeagueType.MAX );
										}
										else if( m_state == STATE.EDIT_WORK_PLAN )
										{
											// The work-plan state needs the car for the current
											// league prepared first.
											yield return prepare_career_car( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType );
										}
									}
									casual_exit = true;
									break;
								case START_STATE.BACK_OUT:
									// Leaving from the intro hub also ends Run's loop, which then
									// runs the shared exit cleanup.
									m_state = STATE.EXIT;
									casual_exit = true;
									break;
								default:
									break;
							}
						}
						while ( !casual_exit );
						break;
					}
					case STATE.HOME:
					{
						// Plays any due series intro movies (TRUCK, then XFINITY, then CUP) before
						// the home screen is shown.
						yield return maybe_do_series_intros();

						ICareerProgress career_progress = get_career_progress();
						// The real car is shown when the player is in a race, except in the
						// default intro season when no race has just finished. For example, in
						// that season a fresh load (m_race_return null) hides the car, while a
						// return from a race shows it.
						bool show_real_car = career_progress.IsPlayerInRace() &&
							!( CareerProgressUtil.IsInDefaultIntroSeason( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType ) && m_race_return == null );
						yield return update_paint_job( show_real_car );

						// After a race the race milestone videos are checked. Otherwise only the
						// series welcome videos are checked.
						if ( m_race_return != null )
						{
							yield return check_play_just_raced_mentor_videos();
						}
						else
						{
							yield return check_and_play_non_race_mentor_videos();
						}

						// Show race/stats/etc
						var career_root = new Career_TabRootHandler( career_start_screen );
						// If the indicator is up, it is hidden during the screen transition, no
						// earlier than the minimum duration.
						yield return MachUIWindowManager.DoScreen( career_root, maybe_stop_loading_in_transition() );
						// Cleared once the home screen has been seen, so returning to HOME later
						// takes the non-race path.
						m_race_return = null;
						career_start_screen = CareerTabStartScreen.DEFAULT;
						Career_TabRootReturn screenReturn = career_root.GetReturnValue();
						Career_TabRootReturn.ReturnValue selection = screenReturn.selection;
						switch ( selection )
						{
							// NONE is treated the same as EXIT and ends career mode.
							case Career_TabRootReturn.ReturnValue.EXIT:
							case Career_TabRootReturn.ReturnValue.NONE:
								m_state = STATE.EXIT;
								break;
							case Career_TabRootReturn.ReturnValue.RACE:
							case Career_TabRootReturn.ReturnValue.SIM_RACE:
								{
									sim_race = screenReturn.selection == Career_TabRootReturn.ReturnValue.SIM_RACE;

									// A player-owned team in the current league races with its own
									// chassis. In any other case, including no joined team, a
									// chassis is picked automatically (second argument 0) before
									// moving to RACE.
									ITeamDisplay team = get_career_player_progress().GetJoinedTeamByLeague( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType );
									if( team != null && team.isPlayerOwned )
									{
										m_state = STATE.RACE;
									}
									else
									{
										career_progress.AutoPickRaceChassis( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType, 0 );
										m_state = STATE.RACE;
									}
									break;
								}
							// GARAGE, TEAM_PICKS and EVENT keep m_state at HOME, so the loop shows
							// the home screen again, with intro and mentor checks rerun first.
							case Career_TabRootReturn.ReturnValue.GARAGE:
								break;
							case Career_TabRootReturn.ReturnValue.TEAM_PICKS:
								break;
							case Career_TabRootReturn.ReturnValue.POST_SEASON:
								yield return MemCardSystem.Save();//in case they quick quit at the split
								// From HOME this yields PS_SERIES_INVOLVEMENT when no league has a
								// post-season plan yet, and HOME otherwise.
								m_state = determine_post_season_state(STATE.HOME);
								break;
							case Career_TabRootReturn.ReturnValue.EVENT:
								break;
							case Career_TabRootReturn.ReturnValue.CHARACTER_CREATOR:
								// The indicator is pushed before the switch so it covers the move
								// to the creator screen.
								start_loading_indicator();
								career_start_screen = CareerTabStartScreen.ABOUT;
								m_state = STATE.CHARACTER_CREATOR;
								break;
							case Career_TabRootReturn.ReturnValue.PAINTKIT:
								career_start_screen = CareerTabStartScreen.ABOUT;
								// A league with several paint jobs opens the scheme chooser, which
								// is the car preview screen in present mode. Otherwise the paint
								// kit opens directly.
								if( DORNEMEX.Utility.CareerProgressUtil.HasMultiplePaintjobs( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType ) )
								{
									m_state = STATE.PAINT_SCHEME_SELECTION;
								}
								else
								{
									m_state = STATE.PAINT_KIT;
								}
								break;
							case Career_TabRootReturn.ReturnValue.OPTIONS:
								m_state = STATE.OPTIONS;
								break;
							default:
								break;
						}
						break;
					}
					case STATE.RACE:
					{
						// The game is saved before each race, with the indicator up.
						start_loading_indicator();
						yield return MemCardSystem.Save();

						ICareerProgress career_progress = get_career_progress();
						career_progress.UpdateChassisForRace();

						LeagueType a_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						ICareerPlayerState pSt = career_progress.GetCareerPlayerState();
						int teamFinish = -1;
						// The ranking comes from the active hot-seat team when the hot-seat league
						// is the current league, and from the joined team otherwise.
						if( pSt.PlayerIsInHotSeatLeague() && pSt.GetHotSeatLeague() == a_league )
						{
							teamFinish = pSt.GetActiveHotSeat().team.ranking;
						}
						else
						{
							teamFinish = pSt.GetJoinedTeamByLeague( a_league ).ranking;
						}

						SpotterPhraseOverride phraseOverride = SpotterPhraseOverride.NONE;
						// A ranking of 3 or 4 picks a spotter phrase override. Any other ranking
						// leaves NONE. The override is reset to NONE after the race.
						if( teamFinish == 3 )
						{
							phraseOverride = SpotterPhraseOverride.CC_C;
						}
						else if( teamFinish == 4 )
						{
							phraseOverride = SpotterPhraseOverride.CC_B;
						}
						DORNEMEXAudio.spotterPlayer.phraseOverride = phraseOverride;
						// Event index before the race. Comparing it with the index afterwards
						// tells whether the event advanced.
						int origEventId = DORNEMEX.Utility.SeasonProgressUtil.GetValidCurrentEventIndex();

						// Three paths: skip to the post season, simulate the race while the season
						// is not finished, or run the real race. The first two build a fake
						// m_race_return so that update_rewards and the later checks have results
						// to read.
						if (should_fake_season())
						{
							create_fake_race_return();
							yield return GSProxy.gameState.GetCareerProgress().SkipToPostSeason();
						}
						else if( sim_race && !GSProxy.gameState.GetSeasonProgress().IsSeasonFinished() )
						{
							create_fake_race_return();
							career_progress.FakeRace();
						}
						else
						{
							SimpleUIRaceEntryHandler raceScreen = new SimpleUIRaceEntryHandler();

							// The event to run is looked up by the season's current event index in
							// the season event list.
							IEventInfo raceToRun = GSProxy.gameState.GetSeasonProgress().GetSeasonInfo().seasonEventList[GSProxy.gameState.GetSeasonProgress().GetCurrentEventIdx()].eventInfo;
							// The garage mode is left and the indicator popped before the race
							// starts. The indicator is pushed again once DoRace completes.
							yield return UICar.GetGarageScriptCoordinator().LeaveMode();
							stop_loading_indicator();
							yield return UIRaceEntryPoint.DoRace( raceScreen, raceToRun );
							m_race_return = raceScreen.results;
							start_loading_indicator();
							int newEventId = DORNEMEX.Utility.SeasonProgressUtil.GetValidCurrentEventIndex();

							// Results are committed only when the event index moved, or stayed the
							// same on a finished season (the last event). For example, 5 to 6
							// commits; 5 to 5 with the season still open counts as practice and
							// cancels its payout.
							if(origEventId != newEventId ||
								(origEventId == newEventId && GSProxy.gameState.GetSeasonProgress().IsSeasonFinished()))
							{
								IStandingsResultsHandler standingsHandler = GSProxy.gameState.GetStandingsResultsHandler();
								// report the results from the race to the handler
								standingsHandler.CommitRaceResults(m_race_return);
							}
							else
							{
								// No payout for finishing practice
								get_career_player_progress().CancelPracticePayout();
							}

							// Reloads the garage view with the car once the race returns.
							yield return load_office_garage_view(true);

							DORNEMEX.Types.MonoLazySingleton<UISceneWrangler>.Instance.TurnOffNonCareerUIObjects();
						}

						sim_race = false;
						// Post-event videos play when the event index advanced. They also play
						// when the index stayed the same but the race was the list's last event
						// and the season is finished. For example, with 20 events, origEventId 19
						// on a finished season plays them.
						bool is_last_race = origEventId == DORNEMEX.Utility.SeasonProgressUtil.GetValidCurrentEventIndex();
						ISeasonProgress cur_sp = GSProxy.gameState.GetSeasonProgress();
						bool is_last_event = origEventId == cur_sp.GetSeasonInfo().seasonEventList.Count - 1;
						if( !is_last_race || ( is_last_event && cur_sp.IsSeasonFinished() ) )
						{
							yield return show_post_event_videos();
						}

						DORNEMEXAudio.spotterPlayer.phraseOverride = SpotterPhraseOverride.NONE;
						// Reads m_race_return, which every race branch above has set.
						update_rewards();
						int curEventId = DORNEMEX.Utility.SeasonProgressUtil.GetValidCurrentEventIndex();
						m_state = STATE.HOME;
						// If the event advanced (or the season finished), the intro path goes to
						// INTRO_SPONSORS_AWARDED, which saves there; otherwise the game is saved
						// here. If the event did not advance, the intro path ends career mode and
						// the race results are dropped.
						if (origEventId != curEventId ||
							(origEventId == curEventId && GSProxy.gameState.GetSeasonProgress().IsSeasonFinished()))
						{
							if (career_progress.ShouldTakeIntroPath())
							{
								m_state = STATE.INTRO_SPONSORS_AWARDED;
							}
							else
							{
								yield return MemCardSystem.Save();
							}
						}
						else
						{
							if (career_progress.ShouldTakeIntroPath())
							{
								m_state = STATE.EXIT;
								stop_loading_indicator();
							}
							m_race_return = null;
						}
						break;
					}
					case STATE.CHARACTER_CREATOR:
					{
						// Built with false, unlike the new-career creator. The non-career UI is
						// shown around the creator and hidden again before the garage reloads.
						var character_creator = new Common_CharacterCreatorHandler( false );
						yield return prepare_background_for_character_creator();
						yield return MachUIWindowManager.DoScreen( character_creator );
						start_loading_indicator();
						cleanup_after_character_creator();
						yield return UICar.GetGarageScriptCoordinator().LeaveMode();
						yield return load_office_garage_view(true);
						m_state = STATE.HOME;
						break;
					}
					case STATE.EDIT_WORK_PLAN:
					{
						// Starts a switch to the planned league if it differs. The switch runs as
						// its own coroutine and is not awaited here.
						test_proper_post_season_league( get_post_season_planned_status() );

						LeagueType league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						yield return update_paint_job( true, league );
						// Moving forward from EDIT_WORK_PLAN reports the work as done for the
						// current league and moves to PS_CAR_PREVIEW. A save happens only when the
						// next state is POST_SEASON_CONFIRM.
						m_state = determine_post_season_state( m_state );
						yield return check_if_post_season_save_needed( m_state );
						break;
					}
					case STATE.INTRO_SPONSORS_AWARDED:
					{
						ICareerProgress cp = get_career_progress();
						List<RecentlyEarnedSponsor> sponsors = cp.GetRecentlyEarnedSponsors();
						// The sponsor popup appears only when there are recently earned sponsors.
						// Its transition hides the indicator after the minimum duration, whether
						// or not it is up.
						if (sponsors.Count > 0)
						{
							Career_SponsorImpressedHandler screen = new Career_SponsorImpressedHandler(sponsors, false, HandlerAction.HA_PRESENT);
							yield return MachUIWindowManager.DoScreen(screen, stop_loading_indicator_in_transition());
						}
						// The event is completed and the race results are cleared before the save.
						// The next state is then worked out as from HOME.
						yield return cp.NotifyEventComplete();
						m_race_return = null;
						yield return MemCardSystem.Save();
						m_state = determine_post_season_state( STATE.HOME );
						break;
					}
					case STATE.OPTIONS:
					{
						Options_TabRootHandler options = new Options_TabRootHandler( ScreenSource.CAREER );
						yield return MachUIWindowManager.DoScreen( options );
						m_state = STATE.HOME;
						break;
					}
					case STATE.PS_SPLASH:
					{
						// The paint job is shown without the real car, using the career's current
						// league.
						yield return update_paint_job( false, LeagueType.MAX );

						Career_PostSeasonSplashHandler splash = new Career_PostSeasonSplashHandler( null );
						List<IEnumerator> screenParams = new List<IEnumerator>();
						screenParams.Add( maybe_stop_loading_in_transition() );

						yield return MachUIWindowManager.DoScreen( splash, ParallelCoroutine.StartCoroutine( screenParams ) );

						// Only an exit action of HA_ACCEPT_NO_ANIM counts as moving forward, which
						// leads to sponsor or logo selection. Any other exit ends career mode.
						m_state = determine_post_season_state( m_state, splash.GetReturnValue().actionToExit == HandlerAction.HA_ACCEPT_NO_ANIM );
						break;
					}
					case STATE.PS_CAR_PREVIEW:
					{
						LeagueType listSeries = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						CarAppearanceId playerCarAppearance = get_career_progress().GetPlayerCarAppearance(listSeries);
						// Default return value, so the branch that skips the screen only needs to
						// set FORWARD.
						Career_CarPreviewReturn ret_val = new Career_CarPreviewReturn( HandlerAction.HA_ACCEPT );
						// The preview screen only appears for the career appearance or one with
						// several paint jobs. Otherwise it acts as if the player pressed FORWARD.
						if ( playerCarAppearance == CarAppearanceId.CAREER_ID ||
							CareerProgressUtil.CarAppearanceHasMultiplePaintJobs(playerCarAppearance))
						{
							yield return update_career_car( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType );
							List<IEnumerator> managers = new List<IEnumerator>();
							managers.Add(maybe_stop_loading_in_transition() );
							Career_CarPreviewHandler car_preview = new Career_CarPreviewHandler( HandlerAction.HA_ACCEPT );
							yield return MachUIWindowManager.DoScreen( car_preview, ParallelCoroutine.StartCoroutine( managers ) );
							ret_val = car_preview.GetReturnValue();
						}
						else
						{
							ret_val.returnValue = Career_CarPreviewReturn.ReturnValue.FORWARD;
						}
						// Only BACK stops progress, and it leads to EXIT. EDIT leads to PAINT_KIT.
						// Anything else accepts the paint job and moves to the next series or to
						// confirm.
						bool proceed = ( ret_val.returnValue != Career_CarPreviewReturn.ReturnValue.BACK );
						yield return get_career_progress().UpdatePlayerCarNumForSeries();
						m_state = determine_post_season_state( m_state, proceed, ret_val );
						// No save when going to the paint kit or exiting. In the other cases the
						// accepted paint job and car number are saved.
						if ( m_state != STATE.PAINT_KIT )
						{
							if( m_state != STATE.EXIT )
							{
								yield return MemCardSystem.Save();
							}
						}
						if ( ret_val.returnValue == Career_CarPreviewReturn.ReturnValue.EDIT )
						{
							yield return load_office_garage_view(true);
						}
						break;
					}
					case STATE.PAINT_KIT:
					{
						start_loading_indicator();

						// The vehicle type is fixed to FORD. The sponsor logo index comes from the
						// team joined in the current league.
						CarModel veh_type = CarModel.FORD;
						LeagueType a_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						ICareerPlayerState career_state = get_career_player_progress();
						SponsorDisplay current_sponsor = career_state.GetJoinedTeamByLeague( a_league ).sponsor;
						veh_type = CarModel.FORD;
						yield return UICar.GetGarageScriptCoordinator().LeaveMode();
						var career_paint_kit = new Common_PaintKitHandler( a_league, veh_type, current_sponsor.paintKitSponsorLogoIdx, true, false );

						// prepare_background_for_paint_kit runs alongside the screen and shows the
						// non-career UI.
						yield return MachUIWindowManager.DoScreen( career_paint_kit, prepare_background_for_paint_kit() );

						start_loading_indicator();

						// Unload the career car appearance before leaving
						CarAppearanceManager.UnloadCarAppearance( CarAppearanceId.CAREER_ID );
						// The career appearance is unloaded and set again with a null second
						// argument. The paint-kit textures are then rebuilt for every league
						// before the garage view is reloaded.
						yield return UICar.SetCarAppearance( CarAppearanceId.CAREER_ID, null );

						yield return cleanup_after_paint_kit();

						// Only the EXIT selection counts as backing out.
						bool back_out_from_paint_kit = career_paint_kit.GetReturnValue().selection == Common_PaintKitReturn.ReturnValue.EXIT;
						m_state = STATE.HOME;
						yield return prepare_career_cars();
						yield return UICar.GetGarageScriptCoordinator().LeaveMode();
						yield return load_office_garage_view(true);

						// Outside the post season the paint kit always returns to HOME. In the
						// post season an accepted kit also accepts the paint job and car number.
						// Backing out returns to PS_CAR_PREVIEW.
						if( is_in_post_season() )
						{
							if( !back_out_from_paint_kit )
							{
								get_career_progress().AcceptPaintJob( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType );
								yield return get_career_progress().UpdatePlayerCarNumForSeries();
							}
							m_state = determine_post_season_state( STATE.PAINT_KIT, !back_out_from_paint_kit );
							yield return check_if_post_season_save_needed( m_state );
						}
						break;
					}
					case STATE.PAINT_SCHEME_SELECTION:
					{
						var paint_scheme_selection = new Career_CarPreviewHandler( HandlerAction.HA_PRESENT );
						yield return MachUIWindowManager.DoScreen( paint_scheme_selection );
						// The scheme chooser always goes back to HOME, whatever the player picked.
						m_state = STATE.HOME;
						break;
					}
					case STATE.STATS:
					{
						var stats = new Career_StatsHandler();
						yield return MachUIWindowManager.DoScreen( stats );
						m_state = STATE.HOME;
						break;
					}
					case STATE.PS_SERIES_INVOLVEMENT:
					{
						ICareerProgress cp = get_career_progress();
						// Counts the leagues whose post-season status is not complete. For
						// example, TRUCK complete and XFINITY and CUP open gives 2, so the
						// selection screen is shown.
						int possible_series_participation_count = 0;
						LeagueBundle<bool> possible_plan = new LeagueBundle<bool>();
						LeagueBundle<PostSeasonStatus> full_plan = cp.GetAllPostSeasonStatus();

						// The lambda writes to the captured counter and bundle for each valid
						// league.
						LeagueManager.ForAllValidLeagues((series) =>
						{
							bool series_requires_a_plan = full_plan.GetByLeague( series ).state != PostSeasonState.PSS_COMPLETE;
							if( series_requires_a_plan )
							{
								possible_series_participation_count++;
							}
							possible_plan.SetByLeague( series, series_requires_a_plan );
						} );

						// With one or no open league there is nothing to choose. The plan is set
						// straight from possible_plan, marking exactly the open leagues, and the
						// flow moves forward.
						bool should_show_series_selection = possible_series_participation_count > 1;

						if( should_show_series_selection )
						{
							List<IEnumerator> managers = new List<IEnumerator>();
							managers.Add(maybe_stop_loading_in_transition() );

							Career_SeriesInvolvementSelectionHandler screen = new Career_SeriesInvolvementSelectionHandler();
							yield return MachUIWindowManager.DoScreen( screen, ParallelCoroutine.StartCoroutine( managers ) );

							// Declining the screen ends career mode. Otherwise the indicator is
							// pushed again for the steps that follow.
							m_state = determine_post_season_state( m_state, screen.GetReturnValue().accept );
							if( m_state != STATE.EXIT )
							{
								start_loading_indicator();
							}
						}
						else
						{
							//don't show the series selection screen if
							//they are in a series that can't do postseason participation yet, or they are in a series that has already done all the postseason stuff they can
							cp.SetPostSeasonStatusPlan( possible_plan );
							m_state = determine_post_season_state( m_state );
						}
						break;
					}
					case STATE.LOGO_SELECTION:
					{
						// Built with the name chosen so far, so coming back to this screen shows
						// the earlier entry.
						Career_LogoSelectionHandler screen = new Career_LogoSelectionHandler( planned_driver_name );
						yield return MachUIWindowManager.DoScreen( screen );

						Career_LogoSelectionReturn results = screen.GetReturnValue();

						// On accept the team name replaces planned_driver_name, which
						// PS_EMPLOYEE_BUY later uses as the new team's name. Backing out returns
						// to PS_SPLASH.
						if( results.accept )
						{
							selected_logo = results.selectedLogo;
							planned_driver_name = results.teamName;
						}

						m_state = determine_post_season_state( m_state, results.accept );
						break;
					}
					case STATE.SPONSOR_SELECTION:
					{
						LeagueType a_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						// The same screen serves both cases. A continuing team gets the new
						// sponsor and a rebuilt car at once. A new team only stores the sponsor
						// for PS_EMPLOYEE_BUY.
						bool is_continuing_existing_team = get_career_progress().HasPlayerOwnedTeamInLeague(a_league);
						Career_SponsorSelectionHandler screen = new Career_SponsorSelectionHandler( is_continuing_existing_team );
						yield return MachUIWindowManager.DoScreen( screen );

						Career_SponsorSelectionReturn sponsor_selection_return = screen.GetReturnValue();
						if( sponsor_selection_return.accept )
						{
							selected_sponsor = sponsor_selection_return.selectedSponsor;
							if( is_continuing_existing_team )
							{
								get_career_progress().ContinuePlayerOwnedTeam( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType,
									selected_sponsor );

								LeagueType active_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
								yield return prepare_career_car(active_league);
							}
						}
						m_state = determine_post_season_state( m_state, sponsor_selection_return.accept );
						break;
					}
					case STATE.PS_CHASSIS_BUY:
					{
						// No screen is shown: the first initially purchasable chassis for the
						// current league is taken. The list must not be empty.
						team_chassis_type = get_career_progress().GetAllInitialPurchaseableChassis( LeagueManager.Instance.GetCurrentLeagueInfo().leagueType )[0].type;
						m_state = determine_post_season_state( m_state );
						break;
					}
					case STATE.PS_EMPLOYEE_BUY:
					{
						ICareerProgress career_progress_pre = get_career_progress();
						LeagueType a_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						int initial_pay_total = career_progress_pre.GetPlayerOwnedTeamCost( a_league );
						initial_pay_total += career_progress_pre.GetInitialFacilityUgradeCost( a_league );
						LeagueType planned_series = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						// Creates the player-owned team from the choices gathered in the earlier
						// states. The car paint kit is then built for the series and its
						// appearance loaded.
						career_progress_pre.StartPlayerOwnedTeam( planned_driver_name, selected_logo, planned_series, team_chassis_type, selected_sponsor );
						start_loading_indicator();
						yield return prepare_career_car( planned_series );
						yield return update_career_car( planned_series );
						m_state = determine_post_season_state( m_state );
						break;
					}
					case STATE.PS_EMPLOYEE_TRAINING:
					{
						ICareerProgress career_progress_pre = get_career_progress();
						LeagueType a_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						yield return update_paint_job(true, a_league);
						// Reads the bay index and car parts for the current league, then marks
						// post-season training done. Training always moves on to EDIT_WORK_PLAN.
						int bayIndex = career_progress_pre.GetPlayerBayIndex( a_league );
						CarPartDisplay[] parts = career_progress_pre.GetAllCarParts( a_league, bayIndex );

						career_progress_pre.NotifyPostSeasonTrainingDone( a_league );
						m_state = determine_post_season_state( m_state );
						break;
					}
					case STATE.POST_SEASON_CONFIRM:
					{
						ICareerProgress career_progress_pre = get_career_progress();
						// The second constructor argument is true only when no series is available
						// to race and this is not a demo build. Only that screen's ADD_SERIES
						// result is handled here, and it leads back to series involvement.
						if( career_progress_pre.AreSeriesAvailableToRace() || Policy.IsDemoBuild() )
						{
							Career_PostSeasonConfirmHandler screen = new Career_PostSeasonConfirmHandler( HandlerAction.HA_PRESENT, false );
							List<IEnumerator> screenParams = new List<IEnumerator>();
							screenParams.Add( maybe_stop_loading_in_transition() );

							yield return MachUIWindowManager.DoScreen( screen, ParallelCoroutine.StartCoroutine( screenParams ) );
							// CONFIRM starts the new season and returns to HOME. Any other result
							// ends career mode.
							if( screen.GetReturnValue().returnValue == Career_PostSeasonConfirmReturn.ReturnValue.CONFIRM )
							{
								yield return start_new_season();
								m_state = STATE.HOME;
							}
							else
							{
								m_state = STATE.EXIT;
							}
						}
						else
						{
							Career_PostSeasonConfirmHandler screen = new Career_PostSeasonConfirmHandler( HandlerAction.HA_PRESENT, true );
							List<IEnumerator> screenParams = new List<IEnumerator>();
							screenParams.Add( maybe_stop_loading_in_transition() );

							yield return MachUIWindowManager.DoScreen( screen, ParallelCoroutine.StartCoroutine( screenParams ) );
							if( screen.GetReturnValue().returnValue == Career_PostSeasonConfirmReturn.ReturnValue.CONFIRM )
							{
								yield return start_new_season();
								m_state = STATE.HOME;
							}
							else if( screen.GetReturnValue().returnValue == Career_PostSeasonConfirmReturn.ReturnValue.ADD_SERIES )
							{
								yield return update_paint_job( true, LeagueType.MAX );
								m_state = STATE.PS_SERIES_INVOLVEMENT;
							}
							else
							{
								m_state = STATE.EXIT;
							}
						}
						break;
					}
					default:
						break;
				}
			}

			// Exit cleanup: the game is saved with the indicator up. If career progress is active,
			// it is deactivated and paint kits are rebuilt in singleplayer mode.
			start_loading_indicator();
			yield return MemCardSystem.Save();

			if (get_career_progress().IsActivated())
			{
				get_career_progress().Deactivate();
				yield return UICar.GetGarageScriptCoordinator().LeaveMode();

				DORNEMEX.Types.MonoLazySingleton<UISceneWrangler>.Instance.TurnOnNonCareerUIObjects();
				BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.SwitchToCareerMode( false );

				//Reload all the paint kit textures as singleplayer layouts now
				var pkb = BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance;
				// For each valid league, the cached singleplayer texture is used when present.
				// Otherwise the kit is enabled, loaded and disabled in that order.
				foreach (LeagueType league in LeagueManager.GetValidLeagues())
				{
					if (!pkb.LoadCachedPaintKitTexture(league, PaintKitCarTextureBuilder.PaintkitMode.Singleplayer))
					{
						// We must load to prepare the target textures to contain the right paintkits in singleplayer (is not cached if not loaded once)
						yield return pkb.EnablePaintKit(league, pkb.AllCarModels(), PaintKitCarTextureBuilder.PaintkitMode.Singleplayer);
						yield return pkb.LoadSavedPaintKits(league, PaintKitCarTextureBuilder.PaintkitMode.Singleplayer);
						yield return pkb.DisablePaintKit();
					}
				}
			}

			// Unused assets are released before the league that was active at entry is restored.
			yield return Resources.UnloadUnusedAssets();
			yield return LeagueManager.Instance.SetCurrentLeague( starting_series );

			//When a car (not necessarily a career car anymore) is blown up in singleplayer, it will call UpdateDestroyDictionary() to
			//create a new Dictionary with decals based on the singleplayer paint kit.  However, it inherits the decals (including hex data) from the last
			//paint job set in career.  If we had just left the details screen of a career car (which would have a career dual paint job), when the car was
			//exploded, the UpdateDestroyDictionary() will take a career dual car and create a singleplayer car that "thinks" it is a career car and thus 
			//has its decals layered differently than it should (only the wing would be on top).  Thus, in a multiplayer game, when the opponent's car is blown
			//up, the player is given the logo decals from his own car (regardless of whether it is incorrect in geometry, resulting a distorted logo).
			//To fix this, we need to reset the car appearance to a corresponding singleplayer car -- which might just be equivalent to what is normally there
			GSProxy.SetCurrentGameMode(m_previous_game_mode);
			// Undoes the custom-name switch made at the start of Run and refreshes the driver name
			// if the builder exists.
			UICar.Instance.SetCustomDriverNamesEnabled( false );
			if (CustomDriverNameBuilder.isInstantiated)
			{
				yield return CustomDriverNameBuilder.Instance.MaybeUpdateDriverName();
			}

			yield return UICar.SetCarAppearance( m_previous_car_appearance, null ); //set the car appearance based on what it was before going into career
		}

		/// <summary>
		/// Notifies the career progress of the new season and saves. The indicator is pushed before
		/// and after; each push restarts the minimum-duration timer, and one stop_loading_indicator
		/// pops all pushes.
		/// </summary>
		private IEnumerator start_new_season()
		{
			start_loading_indicator();

			yield return get_career_progress().NotifyStartNewSeason();
			yield return MemCardSystem.Save();
			start_loading_indicator();
		}

		/// <summary>
		/// Fades the career car camera out, loads the player's appearance for the league and
		/// applies it. It then unloads every other loaded appearance and fades back in. The
		/// appearance is loaded before it is set, and the others are unloaded only after it is in
		/// use.
		/// </summary>
		private IEnumerator update_career_car( LeagueType league )
		{
			UICar.GetGarageScriptCoordinator().FadeCareerCarCamera( true );

			CarAppearanceId replacement_car = get_career_progress().GetPlayerCarAppearance( league );

			yield return CarAppearanceManager.LoadCarAppearance(replacement_car, false);
			yield return UICar.SetCarAppearance( replacement_car, null );
			var keep_loaded = new[] { replacement_car };
			CarAppearanceManager.UnloadCarAppearancesWithExceptions(keep_loaded);
			UICar.GetGarageScriptCoordinator().FadeCareerCarCamera( false );
		}

		/// <summary>
		/// Needs a non-null m_race_return because it reads the player result directly. A
		/// RecentFinishPlace of 0 also reports the FIRST_CAREER_WIN award.
		/// </summary>
		void update_rewards()
		{
			GSProxy.UpdateRaceCompleteData(m_race_return);
			GSProxy.ClearCacheWinsAtCurrentTrack();

			AwardManager.CheckForGenericAwards( m_race_return.GetPlayerResult() );
			if( m_race_return.GetPlayerResult().RecentFinishPlace == 0 )
			{
				AwardManager.NotifyAwardCompleted( AwardType.FIRST_CAREER_WIN );
			}
		}

		/// <summary>
		/// Builds results for the previous event instead of running a race. A negative previous
		/// index (for example -1 before any event) is clamped to 0. It also pops the "PreRace_Fade"
		/// screen fader.
		/// </summary>
		private void create_fake_race_return()
		{
			int prev_event_idx = DORNEMEX.Utility.SeasonProgressUtil.GetValidPreviousEventIndex();
			IEventInfo raceToRun = GSProxy.gameState.GetSeasonProgress().GetSeasonInfo().seasonEventList[ (prev_event_idx < 0) ? 0 : prev_event_idx ].eventInfo;
			TrackId trackId = raceToRun.track.id;
			LeagueType leagueType = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
			TrackRecord trackRecord = DORNEMEX.GameState.GSProxy.playerState.GetTrackRecord( leagueType, trackId, 0 );
			m_race_return = new RaceResultsHandler( trackId, raceToRun.id, trackRecord );
			MUI_ScreenFader faderMui = BaseMonoSingleton<UI_Attach, UI_Attach>.Instance.GetScreenFaderAttachPoint().GetComponent<MUI_ScreenFader>();
			faderMui.PopFader( "PreRace_Fade" );
		}

		/// <summary>
		/// Sets the next state before the screen runs, so the loop continues there when the screen
		/// finishes.
		/// </summary>
		private Coroutine HandleScreen( IScreenHandler handler, STATE nextState )
		{
			m_state = nextState;
			return DoScreen( handler );
		}
		private IEnumerator prepare_for_career( LeagueType starting_series )
		{
			// ensure DLC availability is up-to-date, in case the player purchased something while in the
			// main menu but went directly to the career screen
			yield return DLCManager.UpdateDLC();

			ICareerProgress career_progress = get_career_progress();
			// After activation the league is the next event's league, or starting_series during
			// the post season. The career car appearance is set last.
			yield return career_progress.Activate( GSProxy.gameState.GetGameDataProvider(), starting_series );
			LeagueType league = career_progress.GetCurrentState() != CareerProgressState.POST_SEASON ? career_progress.GetLeagueTypeForNextEvent() : starting_series;

			yield return LeagueManager.Instance.SetCurrentLeague( league );

			yield return UICar.SetCarAppearance( CarAppearanceId.CAREER_ID, null );
		}

		/// <summary>
		/// Switches the texture builder to career mode. Each valid league then uses its cached
		/// career texture, or has its kit enabled, loaded from saves and disabled.
		/// </summary>
		private IEnumerator prepare_career_cars()
		{
			var pkb = BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance;
			pkb.SwitchToCareerMode( true );
			foreach ( LeagueType league in LeagueManager.GetValidLeagues() )
			{
				if (!pkb.LoadCachedPaintKitTexture(league, PaintKitCarTextureBuilder.PaintkitMode.CareerSinglePlayer))
				{
					yield return pkb.EnablePaintKit(league, pkb.AllCarModels(), PaintKitCarTextureBuilder.PaintkitMode.CareerSinglePlayer);
					yield return pkb.LoadSavedPaintKits(league, PaintKitCarTextureBuilder.PaintkitMode.CareerSinglePlayer);
					yield return pkb.DisablePaintKit();
				}
			}
		}

		/// <summary>
		/// Rebuilds one league's career paint kit around the sponsor of the joined team, which must
		/// exist. The player's saved definition is copied and the model forced to the sponsor's.
		/// Every decal slot except the number slot gets the career sponsorship logo, with empty
		/// slots filled first.
		/// </summary>
		private IEnumerator prepare_career_car(LeagueType league)
		{
			var pkb = BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance;
			pkb.SwitchToCareerMode(true);

			ITeamDisplay team = get_career_player_progress().GetJoinedTeamByLeague(league);
			var paint_kit_def = new PaintKitTextureBuilder.PaintKitCarTextureBuilder.PaintKitDefinition(team.sponsor.model, league);
			paint_kit_def.CopyPaintKitDefinition(GSProxy.playerState.GetPaintKitDefinition(league));

			paint_kit_def.model = team.sponsor.model;
			for (int i = 0; i < paint_kit_def.decals.Length; i++)
			{
				if (i != (int)DecalSlot.SLOT_NUMBER)
				{
					paint_kit_def.decals[i] = paint_kit_def.decals[i] ?? new PaintKitCarTextureBuilder.SpriteFinderData();
					paint_kit_def.decals[i].asset_bundle_idx = (int)(DecalAssetBundleIndex.DECAL_ASSET_NGMP_MAIN);
					paint_kit_def.decals[i].set = (int)(DecalSet.DECAL_SET_CAREER_SPONSORSHIP);
					paint_kit_def.decals[i].idx_in_set = team.sponsor.paintKitSponsorLogoIdx;
				}
			}
			// The definition is stored and saved to the memory card before the textures are
			// regenerated, so the load below reads the updated kit.
			GSProxy.playerState.SetPaintKitDefinition(paint_kit_def);
			yield return MemCardSystem.Save();

			yield return  pkb.EnablePaintKit(league, pkb.AllCarModels(), PaintKitCarTextureBuilder.PaintkitMode.CareerSinglePlayer);
			yield return pkb.LoadSavedPaintKits(league, PaintKitCarTextureBuilder.PaintkitMode.CareerSinglePlayer);
			yield return pkb.DisablePaintKit();
		}

		private ICareerProgress get_career_progress()
		{
			ICareerProgress cp = GSProxy.gameState.GetCareerProgress();
			return cp;
		}

		/// <summary>
		/// Every push uses the "CareerSetup" key and resets the timer used for the minimum display
		/// time.
		/// </summary>
		private void start_loading_indicator()
		{
			DORNEMEX.Globals.LoadingIndicator.PushLoad("CareerSetup");
			m_loading_screen_is_up = true;
			m_loading_screen_timer = Time.time;
		}

		private void stop_loading_indicator()
		{
			// Pops all pending loads at once, including any pushed more than once.
			DORNEMEX.Globals.LoadingIndicator.PopAllLoad();
			m_loading_screen_is_up = false;
		}

		private IEnumerator stop_loading_indicator_in_transition()
		{
			// Checks once per frame. If the push is already older than the minimum, it hides
			// immediately.
			while( Time.time - m_loading_screen_timer < LOADING_SCREEN_MIN_DURATION )
			{
				yield return null;
			}
			stop_loading_indicator();
		}
		
		private IEnumerator maybe_stop_loading_in_transition()
		{
			// Not an iterator, so the flag is read when this is called, before the screen opens.
			// When the indicator is down it returns null, so DoScreen gets nothing to run in
			// parallel.
			return m_loading_screen_is_up ? stop_loading_indicator_in_transition() : null;
		}

		private DORNEMEX.GameState.ICareerPlayerState get_career_player_progress()
		{
			ICareerPlayerState cps = get_career_progress().GetCareerPlayerState();
			return cps;
		}
		
		/// <summary>
		/// MAX means no league was given. Outside the post season it becomes the next event's
		/// league. In the post season the first valid league with a contract or a joined team is
		/// returned at once. Any other league advances through NextValidLeague until the player
		/// takes part in one.
		/// </summary>
		private LeagueType validate_and_retrieve_current_league( LeagueType current_league )
		{
			if( current_league == LeagueType.MAX )
			{
				if( !is_in_post_season() )
				{
					current_league = get_career_progress().GetLeagueTypeForNextEvent();
				}
				else
				{
					foreach ( LeagueType league in LeagueManager.GetValidLeagues() )
					{
						List<TeamContractDisplay> contracts = get_career_progress().GetTeamContracts(league);
						ITeamDisplay team = get_career_progress().GetCareerPlayerState().GetJoinedTeamByLeague( league );
						if ( ( contracts != null && contracts.Count >= 1 ) || team != null )
						{
							return league;
						}
					}
				}
			}

			while( !SeasonStandingsUtil.IsPlayerInvolvedInLeague( current_league ) )
			{
				current_league = LeagueManager.NextValidLeague(current_league);
			}

			return current_league;
		}

		private IEnumerator show_post_event_videos()
		{
			ICareerProgress career_progress = get_career_progress();
			LeagueType league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
			ISeasonProgressPlayerViewModel player_vm = GSProxy.gameState.GetSeasonProgressPlayerViewModel();
			
			// Only the first matching video plays. Championship wins are checked CUP, then
			// XFINITY, then TRUCK, ahead of championship race, playoffs, brackets 12, 8 and 6,
			// showcase win and first series win.
			if( player_vm.JustWonChampionship( LeagueType.CUP ) )
			{
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( "Season/Season_SizzlerVideo_S1ChampionCongrats", MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( player_vm.JustWonChampionship( LeagueType.XFINITY ) )
			{
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( "Season/Season_SizzlerVideo_S2ChampionCongrats", MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( player_vm.JustWonChampionship( LeagueType.TRUCK ) )
			{
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( "Season/Season_SizzlerVideo_S3ChampionCongrats", MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( player_vm.JustMadeChampionshipRace() )
			{
				string movie_name = "Season/Season_SizzlerVideo_AdvancedToChampionship";
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( movie_name, MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( career_progress.JustMadeThePlayoffs() )
			{
				string movie_name = "Season/Season_SizzlerVideo_MadePlayoffs";
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( movie_name, MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( career_progress.JustMadeBracketX( 12 ) )
			{
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( "Season/Season_SizzlerVideo_AdvancedToRoundOf12", MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( career_progress.JustMadeBracketX( 8 ) )
			{
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( "Season/Season_SizzlerVideo_AdvancedToRoundOf8", MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( career_progress.JustMadeBracketX( 6 ) )
			{
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( "Season/Season_SizzlerVideo_AdvancedToRoundOf6", MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( career_progress.JustWonShowcase() )
			{
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( MovieLibrary.GetCareerSeriesShowcaseWinName( league ), MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
			else if( career_progress.JustGotFirstWinInSeries( league ) )
			{
				yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( MovieLibrary.GetCareerSeriesFirstWinName( league ), MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			}
		}

		private IEnumerator show_mentor_videos( List<string> video_names )
		{
			// Each name becomes a path under "Career/". Missing movies are skipped, and the list
			// is cleared once all have been tried.
			if( video_names.Count > 0 )
			{
				for ( int i = 0; i < video_names.Count; i++ )
				{
					string video_path = System.IO.Path.Combine( "Career/", video_names[i] );
					
					//demo needs to be skippable as well, we dont know why even though its playing back via the MP script system
					bool video_is_skippable = !Policy.IsReleaseBuild();
					if( MovieLibrary.MovieExists( video_path ) )
					{
						yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( video_path, video_is_skippable ? MoviePlayer.PlaybackFlags.ALLOW_SKIP : MoviePlayer.PlaybackFlags.NONE );
					}
				}
				video_names.Clear();
			}
		}

		private IEnumerator check_and_play_non_race_mentor_videos()
		{
			ICareerProgress cp = get_career_progress();
			ICareerPlayerState cps = cp.GetCareerPlayerState();
			// Without a career player state no welcome video is checked.
			if( cps == null )
			{
				yield break;
			}

			List<string> list_of_video_names = new List<string>();

			//if you did not know what series you were in at the time of this screen, next time you run this code, this screen will be ready to be played
			//so I have to track the play state.
			if( cp.ShouldShowTutorial( TutorialType.VIDEO_WELCOME_305 ) && cps.GetJoinedTeamByLeague( LeagueType.XFINITY ) != null )
			{
				list_of_video_names.Add( "Milestone_NewRideIn305Series" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_WELCOME_305 );
			}
			if( cp.ShouldShowTutorial( TutorialType.VIDEO_WELCOME_410 ) && cps.GetJoinedTeamByLeague( LeagueType.CUP ) != null )
			{
				list_of_video_names.Add( "Milestone_WelcomeToAllstarCircuitOfChampions" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_WELCOME_410 );
			}

			yield return show_mentor_videos( list_of_video_names );
		}

		private IEnumerator check_play_just_raced_mentor_videos()
		{
			if( m_race_return == null )
			{
				//loaded career from having exited between a split and the post season
				yield break;
			}

			// Finish place from the last race results, tested below against milestone thresholds.
			int player_finish = m_race_return.GetPlayerResult().RecentFinishPlace;
			List<string> list_of_video_names = new List<string>();
			ICareerProgress cp = get_career_progress();

			bool is_410 = LeagueManager.Instance.CurrentLeagueMatches( LeagueType.CUP );
			LeagueType current_series = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
			ISeasonProgress sp = get_career_progress().GetSeasonProgressByLeague( current_series );

			// Returns without videos when there is no season progress for the current series or no
			// player view model.
			if (sp == null) { yield break; }

			ISeasonProgressPlayerViewModel player_vm = GSProxy.gameState.GetSeasonProgressPlayerViewModel();

			if( player_vm == null)
			{
				yield break;
			}

			bool is_end_of_season =  sp.IsSeasonFinished();
			
			// Only finish places 1 through 9 pass this check.
			if ( cp.ShouldShowTutorial( TutorialType.VIDEO_TOP_TEN ) && player_finish > 0 && player_finish < 10 )
			{
				list_of_video_names.Add( "Milestone_Top10" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_TOP_TEN );
			}
			if( cp.ShouldShowTutorial( TutorialType.VIDEO_FIRST_WIN ) && m_race_return.GetPlayerResult().GetWonLastRace() )
			{
				list_of_video_names.Add( "Milestone_FirstWin" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_FIRST_WIN );
			}
			if( cp.ShouldShowTutorial( TutorialType.VIDEO_3_WINS ) )
			{
				ISeasonProgressPlayerViewModel series_player_vm = get_career_progress().GetSeasonProgressPlayerViewModelByLeague( current_series );
				if( series_player_vm != null && series_player_vm.GetWinStreak() >= 3 )
				{
					list_of_video_names.Add( "Milestone_ThreeWinsInARow" );
					cp.NotifyTutorialShown( TutorialType.VIDEO_3_WINS );
				}
			}
			if( is_end_of_season && cp.ShouldShowTutorial( TutorialType.VIDEO_FIRST_CHAMPIONSHIP ) && player_vm.JustWonChampionship( current_series ) )
			{
				list_of_video_names.Add( "Milestone_FirstChampionship" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_FIRST_CHAMPIONSHIP );
			}
			if( is_410 && cp.ShouldShowTutorial( TutorialType.VIDEO_FIRST_410_WIN ) && m_race_return.GetPlayerResult().GetWonLastRace() )
			{
				list_of_video_names.Add( "Milestone_WinInAllStarCircuit" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_FIRST_410_WIN );
			}
			// In CUP at season end, a championship win queues the first-championship video if it
			// is still due. Otherwise it queues the second-championship video, never both.
			if( is_410 && is_end_of_season )
			{
				if( cp.ShouldShowTutorial( TutorialType.VIDEO_FIRST_410_CHAMPIONSHIP ) && player_vm.JustWonChampionship( current_series ) )
				{
					list_of_video_names.Add( "Milestone_WinningTheAllStarCircuitChampionship" );
					cp.NotifyTutorialShown( TutorialType.VIDEO_FIRST_410_CHAMPIONSHIP );
					
				}
				else if( cp.ShouldShowTutorial( TutorialType.VIDEO_SECOND_410_CHAMPIONSHIP ) && player_vm.JustWonChampionship( current_series ) )
				{
					list_of_video_names.Add( "Milestone_AnotherChampionshipWin" );
					cp.NotifyTutorialShown( TutorialType.VIDEO_SECOND_410_CHAMPIONSHIP );
				}
			}
			// At most one win-count video per call, the lowest tier still due. For example, with
			// 30 wins and the ten-win video already shown, the 25-win video is queued.
			if( cp.ShouldShowTutorial( TutorialType.VIDEO_TEN_WINS ) && cp.CalcTotalWins() >= 10)
			{
				list_of_video_names.Add( "Milestone_TenWins" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_TEN_WINS );
			}
			else if( cp.ShouldShowTutorial( TutorialType.VIDEO_25_WINS ) && cp.CalcTotalWins() >= 25 )
			{
				list_of_video_names.Add( "Milestone_TwentyFiveWins" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_25_WINS );
			}
			else if( cp.ShouldShowTutorial( TutorialType.VIDEO_FIFTY_WINS ) && cp.CalcTotalWins() >= 50 )
			{
				list_of_video_names.Add( "Milestone_FiftyWins" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_FIFTY_WINS );
			}
			else if( cp.ShouldShowTutorial( TutorialType.VIDEO_ONE_HUNDRED_WINS ) && cp.CalcTotalWins() >= 100 )
			{
				list_of_video_names.Add( "Milestone_OneHundredWins" );
				cp.NotifyTutorialShown( TutorialType.VIDEO_ONE_HUNDRED_WINS );
			}
			if( cp.ShouldShowTutorial( TutorialType.VIDEO_BAD_FINISH ) || cp.ShouldShowTutorial( TutorialType.VIDEO_BAD_LUCK_SLUMP ) )
			{
				int previous_event = DORNEMEX.Utility.SeasonProgressUtil.GetValidPreviousEventIndex( sp );
				int current_event = DORNEMEX.Utility.SeasonProgressUtil.GetValidCurrentEventIndex( sp );
				// Runs only when a previous event exists and differs from the current one.
				if( previous_event > -1 && previous_event != current_event )
				{
					ISeasonProgressPlayerViewModel series_player_vm = get_career_progress().GetSeasonProgressPlayerViewModelByLeague( current_series );
					if( series_player_vm == null )
					{
						yield break;
					}
					// A bad finish is one at least 11 places below the points position. For
					// example, points position 5 and a finish of 16 or worse.
					if( cp.ShouldShowTutorial( TutorialType.VIDEO_BAD_FINISH ) && player_finish >= series_player_vm.GetPointsPos()+11 )
					{
						list_of_video_names.Add( "Milestone_WasntYourDay" );
						cp.NotifyTutorialShown( TutorialType.VIDEO_BAD_FINISH );
					}
					else
					if( cp.ShouldShowTutorial( TutorialType.VIDEO_BAD_LUCK_SLUMP ) && previous_event > 3 )
					{
						int average_finish_prev = DORNEMEX.Utility.SeasonProgressUtil.FindPlayerAverageFinish( previous_event - 3, series_player_vm );
						if( average_finish_prev >= 0 )
						{
							bool bad_luck_slump = true;
							for ( int index = 0; index < 3; index++ )
							{
								int player_pos = series_player_vm.GetFinishPos( previous_event - index );
								if( player_pos <= (average_finish_prev + 3) )
								{
									bad_luck_slump = false;
								}
							}
							if( bad_luck_slump )
							{
								list_of_video_names.Add( "Milestone_BadLuckStretch" );
								cp.NotifyTutorialShown( TutorialType.VIDEO_BAD_LUCK_SLUMP );
							}
						}
					}
				}
			}

			yield return show_mentor_videos( list_of_video_names );
		}

		private IEnumerator update_paint_job(bool show_real_car, LeagueType league_override = LeagueType.MAX)
		{
			// MAX uses the current league from the career status packet. Any other value overrides
			// it.
			LeagueType league = league_override != LeagueType.MAX ? league_override : get_career_progress().GetCareerStatusPacket().currentLeague;
			yield return CareerProgressUtil.UpdatePaintJob( league, show_real_car );
		}

		private IEnumerator load_office_garage_view( bool show_car, LeagueType league_override = LeagueType.MAX )
		{
			// Sets the championship camera and hides the non-career UI. The paint job is refreshed
			// only when the car is shown.
			yield return UICar.GetGarageScriptCoordinator().SetMode( UICarCameraMode.CHAMPIONSHIP );
			DORNEMEX.Types.MonoLazySingleton<UISceneWrangler>.Instance.TurnOffNonCareerUIObjects();

			if( show_car )
			{
				yield return update_paint_job( show_car, league_override );
			}
		}

		private bool career_intro_should_be_skippable()
		{
			// True in non-release builds.
			return !Policy.IsReleaseBuild();
		}

		private bool is_in_post_season()
		{
			ICareerProgress cp = get_career_progress();
			bool is_post_season = cp.GetCurrentState() == CareerProgressState.POST_SEASON;
			return is_post_season;
		}

		private bool needs_post_season_plan()
		{
			// True when no status bundle exists or no valid league has a plan yet. One planned
			// league is enough to return false.
			ICareerProgress cp = get_career_progress();
			LeagueBundle<PostSeasonStatus> pss = cp.GetAllPostSeasonStatus();
			if( pss == null )
			{
				return true;
			}

			foreach ( LeagueType league in LeagueManager.GetValidLeagues() )
			{
				if( pss.GetByLeague( league ).isPlanned )
				{
					return false;
				}
			}

			return true;
		}

		private bool more_plans_to_enact()
		{
			// True if any valid league has a plan that is not yet complete. Assumes the status
			// bundle is not null.
			ICareerProgress cp = get_career_progress();
			LeagueBundle<PostSeasonStatus> pss = cp.GetAllPostSeasonStatus();

			foreach ( LeagueType league in LeagueManager.GetValidLeagues() )
			{
				PostSeasonStatus pss_t = pss.GetByLeague( league );
				if( pss_t.isPlanned && pss_t.state != PostSeasonState.PSS_COMPLETE )
				{
					return true;
				}
			}

			return false;
		}

		private void test_proper_post_season_league( PostSeasonStatus p )
		{
			// The league switch is started as a separate coroutine and not awaited, so callers do
			// not wait for it.
			if( !LeagueManager.Instance.CurrentLeagueMatches( p.league ) )
			{
				DORNEMEXCoroutine.StartCoroutine( LeagueManager.Instance.SetCurrentLeague( p.league ) );
			}
		}

		/// <summary>
		/// Paired with cleanup_after_paint_kit: the non-career UI is shown for the paint kit and
		/// hidden afterwards.
		/// </summary>
		private IEnumerator prepare_background_for_paint_kit()
		{
			// Show the non-career UI
			DORNEMEX.Types.MonoLazySingleton<UISceneWrangler>.Instance.TurnOnNonCareerUIObjects();

			yield break;
		}

		private IEnumerator cleanup_after_paint_kit()
		{
			// Put the non-career UI back the way it was
			DORNEMEX.Types.MonoLazySingleton<UISceneWrangler>.Instance.TurnOffNonCareerUIObjects();

			yield break;
		}

		/// <summary>
		/// Paired with cleanup_after_character_creator, in the same way as the paint-kit pair.
		/// </summary>
		private IEnumerator prepare_background_for_character_creator()
		{
			DORNEMEX.Types.MonoLazySingleton<UISceneWrangler>.Instance.TurnOnNonCareerUIObjects();
			yield break;
		}

		private void cleanup_after_character_creator()
		{
			DORNEMEX.Types.MonoLazySingleton<UISceneWrangler>.Instance.TurnOffNonCareerUIObjects();
		}

		private PostSeasonStatus get_post_season_planned_status()
		{
			ICareerProgress cp = get_career_progress();
			PostSeasonStatus current_planned_status = cp.GetCurrentPostSeasonPlannedStatus();
			return current_planned_status;
		}

		/// <summary>
		/// Picks the next post-season state from the state just left. move_forward false usually
		/// means one step back or EXIT. ret_val is read only for PS_CAR_PREVIEW, where it must be a
		/// Career_CarPreviewReturn. Some branches change career progress: they report work done,
		/// accept the paint job or switch the league, so calling this is not free of side effects.
		/// </summary>
		private STATE determine_post_season_state( STATE previous_state, bool move_forward = true, HandlerReturn ret_val = null )
		{
			switch( previous_state )
			{
				case STATE.START:
				{
					if( needs_post_season_plan() )
					{
						return STATE.PS_SERIES_INVOLVEMENT;
					}

					// With no current plan the flow goes to the confirm screen. Otherwise it
					// switches to the plan's league and resumes at the step matching the plan's
					// state. Unmatched states fall through to HOME.
					PostSeasonStatus current_plan = get_post_season_planned_status();
					if( current_plan == null )
					{
						return STATE.POST_SEASON_CONFIRM;
					}

					test_proper_post_season_league( current_plan );

					switch( current_plan.state )
					{
						case PostSeasonState.PSS_TEAM: return STATE.PS_SPLASH;
						case PostSeasonState.PSS_PAINT: return STATE.PS_CAR_PREVIEW;
						case PostSeasonState.PSS_WORK: return STATE.EDIT_WORK_PLAN;
						case PostSeasonState.PSS_COMPLETE: return STATE.POST_SEASON_CONFIRM;
						case PostSeasonState.PSS_TRAINING: return STATE.PS_EMPLOYEE_TRAINING;
						default:
							break;
					}
					break;
				}
				case STATE.HOME:
				{
					// From HOME the flow only enters the post season when no plan exists yet.
					// Otherwise it stays at HOME.
					if( needs_post_season_plan() )
					{
						return STATE.PS_SERIES_INVOLVEMENT;
					}
					break;
				}
				case STATE.EDIT_WORK_PLAN:
				{
					if( move_forward )
					{
						LeagueType done_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						get_career_progress().NotifyPostSeasonWorkDone(done_league);
						return STATE.PS_CAR_PREVIEW;
					}
					else
					{
						return STATE.EXIT;
					}
				}
				case STATE.PS_CAR_PREVIEW:
				{
					if( move_forward )
					{
						var car_preview_return = ret_val as Career_CarPreviewReturn;
						// EDIT opens the paint kit without accepting. Any other forward result
						// accepts the current league's paint job first.
						if ( car_preview_return.returnValue == Career_CarPreviewReturn.ReturnValue.EDIT )
						{
							return STATE.PAINT_KIT;
						}
						LeagueType done_league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;

						ICareerProgress cp = get_career_progress();
						cp.AcceptPaintJob( done_league );

						return determine_if_done_or_move_to_next_series();
					}
					else
					{
						return STATE.EXIT;
					}
				}
				case STATE.PAINT_KIT:
				{
					if( move_forward )
					{
						return determine_if_done_or_move_to_next_series();
					}
					else
					{
						return STATE.PS_CAR_PREVIEW;
					}
				}
				case STATE.PS_SERIES_INVOLVEMENT:
				{
					if( move_forward )
					{
						ICareerProgress	cp = get_career_progress();
						// Goes straight to confirm when a series can be raced or no plan is still
						// pending. Otherwise it switches to the planned league and starts at its
						// splash.
						if( cp.AreSeriesAvailableToRace() || !more_plans_to_enact() )
						{
							return STATE.POST_SEASON_CONFIRM;
						}

						PostSeasonStatus cur_plan = get_post_season_planned_status();
						test_proper_post_season_league( cur_plan );
						return STATE.PS_SPLASH;
					}
					else
					{
						return STATE.EXIT;
					}
				}
				case STATE.PS_SPLASH:
				{
					if( move_forward )
					{
						LeagueType league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
						// An existing player-owned team skips logo selection.
						bool already_has_team = get_career_progress().HasPlayerOwnedTeamInLeague( league );
						if( already_has_team )
						{
							return STATE.SPONSOR_SELECTION;
						}

						return STATE.LOGO_SELECTION;
					}
					else
					{
						return STATE.EXIT;
					}
				}
				case STATE.LOGO_SELECTION:
				{
					if( move_forward )
					{
						return STATE.SPONSOR_SELECTION;
					}
					else
					{
						return STATE.PS_SPLASH;
					}
				}
				case STATE.SPONSOR_SELECTION:
				{
					// Forward: an existing team goes to car preview, a new one to chassis
					// purchase. Back: an existing team returns to the splash, a new one to logo
					// selection.
					LeagueType league = LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;
					bool already_has_team = get_career_progress().HasPlayerOwnedTeamInLeague( league );
					if( move_forward )
					{
						if( already_has_team )
						{
							return STATE.PS_CAR_PREVIEW;
						}
						return STATE.PS_CHASSIS_BUY;
					}
					else
					{
						if( already_has_team )
						{
							return STATE.PS_SPLASH;
						}
						return STATE.LOGO_SELECTION;
					}
				}
				case STATE.PS_CHASSIS_BUY:
				{
					if( move_forward )
					{
						return STATE.PS_EMPLOYEE_BUY;
					}
					else
					{
						return STATE.SPONSOR_SELECTION;
					}
				}
				case STATE.PS_EMPLOYEE_BUY:
				{
					if( move_forward )
					{
						return STATE.PS_EMPLOYEE_TRAINING;
					}
					else
					{
						return STATE.PS_CHASSIS_BUY;
					}
				}
				case STATE.PS_EMPLOYEE_TRAINING:
				{
					// Always EDIT_WORK_PLAN, whatever move_forward is.
					return STATE.EDIT_WORK_PLAN;
				}
				default:
				{
					return STATE.HOME;
				}
			}

			return STATE.HOME;
		}

		private STATE determine_if_done_or_move_to_next_series()
		{
			// While a planned series is not complete, its league is made current and its splash is
			// shown next. When none is left, the flow goes to confirm.
			if( more_plans_to_enact() )
			{
				PostSeasonStatus plan_pre = get_post_season_planned_status();
				test_proper_post_season_league( plan_pre );
				return STATE.PS_SPLASH;
			}

			return STATE.POST_SEASON_CONFIRM;
		}

		private IEnumerator check_if_post_season_save_needed( STATE next_state )
		{
			// Saves only when the post season is about to reach its confirm screen.
			if( next_state == STATE.POST_SEASON_CONFIRM )
			{
				yield return MemCardSystem.Save();
			}
		}

		private IEnumerator check_for_agent_tweet_messages()
		{
			ICareerProgress cp = get_career_progress();
			List<AgentDisplayInfo> agent_messages = cp.GetAgentMessages();
			if ( agent_messages.Count > 0 )
			{
				// Each agent message is shown as a tweet screen, then marked viewed once its
				// screen closes.
				for ( int i = 0; i < agent_messages.Count; i++ )
				{
					var agentParams = new Career_AgentParams();
					agentParams.tweet = agent_messages[i];
					agentParams.agentState = Career_AgentHandler.AgentState.TWEET;
					var agentHandler = new Career_AgentHandler( HandlerAction.HA_PRESENT, agentParams, false );

					yield return MachUIWindowManager.DoScreen( agentHandler, maybe_stop_loading_in_transition() );
					cp.NotifyAgentViewed( agent_messages[i] );
				}
			}
		}

		private IEnumerator maybe_do_series_intros()
		{
			ICareerProgress career_progress = get_career_progress();

			// Checked in TRUCK, XFINITY, CUP order, so several due intros play in that order.
			if ( career_progress.ShouldStartSeriesIntro( LeagueType.TRUCK ) )
			{
				yield return do_series_intro( LeagueType.TRUCK, career_progress );
			}
			if ( career_progress.ShouldStartSeriesIntro( LeagueType.XFINITY ) )
			{
				yield return do_series_intro( LeagueType.XFINITY, career_progress );
			}
			if ( career_progress.ShouldStartSeriesIntro( LeagueType.CUP ) )
			{
				yield return do_series_intro( LeagueType.CUP, career_progress );
			}
		}

		private IEnumerator do_headlines_intro( LeagueType league, ICareerProgress career_progress )
		{
			yield return update_paint_job( false, league );
			EventId eventId = career_progress.GetCurrentEventDay().todaysEvent.id;
			var news_headlines = new Career_NewsHeadlinesHandler( league, eventId );
			yield return MachUIWindowManager.DoScreen( news_headlines, maybe_stop_loading_in_transition() );
			// Backing out sets m_state to EXIT, and the START case checks it right after this
			// call. Otherwise the league is marked as intro-started, with lower leagues marked
			// too: CUP also marks XFINITY and TRUCK, and XFINITY marks TRUCK.
			if ( news_headlines.GetReturnValue().actionToExit == HandlerAction.HA_BACK )
			{
				m_state = STATE.EXIT;
			}
			else
			{
				career_progress.NotifySeriesIntroStarted( league );
				if ( league == LeagueType.XFINITY || league == LeagueType.CUP )
				{
					career_progress.NotifySeriesIntroStarted( LeagueType.TRUCK );
				}
				if ( league == LeagueType.CUP )
				{
					career_progress.NotifySeriesIntroStarted( LeagueType.XFINITY );
				}
			}
		}

		private IEnumerator do_series_intro( LeagueType league, ICareerProgress career_progress )
		{
			// The paint job is refreshed without the real car. The skippable intro movie plays,
			// and the league is then marked as intro-started.
			yield return update_paint_job( false, league );
			yield return BaseSingleton<MoviePlayer>.Instance.PlayFullscreenMovie( MovieLibrary.GetCareerSeriesIntroName(league), MoviePlayer.PlaybackFlags.ALLOW_SKIP );
			career_progress.NotifySeriesIntroStarted( league );
		}

		private IEnumerator run_agent_series_intro( LeagueType series )
		{
			// Shows the league call-to-action agent screen for the series, then yields the handler
			// itself.
			var agentParams = new Career_AgentParams();
			agentParams.agentState = Career_AgentHandler.AgentState.LEAGUE_CALL_TO_ACTION;
			agentParams.league = series;
			var agentHandler = new Career_AgentHandler( HandlerAction.HA_PRESENT, agentParams, false );

			yield return MachUIWindowManager.DoScreen( agentHandler );
			yield return agentHandler;
		}

		private void report_post_season_status( PostSeasonStatus pss )
		{
		}

		private bool should_fake_season()
		{
			// This is the QA fake season button that allows the player to jump to post season
			return false;
		}
	}

}
