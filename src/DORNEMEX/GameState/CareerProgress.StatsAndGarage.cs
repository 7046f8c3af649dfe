/*
 * Implements the career-progress interface's activation and teardown, career statistics totals,
 * and the garage operations the player performs on team facilities, as explicit interface members
 * on a partial class. Activate resets history and status collections and then drives
 * prepare_season. Deactivate tears down managers, displays and the TeamDataLibrary singleton. Most
 * garage members look up the league's TeamFacility in m_current_team_facility_bundle and either
 * convert its chassis, departments or car parts into display objects, or charge or credit money
 * through the player-state controller. Both the facility bundle and m_career_player_state must be
 * populated, and the league must be resolvable in the bundle, before these members are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.Game;
using DORNEMEX.Types;
using DORNEMEX.UI;
using UnityEngine;

namespace DORNEMEX.GameState
{
	public partial class CareerProgress : ICareerProgress, IStandingsResultsHandler, IParticipantAngerCoordinator
	{
		//------------------------------------------------------------------------
		IEnumerator ICareerProgress.Activate( IGameDataProvider game_data_provider, LeagueType start_league )
		{
			// The load-from-save and create-manager flags tell prepare_season to restore from a
			// save and to build the team manager and hot seat scheduler, instead of assuming they
			// already exist.
			PrepareSeasonParams prepareSeasonParams = new PrepareSeasonParams();
			prepareSeasonParams.gameDataProvider = game_data_provider;
			prepareSeasonParams.shouldLoadFromSave = true;
			prepareSeasonParams.shouldCreateTeamManagerAndHotSeatScheduler = true;
            prepareSeasonParams.nextSeasonVehicle = new LeagueBundle<CarAppearanceId>();
			prepareSeasonParams.startLeague = start_league;
			TeamDataLibrary teamLibrary = new TeamDataLibrary( game_data_provider.customTeamLogoList );
			// These collections are replaced with empty ones before prepare_season runs, so it
			// starts from no seen intros, no historic seasons, no post-season status and no recent
			// sponsors.
			m_has_seen_series_intro = new LeagueBundle<bool>();
			m_historic_seasons = new HistoricSeasonBundle();
			m_post_season_league_status = new LeagueBundle<PostSeasonStatus>();
			m_recent_sponsors_achieved = new List<RecentlyEarnedSponsor>();
			// Yielding the prepare_season enumerator hands it to whatever drives this coroutine,
			// so activation only finishes once season preparation has been stepped through.
			yield return prepare_season( prepareSeasonParams );
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.Deactivate()
		{
			// The snapshot is taken before disconnect_view_models and before any field below is
			// cleared, so it is read while the managers and facilities it may draw on are still
			// set.
			CareerProgressState state_bundle = get_career_progress_state();
			disconnect_view_models();

			m_career_series_managers = null;
			m_team_manager = null;
			m_hot_seat_scheduler = null;
			m_relation_manager = null;

			// The offer and result displays are reset while their references are still held; the
			// fields themselves are nulled further down, and reversing that order would leave the
			// resets with nothing to act on.
			reset_offer_displays();
            reset_result_displays();

			// The player state gets a fresh empty instance rather than null, so the field still
			// holds an object after deactivation.
			m_career_player_state = new CareerPlayerState();
			m_season_weeks = null;
			// -1 lies outside any valid index, so no week counts as current until a new season
			// sets it.
			m_current_week_idx = -1;
			
			m_incentive_factory = null;
			m_upgrades = null;

			// Historic seasons also get a new empty bundle rather than null, unlike most fields
			// here.
			m_historic_seasons = new HistoricSeasonBundle();

			m_sim_result_display = null;
			m_race_result_display = null;
			m_hot_seat_result_display = null;
			m_incentive_result_display = null;
			m_special_invite_display = null;
			m_offer = null;
			m_hot_seat_offer_display = null;
			m_incentive_offer_display = null;

            m_upgrades = null;
            m_incidents_this_race = null;
			m_current_team_facility_bundle = null;
			m_paused_team_facilities = null;
			// CleanUp has to run while the reference is still held; nulling the field first would
			// make this call throw.
			m_sponsor_manager.CleanUp();
			m_sponsor_manager = null;
			m_tweet_manager = null;
			m_team_pick_scheduler = null;
			m_has_new_team_pick = null;
			m_post_season_league_status = null;
			m_has_seen_series_intro = null;
			m_tutorial_manager = null;
			m_recent_sponsors_achieved = null;

			// The static TeamDataLibrary instance is torn down last, after every field that may
			// refer to team data has been dropped.
			TeamDataLibrary.Instance.Destroy();
		}
		
		//------------------------------------------------------------------------
		bool ICareerProgress.IsActivated()
		{
			return is_activated();
		}

		//------------------------------------------------------------------------
		IEnumerator ICareerProgress.SkipToPostSeason()
		{
			yield break;
		}

		//------------------------------------------------------------------------
		void ICareerProgress.FakeRace()
		{
			fake_race();
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalWins()
		{
			// Career-wide totals are the sum of the per-league helper over the three leagues
			// listed; a league with no races contributes 0 to the sum.
			return calc_wins_in_league(LeagueType.CUP) + calc_wins_in_league(LeagueType.XFINITY) + calc_wins_in_league(LeagueType.TRUCK);
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalChampionshipWins()
		{
			return calc_championship_wins_in_league(LeagueType.CUP) + calc_championship_wins_in_league(LeagueType.XFINITY) + calc_championship_wins_in_league(LeagueType.TRUCK);
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalTop5s()
		{
			return calc_top5s_in_league(LeagueType.CUP) + calc_top5s_in_league(LeagueType.XFINITY) + calc_top5s_in_league(LeagueType.TRUCK);
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalTop10s()
		{
			return calc_top10s_in_league(LeagueType.CUP) + calc_top10s_in_league(LeagueType.XFINITY) + calc_top10s_in_league(LeagueType.TRUCK);
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalTop20s()
		{
			return calc_top20s_in_league(LeagueType.CUP) + calc_top20s_in_league(LeagueType.XFINITY) + calc_top20s_in_league(LeagueType.TRUCK);
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalPoleQualifies()
		{
			return calc_pole_qualifies_in_league(LeagueType.CUP) + calc_pole_qualifies_in_league(LeagueType.XFINITY) + calc_pole_qualifies_in_league(LeagueType.TRUCK);
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalLapsCompleted()
		{
			return calc_laps_completed_in_league(LeagueType.CUP) + calc_laps_completed_in_league(LeagueType.XFINITY) + calc_laps_completed_in_league(LeagueType.TRUCK);
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalLapsLed()
		{
			return calc_laps_led_in_league(LeagueType.CUP) + calc_laps_led_in_league(LeagueType.XFINITY) + calc_laps_led_in_league(LeagueType.TRUCK);
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalRaces()
		{
			return calc_races_in_league(LeagueType.CUP) + calc_races_in_league(LeagueType.XFINITY) + calc_races_in_league(LeagueType.TRUCK);
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalWinsInLeague( LeagueType league )
		{
			// The per-league members forward straight to the same helpers the career totals add
			// up, so a career total always equals the sum of these three per-league results.
			return calc_wins_in_league( league );
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalChampionshipWinsInLeague( LeagueType league )
		{
				return calc_championship_wins_in_league( league );
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalTop5sInLeague( LeagueType league )
		{
			return calc_top5s_in_league( league );
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalTop10sInLeague( LeagueType league )
		{
			return calc_top10s_in_league( league );
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalTop20sInLeague( LeagueType league )
		{
			return calc_top20s_in_league( league );
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalPoleQualifiesInLeague( LeagueType league )
		{
			return calc_pole_qualifies_in_league( league );
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalLapsCompletedInLeague( LeagueType league )
		{
			return calc_laps_completed_in_league( league );
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalLapsLedInLeague( LeagueType league )
		{
			return calc_laps_led_in_league( league );
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcTotalRacesInLeague( LeagueType league )
		{
			return calc_races_in_league( league );
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.SetRaceChassis( LeagueType league, int bay_idx, TeamChassisType chassis_type )
		{
			// The chassis choice is stored through set_race_chassis for the given league and bay.
			set_race_chassis( league, bay_idx, chassis_type );
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.UpdateChassisForRace()
		{
			// Recomputing upgrades is what applies the chosen chassis to the upcoming race.
			update_upgrades();
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.AutoPickRaceChassis( LeagueType league, int bay_idx )
		{
			// Auto-pick reuses the chassis type get_race_chassis_type reports, so it takes no
			// selection of its own and simply stores the current one for this league and bay.
			set_race_chassis( league, bay_idx, get_race_chassis_type() );
		}
		
		//------------------------------------------------------------------------
		TeamChassisType ICareerProgress.GetRaceChassis()
		{
			return get_race_chassis_type();
		}
		
		//------------------------------------------------------------------------
		ChassisDisplay[] ICareerProgress.GetAllChassis( LeagueType league, int bay_idx )
		{
			ICareerPlayerStateController career_player_state_ctrl = m_career_player_state;
			ICareerPlayerState career_player_state = m_career_player_state;
			TeamChassis[]				team_chassis_array;

			// In the hot seat league the chassis come from the hot seat itself and bay_idx is
			// ignored; every other league reads the chassis of that bay in the player's facility.
			if ( career_player_state.PlayerIsInHotSeatLeague() && league == career_player_state.GetHotSeatLeague() )
			{
				IHotSeat hot_seat = career_player_state_ctrl.GetHotSeat();
				team_chassis_array= hot_seat.allChassis;
			}
			else
			{
				TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
				team_chassis_array = team_facility.GetAllChassis( bay_idx );
			}

			// convert to display chassis type
			ChassisDisplay[] display_chassis= new ChassisDisplay[team_chassis_array.Length];
			// The display array has the same length and order as the source array, so index i in
			// both refers to the same chassis.
			for ( int i=0; i<team_chassis_array.Length; i++ )
			{
				display_chassis[i] = new ChassisDisplay( team_chassis_array[i] );
			}

			return display_chassis;
		}

		//------------------------------------------------------------------------
		ChassisDisplay[] ICareerProgress.GetAllTrackAdjustedChassis( LeagueType league, int bay_idx, EventId event_id )
		{
			ISeasonInfo			active_season_info= m_career_series_managers.GetByLeague( league).GetSeasonProgress().GetSeasonInfo();
			// The event is found by id in the active season's event list for the league.
			IEventInfo			event_info= active_season_info.seasonEventList.Find( e => e.eventInfo.id == event_id ).eventInfo;

			ICareerPlayerState				player_state= m_career_player_state;
			ICareerPlayerStateController	player_state_ctrl= m_career_player_state;
			// Hot seat applies only when the requested league is the player's hot seat league; in
			// any other league the facility bay is used even while the player holds a hot seat
			// elsewhere.
			bool							is_hot_seat= player_state.PlayerIsInHotSeatLeague() && player_state.GetHotSeatLeague() == league;

			IHotSeat						hot_seat= player_state_ctrl.GetHotSeat();
			// The facility is looked up before the hot seat choice is made, so GetByLeague must
			// succeed for the league even on the hot seat path.
			TeamFacility					team_facility= m_current_team_facility_bundle.GetByLeague( league );
			// A hot seat league with no hot seat object gives an empty array, so the result is a
			// zero-length display array instead of a failure.
			TeamChassis[]					team_chassis_array= is_hot_seat ? ( hot_seat !=null ? hot_seat.allChassis : new TeamChassis[0] ) : team_facility.GetAllChassis( bay_idx );

			// convert to display chassis type
			ChassisDisplay[]				display_chassis= new ChassisDisplay[team_chassis_array.Length];
			for ( int i=0; i<team_chassis_array.Length; i++ )
			{
				// Each display pairs the base chassis with its track-adjusted copy from
				// AdjustChassisByTrack, so the screen can show both for the same event.
				TeamChassis				track_adjusted_chassis= TeamFacility.AdjustChassisByTrack( team_chassis_array[i], event_info, league );
				display_chassis[i] = new ChassisDisplay( team_chassis_array[i], track_adjusted_chassis );
			}

			return display_chassis;
		}

		//------------------------------------------------------------------------
		int ICareerProgress.GetChassisCountMax()
		{
			// The maximum chassis count is the constant 1 for every league, the same cap
			// UpgradeChassis relies on when it reads the first chassis of a bay.
			return 1;
		}

		//------------------------------------------------------------------------
		int ICareerProgress.GetChassisCount( LeagueType league, int bay_idx )
		{
			return m_current_team_facility_bundle.GetByLeague( league ).GetChassisCount( bay_idx );
		}

		//------------------------------------------------------------------------
		ChassisDisplay[] ICareerProgress.GetAllPurchaseableChassis( LeagueType league, int bay_idx )
		{
			// Only the chassis the facility reports as purchasable for this bay are listed,
			// converted one to one into display objects.
			TeamChassis[] team_chassis_array= m_current_team_facility_bundle.GetByLeague( league ).GetAllPurchasableChassis( bay_idx );

			// convert to display chassis type
			ChassisDisplay[] display_chassis= new ChassisDisplay[team_chassis_array.Length];
			for ( int i=0; i<team_chassis_array.Length; i++ )
			{
				display_chassis[i] = new ChassisDisplay( team_chassis_array[i] );
			}

			return display_chassis;
		}
		
		//------------------------------------------------------------------------
		ChassisDisplay[] ICareerProgress.GetAllInitialPurchaseableChassis( LeagueType league )
		{
			// The list comes from the league's static chassis types, not from the current
			// facility, so it works before the player owns any chassis.
			TeamChassisType[]		chassis_types= TeamDataLibrary.GetStaticDataByLeague( league ).leagueChassisTypes;
			ChassisDisplay[]		chassis_array= new ChassisDisplay[chassis_types.Length];
			for ( int i= 0; i < chassis_types.Length; ++i )
			{
				// Each entry is a new chassis of that type with all five numeric constructor
				// arguments set to 0, giving a zeroed preview of the type.
				TeamChassis		chassis= new TeamChassis( 0, 0, 0, 0, 0, chassis_types[i] );
				chassis_array[i]= new ChassisDisplay( chassis );
			}

			return chassis_array;
		}
		
		//------------------------------------------------------------------------
		TeamChassisType ICareerProgress.GetPreferredChassisType( LeagueType league, IEventInfo event_info )
		{
			// The preferred chassis for an event is decided entirely by TeamFacility's static rule
			// for the league.
			return TeamFacility.GetPreferredChassisType( league, event_info );
		}

		//------------------------------------------------------------------------
		List<ITrackInfo> ICareerProgress.GetTracksByPreferredChassisType( LeagueType league, TeamChassisType chassis_type )
		{
			ISeasonProgress active_season_progress = m_career_series_managers.GetByLeague( league ).GetSeasonProgress();
			ISeasonInfo active_season_info= active_season_progress.GetSeasonInfo();
			List<ITrackInfo> tracks= new List<ITrackInfo>();

			for ( int i= 0; i < active_season_info.seasonEventList.Count; ++i )
			{
				IEventInfo event_info= active_season_info.seasonEventList[i].eventInfo;
				// Contains keeps each track once, in order of first appearance; for example,
				// events at tracks A, B and A that all prefer the chassis give the list A, B.
				if ( TeamFacility.IsChassisPreferredByTrack( league, event_info, chassis_type ) && !tracks.Contains( event_info.track ) )
				{
					tracks.Add( event_info.track );
				}
			}
			return tracks;
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.GetBayCount( LeagueType league )
		{
			return m_current_team_facility_bundle.GetByLeague( league ).GetBayCount();
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.GetPlayerBayIndex( LeagueType league )
		{
			// The player's own bay index within the league facility, for use as bay_idx in the
			// other members.
			return m_current_team_facility_bundle.GetByLeague( league ).GetPlayerBayIdx();
		}

		//------------------------------------------------------------------------
		FacilityDisplay ICareerProgress.GetFacility( LeagueType league )
		{
			// The display object wraps the live facility for the league.
			return new FacilityDisplay( m_current_team_facility_bundle.GetByLeague( league ) );
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.GetFacilityUpgradeCost( LeagueType league )
		{
			return m_current_team_facility_bundle.GetByLeague( league ).GetFacilityUpgradeCost();
		}

		//------------------------------------------------------------------------
		void ICareerProgress.UpgradeFacility( LeagueType league, int bay_idx, TeamChassisType chassis_to_add )
		{
			ICareerPlayerState			career_player_state= m_career_player_state;
			ICareerPlayerStateController career_player_state_ctrl = m_career_player_state;
			TeamFacility team_facility= m_current_team_facility_bundle.GetByLeague( league );
			// The cost is read before UpgradeFacility runs, so it is the price of the facility as
			// it stood before the upgrade.
			int cost = team_facility.GetFacilityUpgradeCost();
			career_player_state_ctrl.RemoveMoney( cost );

			// The upgrade adds chassis_to_add to the given bay as part of the facility upgrade.
			team_facility.UpgradeFacility( bay_idx, chassis_to_add );
		}

		//------------------------------------------------------------------------
		int ICareerProgress.GetInitialFacilityUgradeCost( LeagueType league )
		{
			// The initial cost comes from a static rule for the league and needs no current
			// facility.
			return TeamFacility.GetInitialFacilityUpgradeCost( league );
		}

		//------------------------------------------------------------------------
		int ICareerProgress.GetDepartmentQualityMax( LeagueType league, int bay_idx, TeamDepartmentType department_type )
		{
			TeamDepartment department = m_current_team_facility_bundle.GetByLeague( league ).GetDepartment( bay_idx, department_type);
			// The limit returned is the department's chassisQualityMax, the cap the department
			// puts on chassis quality.
			return department.chassisQualityMax;
		}
		
		//------------------------------------------------------------------------
		DepartmentDisplay ICareerProgress.GetDepartment( LeagueType league, int bay_idx, TeamDepartmentType department_type )
		{
			TeamDepartment department = m_current_team_facility_bundle.GetByLeague( league ).GetDepartment( bay_idx, department_type);
			return new DepartmentDisplay( department );
		}
		
		//------------------------------------------------------------------------
		DepartmentDisplay[] ICareerProgress.GetAllDepartments( LeagueType league, int bay_idx )
		{
			// One display object is built per department in the bay, in the same order as the
			// facility returns them.
			TeamDepartment[] department_array = m_current_team_facility_bundle.GetByLeague( league ).GetDepartments( bay_idx );
			
			// convert to display departments
			DepartmentDisplay[] display_departments = new DepartmentDisplay[department_array.Length];
			for( int i=0; i<department_array.Length; i++ )
			{
				display_departments[i] = new DepartmentDisplay( department_array[i] );
			}
			
			return display_departments;
		}

		//------------------------------------------------------------------------
		void ICareerProgress.UpgradeDepartment( LeagueType league, int bay_idx, TeamDepartmentType department_type, int upgrade_to_level )
		{
			ICareerPlayerState			career_player_state= m_career_player_state;
			ICareerPlayerStateController career_player_state_ctrl = m_career_player_state;
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			// The cost is computed for the jump from the current level to upgrade_to_level, and is
			// read before the upgrade changes that level.
			int cost = team_facility.GetCostToUpgradeDepartment( bay_idx, department_type, upgrade_to_level );
			career_player_state_ctrl.RemoveMoney( cost );
			team_facility.UpgradeDepartment( bay_idx, department_type, upgrade_to_level );
		}

		//------------------------------------------------------------------------
		int[] ICareerProgress.GetUpgradeDepartmentCostTable( LeagueType league )
		{
			// Both tables come from the league's facility; the first holds department upgrade
			// costs and the second the chassis quality cap per department level.
			return m_current_team_facility_bundle.GetByLeague( league ).GetUpgradeDepartmentCostTable();
		}

		//------------------------------------------------------------------------
		int[] ICareerProgress.GetDepartmentQualityMaxTable( LeagueType league )
		{
			return m_current_team_facility_bundle.GetByLeague( league).GetDepartmentLevelChassisMaxTable();
		}

		//------------------------------------------------------------------------
		BayWorkPlanDisplay ICareerProgress.GetCurrentBayWorkPlan( LeagueType league, int bay_idx )
		{
			ICareerPlayerState				career_player_state= m_career_player_state;

			// Current bay work is only available to player's teams
			return career_player_state.PlayerIsInLeague( league ) ? m_current_team_facility_bundle.GetByLeague( league ).CreateBayWorkPlanDisplay( bay_idx ) : null;
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.InstallCarPart( LeagueType league, int bay_idx, TeamDepartmentType department, CarPartId car_part_id )
		{
			// Installing a part assigns it to the department in this bay through the facility's
			// AssignEmployee.
			m_current_team_facility_bundle.GetByLeague( league ).AssignEmployee( bay_idx, department, car_part_id );
		}

		//------------------------------------------------------------------------
		void ICareerProgress.UninstallCarPart( LeagueType league, int bay_idx, CarPartId car_part_id )
		{
			// Uninstalling reverses the assignment through UnassignEmployee, identified by part id
			// alone.
			m_current_team_facility_bundle.GetByLeague( league ).UnassignEmployee( bay_idx, car_part_id );
		}

		//------------------------------------------------------------------------
		void ICareerProgress.DoBayWork( LeagueType league, int bay_idx )
		{
			// Runs the bay's pending work through the facility.
			m_current_team_facility_bundle.GetByLeague( league ).DoWork( bay_idx );
		}

		//------------------------------------------------------------------------
		void ICareerProgress.UpgradeChassis( LeagueType league, int bay_idx, TeamDepartmentType department, int amount )
		{
			// The chassis type is read from the first chassis in the bay, so a bay with no chassis
			// would fail here; with a cap of one chassis per bay that first entry is the bay's
			// only one.
			TeamChassisType type = m_current_team_facility_bundle.GetByLeague( league ).GetAllChassis( bay_idx )[0].type;
			m_current_team_facility_bundle.GetByLeague( league ).UpgradeChassis( bay_idx, type, department, amount );
		}
		
		//------------------------------------------------------------------------
		bool ICareerProgress.WorkCanBeStarted( LeagueType league, int bay_idx )
		{
			ICareerPlayerState				career_player_state= m_career_player_state;
			// Garage work cannot be started in the hot seat league, whatever the facility's work
			// plans hold.
			bool							is_hot_seat= career_player_state.PlayerIsInHotSeatLeague() && career_player_state.GetHotSeatLeague() == league;
			if ( is_hot_seat )
			{
				return false;
			}

			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			WorkPlanNode[] work_plan_nodes = team_facility.GetWorkPlans( bay_idx );
			for(int i=0; i<work_plan_nodes.Length; i++)
			{
				// Work can start as soon as one plan node is assigned and not yet done; for
				// example, nodes with assigned/done of true/true and true/false give true, while
				// no nodes at all give false.
				if(work_plan_nodes[i].isAssigned &&
				work_plan_nodes[i].workDone == false)
				{
					return true;
				}
			}
				
			return false;
		}
		
		//------------------------------------------------------------------------
		bool ICareerProgress.HasUndoneWork( LeagueType league, int bay_idx )
		{
			ICareerPlayerState				career_player_state= m_career_player_state;
			bool							is_hot_seat= career_player_state.PlayerIsInHotSeatLeague() && career_player_state.GetHotSeatLeague() == league;
			// In the hot seat league this reports no undone work, so the garage never asks the
			// player to finish work there.
			if ( is_hot_seat )
			{
				return false;
			}

			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			CarPart[] all_parts = team_facility.GetAllCarParts( bay_idx );
			for(int i=0; i<all_parts.Length; i++)
			{
				// Any part whose work is incomplete makes the result true; a bay with no parts
				// gives false.
				if(!team_facility.HasCarPartCompletedWork(bay_idx, all_parts[i].id))
				{
					return true;
				}
			}
			
			return false;
		}
		
		//------------------------------------------------------------------------
		bool ICareerProgress.HasDoneSomeWork( LeagueType league, int bay_idx )
		{
			ICareerPlayerState				career_player_state= m_career_player_state;
			bool							is_hot_seat= career_player_state.PlayerIsInHotSeatLeague() && career_player_state.GetHotSeatLeague() == league;
			// In the hot seat league this reports true, the opposite default to HasUndoneWork, so
			// the hot seat counts as having done its work.
			if ( is_hot_seat )
			{
				return true;
			}

			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			CarPart[] all_parts = team_facility.GetAllCarParts( bay_idx );
			for(int i=0; i<all_parts.Length; i++)
			{
				// One part with completed work is enough; a bay with no parts gives false.
				if(team_facility.HasCarPartCompletedWork(bay_idx, all_parts[i].id))
				{
					return true;
				}
			}
			
			return false;
		}

		//------------------------------------------------------------------------
		int	ICareerProgress.GetCarPartCountMax( LeagueType league, int bay_idx )
		{
			// The bay's part cap comes from the facility's employee count cap.
			return m_current_team_facility_bundle.GetByLeague( league ).GetEmployeeCountCap( bay_idx );
		}

		//------------------------------------------------------------------------
		CarPartDisplay[] ICareerProgress.GetAllCarParts( LeagueType league, int bay_idx )
		{			
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			CarPart[] part_array = team_facility.GetAllCarParts( bay_idx );

			// convert to display car parts
			CarPartDisplay[] display_parts = new CarPartDisplay[part_array.Length];
			for( int i=0; i<part_array.Length; i++ )
			{
				display_parts[i] = new CarPartDisplay( part_array[i] );
				// The completion flag is set on the display after it is built, from the facility's
				// record for that part in this bay.
				display_parts[i].workComplete = team_facility.HasCarPartCompletedWork( bay_idx, part_array[i].id );
			}
			
			return display_parts;
		}

		//------------------------------------------------------------------------
		InstallableCarPart[] ICareerProgress.GetInstallableCarParts( LeagueType league, int bay_idx, TeamDepartmentType department_type )
		{
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			CarPart[] part_array = team_facility.GetAllCarParts( bay_idx );
			WorkPlanNode[] work_plan_array = team_facility.GetWorkPlans( bay_idx );
			List<InstallableCarPart> installable_parts = new List<InstallableCarPart>();
			// The list is built from work plan nodes, not from the part array, so only parts that
			// have a plan node can appear.
			for(int i=0; i<work_plan_array.Length; i++)
			{
				WorkPlanNode work_node = work_plan_array[i];
				
				// skip parts that have been completed already
				if(work_node.workDone)
				{
					continue;
				}
				
				// The part is looked up in the bay's part array by the node's part id, and nodes
				// whose part belongs to another department are skipped.
				CarPart part = TeamFacility.FindCarPart(part_array, work_node.carPartId);
				if(part.GetPartType() != department_type)
				{
					continue;
				}
				
				InstallableCarPart installable_part = new InstallableCarPart();
				// Installed state, chassis and department come from the work node, while the
				// display data comes from the part.
				installable_part.isInstalled = work_node.isAssigned;
				installable_part.chassis = work_node.chassisType;
				installable_part.department = work_node.departmentType;
				installable_part.carPart = new CarPartDisplay( part );
				
				installable_parts.Add( installable_part );
			}
			
			// sort list so that installed parts go to the top
			installable_parts.Sort( delegate(InstallableCarPart part1, InstallableCarPart part2)
			{
				// A positive result places part1 after part2, so installed entries come after
				// uninstalled ones. Within one group, higher performanceSkill comes first, then
				// higher performanceSkillMax, then names in descending order. For example, two
				// uninstalled parts with skills 30 and 50 sort as 50, then 30.
				if(part1.isInstalled == part2.isInstalled)
				{
					if (part1.carPart.performanceSkill != part2.carPart.performanceSkill)
						return part2.carPart.performanceSkill - part1.carPart.performanceSkill;
					else if (part1.carPart.performanceSkillMax != part2.carPart.performanceSkillMax)
						return part2.carPart.performanceSkillMax - part1.carPart.performanceSkillMax;
					else 
						return part2.carPart.name.CompareTo(part1.carPart.name);
				}
				else if(part1.isInstalled && !part2.isInstalled)
				{
					return 1;
				}
				else if(!part1.isInstalled && part2.isInstalled)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			});
			
			return installable_parts.ToArray();
		}
		
		//------------------------------------------------------------------------
		PurchasableCarPart[] ICareerProgress.GetAllCarPartsToPurchase( LeagueType league, int bay_idx )
		{
			ICareerPlayerStateController				career_player_state_ctrl= m_career_player_state;
			PlayerOwnedTeam								player_owned_team_info= career_player_state_ctrl.GetPlayerOwnedTeamForLeague( league );
			// The sponsor's part discount and discount brand of the player's team in this league
			// are passed through, so prices here match the cost PurchaseCarPart charges.
			return m_current_team_facility_bundle.GetByLeague( league ).GetPartsToPurchase( bay_idx, player_owned_team_info.sponsor.partDiscount, player_owned_team_info.sponsor.discountBrand );
		}

		//------------------------------------------------------------------------
		PurchasableCarPart[] ICareerProgress.GetCarPartsToPurchaseByType( LeagueType league, int bay_idx, TeamDepartmentType department_type )
		{
			ICareerPlayerStateController				career_player_state_ctrl= m_career_player_state;
			PlayerOwnedTeam								player_owned_team_info= career_player_state_ctrl.GetPlayerOwnedTeamForLeague( league );
			return m_current_team_facility_bundle.GetByLeague( league ).GetPartsToPurchaseByType( bay_idx, department_type, player_owned_team_info.sponsor.partDiscount, player_owned_team_info.sponsor.discountBrand );
		}

		//------------------------------------------------------------------------
		PurchasableCarPart[] ICareerProgress.GetInitialCarPartsToPurchase( LeagueType league )
		{
			ICareerPlayerStateController				career_player_state_ctrl= m_career_player_state;
			PlayerOwnedTeam								player_owned_team_info= career_player_state_ctrl.GetPlayerOwnedTeamForLeague( league );
			// The initial list is static per league but still uses the current sponsor's discount.
			return TeamFacility.GetInitialCarPartsToPurchase( league, player_owned_team_info.sponsor.partDiscount, player_owned_team_info.sponsor.discountBrand );
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.PurchaseCarPart(LeagueType league, int bay_idx, CarPartId car_part_id)
		{
			ICareerPlayerStateController				career_player_state_ctrl= m_career_player_state;
			PlayerOwnedTeam								player_owned_team_info= career_player_state_ctrl.GetPlayerOwnedTeamForLeague( league );
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			// The hire cost uses the same sponsor discount as the purchase lists, so the price
			// shown and the price charged agree.
			int cost =  team_facility.CalcEmployeeHireCost( bay_idx, car_part_id, player_owned_team_info.sponsor.partDiscount, player_owned_team_info.sponsor.discountBrand );
			ICareerPlayerState							career_player_state= m_career_player_state;
			// The purchase only happens when money covers the cost; an equal amount is enough, and
			// a shortfall leaves money and the bay unchanged.
			if ( career_player_state.GetMoney() >= cost )
			{
				career_player_state_ctrl.RemoveMoney( cost );
				team_facility.PurchasePart(bay_idx, car_part_id);
				// The award notification is sent after every successful purchase, not only the
				// first.
				AwardManager.NotifyAwardCompleted(AwardType.FIRST_PART_PURCHASE);
			}
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.RepairCarPart( LeagueType league, int bay_idx, TeamDepartmentType department )
		{
			ICareerPlayerState				career_player_state= m_career_player_state;
			TeamFacility					team_facility= m_current_team_facility_bundle.GetByLeague( league );
			CarPart							car_part= team_facility.GetInstalledCarPart( bay_idx, department );
			ICareerPlayerStateController		career_player_state_ctrl= m_career_player_state;
			PlayerOwnedTeam					player_owned_team_info= career_player_state_ctrl.GetPlayerOwnedTeamForLeague( league );
			int								cost= car_part != null ? team_facility.GetRepairCost( bay_idx, car_part.id, player_owned_team_info.sponsor.partDiscount, player_owned_team_info.sponsor.discountBrand ) : 0;

			// Repair needs the cost in hand, as the garage screen checks before it asks. With no
			// part installed the cost is 0 and RepairPart does nothing.
			if ( career_player_state.GetMoney() >= cost )
			{
				team_facility.RepairPart( bay_idx, department );
				career_player_state_ctrl.RemoveMoney(cost);
			}
		}

		//------------------------------------------------------------------------
		int ICareerProgress.CalcRepairCost( LeagueType league, int bay_idx, CarPartId car_part_id )
		{
			ICareerPlayerStateController				career_player_state_ctrl= m_career_player_state;
			PlayerOwnedTeam								player_owned_team_info= career_player_state_ctrl.GetPlayerOwnedTeamForLeague( league );
			// The repair cost uses the sponsor discount of the player's team in this league, the
			// same inputs RepairCarPart uses when charging.
			return m_current_team_facility_bundle.GetByLeague( league ).GetRepairCost( bay_idx, car_part_id, player_owned_team_info.sponsor.partDiscount, player_owned_team_info.sponsor.discountBrand );
		}

		//------------------------------------------------------------------------
		CarPartDisplay ICareerProgress.GetInstalledCarPart( LeagueType league, int bay_idx, TeamDepartmentType department )
		{
			// The installed part for the department is wrapped into a display object without any
			// check here.
			return new CarPartDisplay( m_current_team_facility_bundle.GetByLeague( league ).GetInstalledCarPart( bay_idx, department ) );
		}
		
		//------------------------------------------------------------------------
		CarPartDisplay[] ICareerProgress.GetCarPartsByType( LeagueType league, int bay_idx, TeamDepartmentType department )
		{
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			CarPart[] all_car_part_array = team_facility.GetCarPartsByType( bay_idx, department );
			CarPartDisplay[] all_car_part_display_array = new CarPartDisplay[all_car_part_array.Length];

			for( int i=0; i<all_car_part_array.Length; i++ )
			{
				all_car_part_display_array[i] = new CarPartDisplay( all_car_part_array[i] );
			}

			return all_car_part_display_array;
		}

		//------------------------------------------------------------------------
		CarPartDisplay[] ICareerProgress.GetInstalledCarParts( LeagueType league, int bay_idx )
		{
			List<CarPart> car_part_list = m_current_team_facility_bundle.GetByLeague( league ).GetInstalledCarParts( bay_idx );
			CarPartDisplay[] car_part_display_array = new CarPartDisplay[car_part_list.Count];
			for(int i=0; i<car_part_list.Count; i++)
			{
                // Wings parts in a league whose info has no wings are left as null entries, so
                // indices still line up with the installed parts list and callers must skip nulls.
                if(car_part_list[i].GetPartType() == TeamDepartmentType.TDT_WINGS &&
					!InterfaceSingleton<LeagueManager,ILeagueManager>.Instance.GetLeagueInfo( league ).hasWings )
                {
                    car_part_display_array[i] = null;
                }
                else
                {
                    car_part_display_array[i] = new CarPartDisplay(car_part_list[i]);
                }
			}

			return car_part_display_array;
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.GetTotalPerformance( LeagueType league, int bay_idx )
		{
			// Both performance values come from calculate_performance; the total passes true and
			// the maximum passes false as its third argument.
			return calculate_performance( league, bay_idx, true );
		}

		//------------------------------------------------------------------------
		int ICareerProgress.GetMaxPerformance( LeagueType league, int bay_idx )
		{
			return calculate_performance( league, bay_idx, false );
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.SellCarPart(LeagueType league, int bay_idx, CarPartId car_part_id)
		{
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			// The sell price is read before SellPart changes the bay, so it reflects the part as
			// it stood when sold, and the same amount is then credited to the player.
			int sell_price = team_facility.CalculatePartSellPrice(bay_idx, car_part_id);
			team_facility.SellPart(bay_idx, car_part_id);
			ICareerPlayerStateController career_player_state_ctrl = m_career_player_state;
			career_player_state_ctrl.AddMoney(sell_price);
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.CalculatePartSellPrice(LeagueType league, int bay_idx, CarPartId car_part_id)
		{
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			return team_facility.CalculatePartSellPrice(bay_idx, car_part_id);
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.GetMaxPartCount()
		{
			// The part count limit is the constant 4, independent of league and bay.
			return 4;
		}
		
		//------------------------------------------------------------------------
		void ICareerProgress.TrainEmployee(LeagueType league, int bay_idx, CarPartId car_part_id, TeamDepartmentType department_type, int train_to_skill_level)
		{
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			// The training cost is computed for the jump to train_to_skill_level before
			// TrainEmployee changes the skill.
			int cost = team_facility.CalcCostToTrainSkill(bay_idx, car_part_id, department_type, train_to_skill_level);
			
			ICareerPlayerState			career_player_state= m_career_player_state;
			ICareerPlayerStateController career_player_state_ctrl = m_career_player_state;
			career_player_state_ctrl.RemoveMoney(cost);
            
			team_facility.TrainEmployee(bay_idx, car_part_id, department_type, train_to_skill_level);
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.GetEmployeeTrainingCost(LeagueType league, int bay_idx, CarPartId car_part_id, TeamDepartmentType department_type, int train_to_level)
		{
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );
			return team_facility.CalcCostToTrainSkill(bay_idx, car_part_id, department_type, train_to_level);
		}
				
		//------------------------------------------------------------------------
		PitCrewDisplay ICareerProgress.GetPitCrew( LeagueType league, int bay_idx )
		{
			// The bay's pit crew is wrapped into a display object.
			TeamPitCrew pit_crew = m_current_team_facility_bundle.GetByLeague( league ).GetPitCrew( bay_idx );
			return new PitCrewDisplay( pit_crew );
		}
		
		//------------------------------------------------------------------------
		int ICareerProgress.GetPitCrewTrainingCost( LeagueType league, int bay_idx, PitCrewSkillType skill_type, int train_to_level )
		{
			return m_current_team_facility_bundle.GetByLeague( league ).CalcCostToTrainPitCrew( bay_idx, skill_type, train_to_level );
		}

		//------------------------------------------------------------------------
		void ICareerProgress.TrainPitCrew( LeagueType league, int bay_idx, PitCrewSkillType skill_type, int train_to_level )
		{
			TeamFacility team_facility = m_current_team_facility_bundle.GetByLeague( league );

			// The cost is computed for the jump to train_to_level before training changes the
			// crew's level.
			int cost = team_facility.CalcCostToTrainPitCrew(bay_idx, skill_type, train_to_level);

			ICareerPlayerState career_player_state = m_career_player_state;
			// Training happens only when money covers the cost; an exactly equal balance is
			// enough, and otherwise nothing is charged or trained.
			if(cost <= career_player_state.GetMoney())
			{
				ICareerPlayerStateController career_player_state_ctrl = m_career_player_state;
				career_player_state_ctrl.RemoveMoney(cost);

				team_facility.TrainPitCrew(bay_idx, skill_type, train_to_level);
			}
		}

		//------------------------------------------------------------------------
		DORNEMEX.Game.PitCrewHelper.TimeRange ICareerProgress.GetPitCrew4TireTimeRange(LeagueType league, int speed_level, int accuracy_level)
		{
			// The speed rating is 1 plus the speed equivalent from the speed and accuracy levels;
			// for example, an equivalent of 0.2 gives 1.2.
			float speed_rating = 1f + 1f * calc_pit_crew_speed_equivalent(league, speed_level, accuracy_level);
			// The rating is clamped to at least 0.11, so an equivalent of -0.95, which gives 0.05,
			// is raised to 0.11 before the time range is computed.
			speed_rating = Mathf.Max(speed_rating, 0.11f);
			float accuracy_rating = calc_pit_crew_stat_equivalent(league, accuracy_level);
			// Accuracy is passed as its own stat equivalent, and PitCrewHelper turns both ratings
			// into the approximate four-tire time range.
			return PitCrewHelper.GetApproximateFourTireTimeRange(speed_rating, accuracy_rating);
		}
	}
}
