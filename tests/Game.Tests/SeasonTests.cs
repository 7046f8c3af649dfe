using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.TrackData;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The season model the modes rest on: a championship season from content raced by the
    /// simulated race model, its standings, points, playoffs and end, and the rolling season.
    /// </summary>
    [Collection("Player")]
    public class SeasonTests
    {
        private static void run(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator inner)
                {
                    run(inner);
                }
            }
        }

        /// <summary>A championship of the league's first season begun in slot 0 and made current, as the runner does.</summary>
        private static ISeasonProgress begin_cup_championship()
        {
            Boot.Start();
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CHAMPIONSHIP);
            IChampionship champ = GSProxy.gameState.GetChampionship();
            ISeasonInfo season = GameDataManager.GetLeagueData().seasonList[0];
            ISelectedDriverInfo driver = GSProxy.gameState.GetSelectedDrivers()[0];
            run(champ.BeginChampionship(0, season.id, driver.base_persona_id, driver.appearance_id));
            run(champ.SetCurrentChampionship(0));
            GSProxy.gameState.GetTrackSettingsData().enableStages = TrackSettingsConfig.EnableStagesType.ENABLED;
            return GSProxy.gameState.GetSeasonProgress();
        }

        /// <summary>The current event raced by the sim race, its results submitted and committed as the game does.</summary>
        private static ISPParticipantRaceResults[] sim_race(ISeasonProgress season)
        {
            IRosterGenerator roster = new SimpleRosterGenerator();
            ISimRaceModel race = new SimpleSimRaceModel(season, roster.CreateRosterWithPlayers(season));
            ISPParticipantRaceResults[] results = race.GetResults();
            IStandingsResultsHandler standings = GSProxy.gameState.GetStandingsResultsHandler();
            standings.SubmitRaceResults(results);
            standings.CommitRaceResults(race.GetRaceResultsHandler());
            return results;
        }

        [Fact]
        public void ChampionshipSeasonRacedBySimRaceStandsOnPointsThenPlayoffsAndFinishes()
        {
            ISeasonProgress season = begin_cup_championship();
            ISeasonProgressViewModel vm = GSProxy.gameState.GetSeasonProgressViewModel();
            Assert.Equal(LeagueType.CUP, season.GetSeasonInfo().leagueType);
            Assert.Equal(4, season.GetSeasonInfo().seasonEventList.Count);
            List<ParticipantId> order = season.GetAllParticipantSeasonInfo().Select(p => p.participantId).ToList();

            // The regular season, three events: each finisher's schedule points plus stage
            // points; most points first, then most wins, then the better last finish.
            Dictionary<ParticipantId, int> points = order.ToDictionary(id => id, id => 0);
            Dictionary<ParticipantId, int> wins = order.ToDictionary(id => id, id => 0);
            Dictionary<ParticipantId, int> playoff = order.ToDictionary(id => id, id => 0);
            Dictionary<ParticipantId, int> last = order.ToDictionary(id => id, id => 0);
            List<ParticipantId> regular = null;
            for (int e = 0; e < 3; ++e)
            {
                Assert.Equal(e, season.GetCurrentEventIdx());
                Assert.False(vm.IsChaseActive());
                foreach (ISPParticipantRaceResults r in sim_race(season))
                {
                    points[r.participantId] += SeasonProgress.GetSchedulePointsForPosition(r.finishPos) + r.stagePoints;
                    wins[r.participantId] += r.finishPos == 0 ? 1 : 0;
                    playoff[r.participantId] += (r.finishPos == 0 ? 5 : 0) + r.stagesWon;
                    last[r.participantId] = r.finishPos;
                }
                Assert.Equal(0, vm.GetEventResults(e)[0].finishPos);
                regular = order.OrderByDescending(id => points[id]).ThenByDescending(id => wins[id]).ThenBy(id => last[id]).ToList();
                if (e < 2)
                {
                    SPParticipantStandingsDisplayRow[] standings = vm.GetPointsSortedStandings();
                    Assert.Equal(regular, standings.Select(r => r.participantId));
                    Assert.Equal(regular.Select(id => points[id]), standings.Select(r => r.championshipPoints));
                    Assert.Equal(Enumerable.Range(0, order.Count), standings.Select(r => r.pointsPos));
                }
            }

            // Then the playoff bracket of four: race winners first, then the most points, each
            // on 2000 plus playoff points (5 a win, 1 a stage win, and 15, 10, 8, 7 for the
            // first four of the regular season); the others keep their points and are out.
            Assert.True(vm.IsChaseActive());
            Assert.Equal(4, vm.GetCurrentBracketParticipantCount());
            List<ParticipantId> members = regular.Where(id => wins[id] > 0).Concat(regular.Where(id => wins[id] == 0)).Take(4).ToList();
            int[] bonus = { 15, 10, 8, 7, 6, 5, 4, 3, 2, 1 };
            SPParticipantStandingsDisplayRow[] bracket = vm.GetBracketSortedStandings();
            Assert.Equal(members.OrderBy(id => id.value), bracket.Take(4).Select(r => r.participantId).OrderBy(id => id.value));
            for (int i = 0; i < bracket.Length; ++i)
            {
                ParticipantId id = bracket[i].participantId;
                Assert.Equal(i, bracket[i].bracketPos);
                Assert.Equal(i < 4 ? 2000 + playoff[id] + bonus[regular.IndexOf(id)] : points[id], bracket[i].championshipPoints);
                Assert.Equal(i < 4, bracket[i].playoffPointEligible);
            }

            // The final event ends the season; the champion is the first of the bracket.
            sim_race(season);
            Assert.True(season.IsSeasonFinished());
            Assert.Equal(4, season.GetCurrentEventIdx());
            bracket = vm.GetBracketSortedStandings();
            Assert.Contains(bracket[0].participantId, members);
            Assert.True(bracket.Take(4).All(r => r.championshipPoints > 2000) && bracket.Skip(4).All(r => r.championshipPoints < 2000));
            ISeasonProgressPlayerViewModel player = GSProxy.gameState.GetSeasonProgressPlayerViewModel();
            Assert.Equal(bracket.First(r => r.participantId == season.GetPlayerParticipantId()).bracketPos, player.GetBracketPos());

            ChampionshipPeekStats header = GSProxy.gameState.GetChampionship().PeekAtChampionshipStats(0);
            Assert.True(header.isSeasonFinished);
            Assert.Equal(4, header.currentEvent);
        }

        [Fact]
        public void SimRaceGivesEachCarOnePlaceItsStagePointsAndThePrizeCut()
        {
            ISeasonProgress season = begin_cup_championship();
            IEventInfo e = season.GetSeasonInfo().seasonEventList[0].eventInfo;
            IRosterGenerator roster = new SimpleRosterGenerator();
            ISimRaceModel race = new SimpleSimRaceModel(season, roster.CreateRosterWithPlayers(season));
            ISPParticipantRaceResults[] results = race.GetResults();
            int n = results.Length;
            Assert.Equal(9, n);

            // A stage pays 10 to its winner down to 1 for tenth; the sim race runs a stage before
            // each of the event's three stage ends, then the final.
            Assert.Equal(new[] { 10, 9, 1, 0, 0 }, new[] { 0, 1, 9, 10, 30 }.Select(StagePointsHelper.GetPointsForPlace));
            Assert.Equal(Enumerable.Range(0, n), results.Select(r => r.finishPos).OrderBy(p => p));
            Assert.Equal(Enumerable.Range(0, n), results.Select(r => r.startPos).OrderBy(p => p));
            Assert.Equal(3 * Enumerable.Range(0, n).Sum(StagePointsHelper.GetPointsForPlace), results.Sum(r => r.stagePoints));
            Assert.Equal(3, results.Sum(r => r.stagesWon));
            int laps = TrackSettingsConfig.GetRaceLengthInfo(GSProxy.gameState.GetTrackSettingsData().raceLength).GetLapCountForEvent(e.id).aMain;
            Assert.All(results, r => Assert.Equal(laps, r.lapsCompleted));
            Assert.Equal(laps, results.Sum(r => r.lapsLed));
            // The prize goes to the top 25: the whole field here; in a field three times as
            // big, the places after 25th go without.
            Assert.All(results, r => Assert.Equal(1, r.eliminationStage));
            List<CarEntry> big = roster.CreateRosterWithPlayers(season);
            big = big.Concat(big).Concat(big).ToList();
            ISimRaceModel big_race = new SimpleSimRaceModel(season, big);
            Assert.Equal(Enumerable.Range(0, 27).Select(p => p < 25 ? 1 : 0), big_race.GetResults().OrderBy(r => r.finishPos).Select(r => r.eliminationStage));

            // The race's results handler holds the same order and the player's place.
            RaceResultsHandler handler = race.GetRaceResultsHandler();
            Assert.Equal(e.id, handler.EventId);
            for (int place = 0; place < n; ++place)
            {
                Assert.Equal(place, handler.GetResult(place).pos);
                Assert.Equal(results.Single(r => r.finishPos == place).participantId, handler.GetResult(place).passport.participant_id);
            }
            int player_place = results.Single(r => r.participantId == season.GetPlayerParticipantId()).finishPos;
            Assert.Equal(player_place, handler.GetPlayerResult().RecentFinishPlace);
            Assert.Equal(1, handler.GetPlayerResult().GetRacesIncrease());
            Assert.Equal(player_place == 0 ? 1 : 0, handler.GetPlayerResult().GetWinsIncrease());
            Assert.Equal(player_place, handler.GetResultByParticipantId(season.GetPlayerParticipantId()).pos);
            Assert.Equal(-1, handler.GetResultByParticipantId(new ParticipantId("NOBODY")).pos);
        }

        [Fact]
        public void RollingSeasonAddsTheLastFourOfFiveRacesAndDropsWhoeverSitsOneOut()
        {
            Boot.Start();
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.QUICK_RACE);
            IRollingSeasonTracker t = GSProxy.gameState.GetRollingSeasonTracker();
            ParticipantId p1 = ParticipantId.QUICKRACE_PLAYER_ID[0];
            ParticipantId p2 = ParticipantId.QUICKRACE_PLAYER_ID[1];
            TrackId track = GameDataManager.GetLeagueData().eventList[0].track.id;

            // Player 1 places 1st to 6th in six races; player 2 races only the first.
            for (int race = 0; race < 6; ++race)
            {
                t.StartAddingResults();
                t.AddResult(p1, track, race, null);
                if (race == 0)
                {
                    t.AddResult(p2, track, 1, null);
                    t.FinishAddingResults();
                    Assert.Equal(40, t.GetTotalPoints(p1));
                    Assert.Equal(35, t.GetTotalPoints(p2));
                    continue;
                }
                t.FinishAddingResults();
            }

            // The last five races are kept (2nd to 6th); with five, the oldest of them no longer counts.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, t.GetList(p1).Select(ev => ev.Place));
            Assert.Equal(34 + 33 + 32 + 31, t.GetTotalPoints(p1));
            Assert.All(t.GetList(p2), ev => Assert.Null(ev));
        }
    }
}
