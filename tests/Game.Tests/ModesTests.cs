using System.Collections.Generic;
using System.Reflection;
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.Globals;
using DORNEMEX.GameState;
using DORNEMEX.UI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The quick race, championship and challenge modes as a user runs them from the main menu.
    /// </summary>
    [Collection("Player")]
    public class ModesTests
    {
        private static bool is_open(string screen)
        {
            foreach (AMachScreen s in MachUIWindowManager.GetOpenScreens())
            {
                if (s.GetType().Name == screen && s.gameObject.activeInHierarchy)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The keys pressed, then frames until the screen is open and has taken its place: a
        /// screen takes no keys while it comes on, and the driver screens come on once the UI
        /// car shows the driver's car.
        /// </summary>
        private static void press_until_open(string screen, params KeyCode[] keys)
        {
            Boot.Press(keys);
            Boot.RunUntil(() => is_open(screen) && !ui_car_busy(), 300);
            Boot.Frames(90);
        }

        private static bool ui_car_busy()
        {
            return (bool)typeof(UICar).GetField("m_is_actively_setting_car_appearance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UICar.Instance);
        }

        /// <summary>Frames until the race day shows the named overlay and takes keys.</summary>
        private static void until_overlay(string name, int max_frames = 300)
        {
            Boot.RunUntil(() => OverlaySys.GetGlobal() != null && OverlaySys.GetGlobal().GetCurrentOverlay() != null
                && OverlaySys.GetGlobal().GetCurrentOverlay().GetName() == name && InputSys.Global().IsUIEnabled(), max_frames);
            Boot.Frames(30);
        }

        /// <summary>The program started and its main menu up, as the host has it before the first key.</summary>
        private static void start()
        {
            Boot.Start();
            DORNEMEXOptionsHub.GetGlobal()?.Destroy();
            Boot.RunUntil(() => is_open("Common_GridMainMenu"), 300);
            Boot.Frames(90);
        }

            [Fact]
        public void ChampionshipStartsOnItsSeasonHomeAndShowsItsStandings()
        {
            start();

            press_until_open("Championship_MachChampionshipSelection", KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
            press_until_open("Championship_TypePopup", KeyCode.Return);
            press_until_open("Common_MachDriverSelection", KeyCode.Return);
            press_until_open("Championship_MachSeasonHome", KeyCode.Return);

            ISeasonProgress season = GSProxy.gameState.GetSeasonProgress();
            Assert.Equal(GSProxy.GameMode.CHAMPIONSHIP, GSProxy.GetCurrentGameMode());
            Assert.Equal(LeagueType.CUP, season.GetSeasonInfo().leagueType);
            Assert.Equal(0, season.GetCurrentEventIdx());
            Assert.False(season.IsSeasonFinished());

            press_until_open("Common_SeasonStandings", KeyCode.E);
        }

        [Fact]
        public void AChallengeOfThePackPickedIsRacedAndTickedOnItsList()
        {
            start();

            // The main menu hides its Challenges entry: the mode runs in place of the main-menu
            // loop, as the entry would start it.
            AppManager app = AppManager.GetAppManagerGameObject().GetComponent<AppManager>();
            app.StopAllCoroutines();
            app.StartCoroutine(new ChallengeRunner().Run());
            Boot.RunUntil(() => is_open("Challenge_MachSourceSelection"), 300);
            Boot.Frames(90);
            press_until_open("Challenge_MachSelection", KeyCode.Return);

            Assert.Equal(GSProxy.GameMode.CHALLENGES, GSProxy.GetCurrentGameMode());
            Assert.Equal("Standard Challenges", GSProxy.gameState.GetScenarioManager().GetCurrentPack().packName);

            // The first challenge (a top ten of nine cars) raced to its end is completed: back on
            // the list its card is ticked and the pack's count goes up as it comes on.
            Boot.Press(KeyCode.Return);
            until_overlay("RaceDayRace", 3000);
            Boot.Press(KeyCode.Return);
            // 5 laps of Pine Valley and a caution at half distance.
            until_overlay("RaceResults", 9000);
            Boot.Press(KeyCode.Return);
            until_overlay("EventOver");
            press_until_open("Challenge_MachSelection", KeyCode.Return);
            Assert.True(GSProxy.gameState.GetScenarioManager().IsScenarioCompleted(GSProxy.gameState.GetScenarioManager().GetCurrentPack().id, 0));
            string shown = CareerPlay.Shown();
            Assert.Contains("REPLAY CHALLENGE", shown);
            Assert.Contains(MachStyleSupplier.challengePackCompleteNumberFont + 1 + MachStyleSupplier.challengePackTotalNumberFont + " / 3", shown);

            // Backing out goes to the pack picker, then out of challenges.
            press_until_open("Challenge_MachSourceSelection", KeyCode.Escape);
            Boot.Press(KeyCode.Escape);
            Boot.RunUntil(() => !is_open("Challenge_MachSourceSelection"), 300);
        }

        private static AMachScreen screen(string name)
        {
            return MachUIWindowManager.GetOpenScreens().Find(s => s.GetType().Name == name);
        }

        [Fact]
        public void QuickRaceChoicesSetTheLeagueAndDriverAndBackingOutLeavesTheMode()
        {
            start();
            press_until_open("Common_MachLeagueSelection", KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Return);
            press_until_open("Common_MachDriverSelection", KeyCode.RightArrow, KeyCode.Return);
            Assert.Equal(LeagueType.XFINITY, LeagueManager.Instance.GetCurrentLeagueInfo().leagueType);

            // The driver picked is kept for the league and the player.
            Boot.Press(KeyCode.DownArrow);
            IPersona picked = screen("Common_MachDriverSelection").GetValue<IPersona>("GetSelectedPayload");
            CarAppearanceId car = screen("Common_MachDriverSelection").GetValue<CarAppearanceId>("GetSelectedCarAppearance");
            press_until_open("Common_MachTrackSelection", KeyCode.Return);
            ISelectedDriverInfo kept = GSProxy.gameState.GetSelectedDrivers().GetForLeague(LeagueType.XFINITY, 0);
            Assert.Equal(picked.id, kept.base_persona_id);
            Assert.Equal(car, kept.appearance_id);

            // Backing out goes through the driver and league screens to the main menu.
            press_until_open("Common_MachDriverSelection", KeyCode.Escape);
            press_until_open("Common_MachLeagueSelection", KeyCode.Escape);
            press_until_open("Common_GridMainMenu", KeyCode.Escape);
            Assert.Equal(GSProxy.GameMode.MAIN_MENU, GSProxy.GetCurrentGameMode());
        }

        [Fact]
        public void ChampionshipSlotIsContinuedWhereItWasLeftRenewedOnceFinishedOrDeleted()
        {
            start();
            press_until_open("Championship_MachChampionshipSelection", KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
            press_until_open("Championship_TypePopup", KeyCode.Return);
            press_until_open("Common_MachDriverSelection", KeyCode.Return);
            press_until_open("Championship_MachSeasonHome", KeyCode.Return);
            ISeasonProgress season = GSProxy.gameState.GetSeasonProgress();

            // Leaving the home keeps the championship in its slot, no longer current.
            IChampionship champ = GSProxy.gameState.GetChampionship();
            press_until_open("Championship_MachChampionshipSelection", KeyCode.Escape);
            Assert.Null(GSProxy.gameState.GetSeasonProgress());
            Assert.True(champ.SaveContainsDataForChampionship(0));
            ChampionshipPeekStats header = champ.PeekAtChampionshipStats(0);
            Assert.Equal(season.GetSeasonInfo().id, header.seasonInfo.id);
            Assert.Equal(0, header.currentEvent);
            Assert.False(header.isSeasonFinished);

            // Picking it again continues the same season, without the season picker.
            press_until_open("Championship_MachSeasonHome", KeyCode.Return);
            Assert.Same(season, GSProxy.gameState.GetSeasonProgress());

            // Its regular season raced by the sim race (results handed in as a race does), the
            // last event raced from the home: after its schedule update the home shows the season
            // finished and its standings the champion first. The slot then offers a new season.
            for (int e = 0; e < 3; ++e)
            {
                IRosterGenerator roster = new SimpleRosterGenerator();
                ISimRaceModel race = new SimpleSimRaceModel(season, roster.CreateRosterWithPlayers(season));
                GSProxy.gameState.GetStandingsResultsHandler().SubmitRaceResults(race.GetResults());
                GSProxy.gameState.GetStandingsResultsHandler().CommitRaceResults(race.GetRaceResultsHandler());
            }
            GSProxy.gameState.GetTrackSettingsData().raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_0;
            RaceDayTests.press_until_overlay(KeyCode.Return, "RaceDayPractice", 600);
            RaceDayTests.press_until_overlay(KeyCode.Y, "RaceDayQualify");
            RaceDayTests.press_until_overlay(KeyCode.Y, "RaceDayRace");
            RaceDayTests.press_until_overlay(KeyCode.Return, "InGameRace");
            RaceDayTests.until_overlay("RaceResults", 15000);
            RaceDayTests.press_until_overlay(KeyCode.Return, "EventOver");
            Player.PressKey(KeyCode.Return);
            Boot.RunUntil(() => is_open("Championship_MachSeasonHome"), 1500);
            Boot.Frames(90);
            Assert.True(season.IsSeasonFinished());
            press_until_open("Common_SeasonStandings", KeyCode.E);
            string champion = GSProxy.gameState.GetSeasonProgressViewModel().GetBracketSortedStandings()[0].driverName;
            Assert.True(screen("Common_SeasonStandings").GetComponentInChildren<MachResultsVerticalMenuController>().IsVisible("1." + champion));
            press_until_open("Championship_MachChampionshipSelection", KeyCode.Escape);
            Assert.True(champ.PeekAtChampionshipStats(0).isSeasonFinished);
            press_until_open("Championship_TypePopup", KeyCode.Return);

            // Deleting it, once confirmed, empties the slot.
            Boot.Press(KeyCode.Escape);
            Boot.RunUntil(() => !is_open("Championship_TypePopup"), 300);
            Boot.Frames(90);
            press_until_open("MachPopup", KeyCode.Y);
            Boot.Press(KeyCode.Return);
            Boot.Frames(60);
            Assert.False(champ.SaveContainsDataForChampionship(0));
        }
    }
}
