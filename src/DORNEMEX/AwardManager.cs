/*
 * Turns a finished race's result into platform achievement notifications and then pushes lifetime
 * stats to the platform. CheckForGenericAwards runs the race-count checks, then the win-count
 * checks, then the stats update. Each award check returns early when the result reports no new
 * race or win. Otherwise it reads the cumulative records for player index 0 from
 * GSProxy.playerState across every valid league. Every award goes through NotifyAwardCompleted,
 * which drops MAX and sends nothing while ApplicationState.ShouldReturnToScreen() is true or the
 * game is a trial. Threshold awards are re-sent on every call where their condition holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX.GameState;
using DORNEMEX.TrackData;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using DORNEMEX.Game;
using DORNEMEX.Platform;

namespace DORNEMEX
{
	public static class AwardManager
	{
		/// <summary>
		/// Player slot passed to every playerState query here, so all awards and stats describe the
		/// first player.
		/// </summary>
		private const int PLAYER_IDX = 0;
		public static void NotifyAwardCompleted(AwardType award)
		{
			// MAX only marks the end of the first block of awards; it is no award itself.
			if (award == AwardType.MAX)
			{
				return;
			}

			// Both conditions are read on each call; the platform is notified only when neither
			// returning to a screen nor running a trial.
			bool ret_to = ApplicationState.ShouldReturnToScreen();
			bool trial = GameTrial.IsTrial();
			if (!ret_to && !trial)
			{
				IPlatAchievements achievements = PlatformProxy.platformUserFeatures.GetAchievements();
				achievements.NotifyAchievementCompleted(award);
			}
		}

		public static void CheckForGenericAwards(PlayerRaceResult raceReturn)
		{
			check_for_race_count_awards(raceReturn);
			check_for_win_count_awards(raceReturn);
			update_game_stats();
		}

		private static void check_for_race_count_awards(PlayerRaceResult raceReturn)
		{
			// An increase of zero or less skips both the all-tracks and the full-race checks.
			if (raceReturn.GetRacesIncrease() < 1)
			{
				// Player Did not Race - Quit, Frozen Under all cases(crash too?)
				return;
			}

			// Check Race For All Tracks.
			bool all_tracks_raced = true;
			List<ITrackInfo> track_list = get_all_base_tracks();
			foreach(ITrackInfo ti in track_list)
			{
				bool race_found = false;
				// The delegate ORs over leagues, so a track counts as raced when any valid league
				// has at least one race recorded on it.
				LeagueManager.ForAllValidLeagues(delegate (LeagueType lt) {
					race_found = race_found || GSProxy.playerState.GetTrackRecord(lt, ti.id, PLAYER_IDX).races > 0;
				});

				if (!race_found)
				{
					all_tracks_raced = false;
					// The first unraced track ends the search; if the base list is empty the flag
					// stays true and the award is still sent.
					break;
				}
			}
			if (all_tracks_raced)
			{
				NotifyAwardCompleted(AwardType.RACE_ALL_TRACKS);
			}

			// full race
			TrackSettings.Data trackSettings = GSProxy.gameState.GetTrackSettingsData();
			// Needs track settings to exist and the race length to be full.
			if (trackSettings != null && trackSettings.raceLength == TrackSettingsConfig.RaceLengthType.LENGTH_FULL && raceReturn.GetRacesIncrease() > 0)
			{
				NotifyAwardCompleted(AwardType.COMPLETE_FULL_RACE);
			}
		}

		private static void check_for_win_count_awards(PlayerRaceResult raceReturn)
		{
			if (raceReturn.GetWinsIncrease() < 1)
			{
				// Player Did not Win - Quit, Frozen Under all cases(crash too?)
				return;
			}

			// Test Win Criteria
			int player_wins = GSProxy.playerState.GetPlayerTotalWinsAcrossLeagues(PLAYER_IDX);
			// Thresholds are not exclusive: with 30 total wins this call sends WIN_RACE,
			// WIN_TEN_RACES and WIN_TWENTY_FIVE_RACES.
			if (player_wins >= 1)
			{
				NotifyAwardCompleted(AwardType.WIN_RACE);
			}
			if (player_wins >= 10)
			{
				NotifyAwardCompleted(AwardType.WIN_TEN_RACES);
			}
			if (player_wins >= 25)
			{
				NotifyAwardCompleted(AwardType.WIN_TWENTY_FIVE_RACES);
			}
			if (player_wins >= 50)
			{
				NotifyAwardCompleted(AwardType.WIN_FIFTY_RACES);
			}
			if (player_wins >= 75)
			{
				NotifyAwardCompleted(AwardType.WIN_SEVENTY_FIVE_RACES);
			}
			if (player_wins >= 100)
			{
				NotifyAwardCompleted(AwardType.WIN_ONE_HUNDRED_RACES);
			}
			if (player_wins >= 200)
			{
				NotifyAwardCompleted(AwardType.WIN_TWO_HUNDRED_RACES);
			}

			// Type-based wins...
			int[] num_in_type = new int[(int)TrackData.TrackType.NUM_TRACK_TYPES];
			// Both arrays are indexed by track type: one counts tracks per type, the other counts
			// tracks of that type with at least one win.
			int[] num_wins_in_type = new int[(int)TrackData.TrackType.NUM_TRACK_TYPES];

			// Walks the game's full track list, not only the base-set tracks used by the
			// race-count check.
			ITrackList tracks = GSProxy.gameState.GetGameDataProvider().trackList;
			for (int i = 0; i < tracks.Count; ++i)
			{
				ITrackInfo ti = tracks[i];
				int type_index = (int)ti.trackType;
				// Every dirt variant is counted in the DIRT bucket, so the dirt award needs a win
				// on each dirt-type track.
				if (TrackDataUtil.IsTrackTypeDirt(ti.trackType))
				{
					type_index = (int)TrackData.TrackType.DIRT;
				}

				int wins = 0;
				LeagueManager.ForAllValidLeagues(delegate (LeagueType lt) {
					wins += DORNEMEX.GameState.GSProxy.playerState.GetTrackRecord(lt, ti.id, PLAYER_IDX).wins;
				});

				// A track adds one however many wins it has.
				if (wins > 0)
				{
					num_wins_in_type[type_index] = num_wins_in_type[type_index] + 1;
				}
				num_in_type[type_index] = num_in_type[type_index] + 1;
			}

			// Example: 4 road tracks with wins on 3 gives counts 4 and 3, so the road award is
			// skipped.
			for (int i = 0; i < (int)TrackData.TrackType.NUM_TRACK_TYPES; ++i)
			{
				// A type qualifies only when it has tracks and every one of them has a win.
				if (num_in_type[i] == 0 || num_in_type[i] != num_wins_in_type[i])
				{
					continue;
				}

				TrackData.TrackType tt = (TrackData.TrackType)i;
				// DIRT is tested before the switch; types with no case below send nothing.
				if (i == (int)TrackData.TrackType.DIRT)
				{
					NotifyAwardCompleted(AwardType.WIN_ALL_DIRT_TRACKS);
				}
				else
				{
					switch (tt)
					{
						case TrackData.TrackType.SHORT:
							NotifyAwardCompleted(AwardType.WIN_ALL_SHORT_TRACKS);
							break;
						case TrackData.TrackType.SPEEDWAY:
							NotifyAwardCompleted(AwardType.WIN_ALL_SPEEDWAY_TRACKS);
							break;
						case TrackData.TrackType.SUPERSPEEDWAY:
							NotifyAwardCompleted(AwardType.WIN_ALL_SUPERSPEEDWAY_TRACKS);
							break;
						case TrackData.TrackType.ROAD:
							NotifyAwardCompleted(AwardType.WIN_ALL_ROAD_TRACKS);
							break;
						default:
							break;
					}
				}
			}

			TrackSettings.Data trackSettings = GSProxy.gameState.GetTrackSettingsData();
			if (trackSettings != null && trackSettings.raceLength == TrackSettingsConfig.RaceLengthType.LENGTH_FULL && raceReturn.GetWinsIncrease() > 0)
			{
				NotifyAwardCompleted(AwardType.WIN_FULL_RACE);
			}

		}
		private static void update_game_stats()
		{
			// Stats are skipped only when returning to a screen; this path does not check the
			// trial flag.
			if (ApplicationState.ShouldReturnToScreen())
			{
				return;
			}

			GameYearAgnosticStats stats = GSProxy.playerState.GetGameYearAgnosticStats();
			// Sends lifetime totals, not this race's increases.
			PlatformProxy.platformUserFeatures.GetStats().UpdateStats(stats.races, stats.wins, stats.miles_raced);
		}
		/// <summary>
		/// Gathers each distinct track from the base-set events of every valid league, in order of
		/// first appearance.
		/// </summary>
		private static List<ITrackInfo> get_all_base_tracks()
		{
			List<ITrackInfo> full_track_list = new List<ITrackInfo>();
			LeagueManager.ForAllValidLeagues(delegate (LeagueType series)
			{
				IEventList event_list = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(series).eventList;
				foreach (IEventInfo ei in (IDataList<IEventInfo, EventId>)event_list)
				{
					if (ei.IsEventFromBaseSet() && !full_track_list.Contains(ei.track))
					{
						full_track_list.Add(ei.track);
					}
				}
			});

			return full_track_list;
		}
	}
}
