using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.AudioSystem;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Globals;
using DORNEMEX.Types;
using DORNEMEX.UI;
using DORNEMEX.UI.MachUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The race day: a race entered from a runner, from its options to its results, and the rules
    /// it rests on.
    /// </summary>
    [Collection("Player")]
    public class RaceDayTests
    {
        private class Runner : MonoBehaviour
        {
        }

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

        private static string overlay()
        {
            OverlaySys os = OverlaySys.GetGlobal();
            return os == null || os.GetCurrentOverlay() == null ? null : os.GetCurrentOverlay().GetName();
        }

        /// <summary>
        /// Frames until the race day shows the named overlay and takes keys (not while the screen
        /// fades in from the front end), then a key's wait.
        /// </summary>
        internal static void until_overlay(string name, int max_frames = 3000)
        {
            Boot.RunUntil(() => overlay() == name && InputSys.Global().IsUIEnabled(), max_frames);
            Boot.Frames(30);
        }

        internal static void press_until_overlay(KeyCode key, string name, int max_frames = 3000)
        {
            Player.PressKey(key);
            until_overlay(name, max_frames);
        }

        /// <summary>
        /// The program started, a quick race picked on the main menu and its front end done, as the
        /// quick race runner leaves it when it enters a race: the race entered through DoRace for
        /// the current league's event, with the given track settings.
        /// </summary>
        private static SimpleUIRaceEntryHandler enter_race(Action<TrackSettings.Data> settings, int event_idx = 0)
        {
            Boot.Start();
            Boot.RunUntil(() => is_open("Common_GridMainMenu"), 300);
            Boot.Press(KeyCode.DownArrow);
            // The race keys must reach the race day only, as when a runner is racing.
            AppManager.GetAppManagerGameObject().GetComponent<AppManager>().StopAllCoroutines();
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.QUICK_RACE);
            GSProxy.gameState.GetQuickRace().SetPlayerCount(1);
            settings(GSProxy.gameState.GetTrackSettingsData());
            IEventInfo ev = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueDataProvider().eventList[event_idx];
            SimpleUIRaceEntryHandler handler = new SimpleUIRaceEntryHandler();
            new GameObject("runner").AddComponent<Runner>().StartCoroutine(UIRaceEntryPoint.DoRace(handler, ev));
            until_overlay("RaceDayPractice", 600);
            return handler;
        }

        private static void press_until_open(string screen, params KeyCode[] keys)
        {
            Boot.Press(keys);
            Boot.RunUntil(() => is_open(screen), 300);
            Boot.Frames(90);
        }

        [Fact]
        public void AQuickRaceRunsPracticeQualifyingAndTheRaceAndItsResultCounts()
        {
            Boot.Start();
            Boot.RunUntil(() => is_open("Common_GridMainMenu"), 300);
            Boot.Frames(90);
            press_until_open("Common_MachLeagueSelection", KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Return);
            press_until_open("Common_MachDriverSelection", KeyCode.Return);
            press_until_open("Common_MachTrackSelection", KeyCode.Return);
            GSProxy.gameState.GetTrackSettingsData().raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_0;
            press_until_overlay(KeyCode.Return, "RaceDayPractice", 600);
            Assert.Equal(GSProxy.GameMode.QUICK_RACE, GSProxy.GetCurrentGameMode());
            Assert.Equal("Pine Valley", DORNEMEXOptionsHub.GetGlobal().GetEventInfo().track.trackName);

            // Practice runs until the player ends it from the pause menu.
            press_until_overlay(KeyCode.Return, "InGamePractice");
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            Assert.Equal(PhysType.RaceMode.RM_PRACTICE, PhysDLL.GetRaceMode());
            Assert.True(gm.GetTimeRemaining() > 0f);
            press_until_overlay(KeyCode.Space, "PausePractice");
            press_until_overlay(KeyCode.X, "PracticeResults");

            press_until_overlay(KeyCode.Return, "RaceDayQualify");
            press_until_overlay(KeyCode.Return, "InGameQualify");
            until_overlay("QualifyResults");
            PhysType.DetailedQualifyResult q;
            PhysDLL.QMGetQualifyResult(out q, gm.GetPlayerCar(0));
            Assert.True(q.is_valid);

            press_until_overlay(KeyCode.Return, "RaceDayRace");
            press_until_overlay(KeyCode.Return, "InGameRace");
            until_overlay("RaceResults");
            Assert.Equal(PhysType.RaceFlag.RF_CHECKERED, gm.GetRaceFlag());
            Assert.Equal(3, gm.GetDeityMessage().leader_lap);

            // The plain race finishes in grid order: the player where qualifying put it.
            RaceResultsHandler results = DORNEMEXOptionsHub.GetGlobal().GetRaceResultsHandler();
            Assert.Equal(CarList.GetGlobal().GetRacingCarCount(), results.GetResultCount());
            Assert.Equal(q.place - 1, results.GetPlayerResult().RecentFinishPlace);

            press_until_overlay(KeyCode.Return, "EventOver");
            Player.PressKey(KeyCode.Return);
            Boot.RunUntil(() => is_open("Common_MachTrackSelection"), 600);

            // The quick race's record of the track counts the race.
            TrackRecord record = GSProxy.playerState.GetTrackRecord(LeagueType.CUP, results.TrackId, 0);
            Assert.Equal(1, record.races);
            Assert.True(RaceDayExit.HasLeftTrack);
        }

        // The race day's audio on the physics stand-in: the crowd plays, the fader holds it back on
        // the menus and lets it all in once the race is under way; the cars shift as they leave the
        // grid; the announcer calls the race from its green flag through its last lap to the
        // player's finish.
        [Fact]
        public void TheFaderAndTheAnnouncerFollowTheRace()
        {
            using (LogCapture log = new LogCapture())
            {
                enter_race(s => s.raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_0);
                Assert.Equal(DORNEMEXOverlayAudioFader.CROWD_VOLUME_NOT_RACING, DORNEMEXCrowdSoundController.GetCrowdVolume());
                press_until_overlay(KeyCode.Y, "RaceDayQualify");
                press_until_overlay(KeyCode.Y, "RaceDayRace");
                press_until_overlay(KeyCode.Return, "InGameRace");
                Assert.Equal(DORNEMEXOverlayAudioFader.CROWD_VOLUME_RACING, DORNEMEXCrowdSoundController.GetCrowdVolume());
                until_overlay("RaceResults");
                Assert.Contains("[FMOD] start event:/Track/Crowd ", log.Text);
                int race = log.Text.IndexOf("race starts");
                Assert.True(race >= 0 && log.Text.IndexOf("Shift on bus:", race) > race);

                List<string> calls = log.Lines("[FMOD] start event:/Placeholder/Announcer/").ConvertAll(l => l.Split(' ')[2].Substring("event:/Placeholder/Announcer/".Length));
                int green = calls.IndexOf("AN_GREEN_FLAG");
                int last_lap = calls.IndexOf("AN_LAST_LAP");
                Assert.True(green >= 0 && green < last_lap && last_lap < calls.IndexOf("AN_RACE_FINISH"), string.Join(" ", calls));
            }
        }

        [Fact]
        public void AChampionshipRaceScoresItsStagesAndItsFinishInTheStandings()
        {
            Boot.Start();
            Boot.RunUntil(() => is_open("Common_GridMainMenu"), 300);
            Boot.Frames(90);
            press_until_open("Championship_MachChampionshipSelection", KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
            press_until_open("Championship_TypePopup", KeyCode.Return);
            press_until_open("Common_MachDriverSelection", KeyCode.Return);
            press_until_open("Championship_MachSeasonHome", KeyCode.Return);
            TrackSettings.Data settings = GSProxy.gameState.GetTrackSettingsData();
            settings.raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_0;
            settings.enableStages = TrackSettingsConfig.EnableStagesType.ENABLED;
            press_until_overlay(KeyCode.Return, "RaceDayPractice", 600);

            press_until_overlay(KeyCode.Y, "RaceDayQualify");
            press_until_overlay(KeyCode.Y, "RaceDayRace");
            press_until_overlay(KeyCode.Return, "InGameRace");
            // A yellow at the end of each of the first two stages (laps 1 and 2 of 3).
            for (int stage = 1; stage <= 2; ++stage)
            {
                until_overlay("Caution");
                Assert.Equal(stage, JalvoTixMaster.GetGlobal().GetDeityMessage().leader_lap);
                press_until_overlay(KeyCode.Y, "InGameRace");
            }
            until_overlay("RaceResults");

            // The plain race keeps its order from the start, so each stage ended in the order the
            // race finished in: the stage points are twice those of the finishing place.
            RaceResultsHandler results = DORNEMEXOptionsHub.GetGlobal().GetRaceResultsHandler();
            IStageResultHandler stages = GSProxy.gameState.GetStageResultHandler();
            int player_pos = results.GetPlayerResult().RecentFinishPlace;
            ParticipantId player = GSProxy.gameState.GetSeasonProgress().GetPlayerParticipantId();
            Assert.Equal(2 * StagePointsHelper.GetPointsForPlace(player_pos), stages.FindTotalAccruedStagePoints(player));
            Assert.Equal(2, stages.FindTotalStageWins(results.GetResult(0).passport.participant_id));

            press_until_overlay(KeyCode.Return, "EventOver");
            Player.PressKey(KeyCode.Return);
            Boot.RunUntil(() => RaceDayExit.HasLeftTrack && OverlaySys.GetGlobal() == null, 300);
            Boot.Frames(60);

            // The standings hold the event: its results, and each driver's points for the finish
            // and the stages.
            ISeasonProgress season = GSProxy.gameState.GetSeasonProgress();
            ISeasonProgressViewModel vm = GSProxy.gameState.GetSeasonProgressViewModel();
            Assert.Equal(1, season.GetCurrentEventIdx());
            SPParticipantResultDisplayRow[] event_results = vm.GetEventResults(0);
            Assert.Equal(results.GetResultCount(), event_results.Length);
            foreach (SPParticipantResultDisplayRow r in event_results)
            {
                Assert.Equal(results.GetResultByParticipantId(r.participantId).pos, r.finishPos);
                Assert.Equal(SeasonProgress.GetSchedulePointsForPosition(r.finishPos) + 2 * StagePointsHelper.GetPointsForPlace(r.finishPos), r.points);
            }
            SPParticipantStandingsDisplayRow leader = vm.GetPointsSortedStandings()[0];
            Assert.Equal(results.GetResult(0).passport.participant_id, leader.participantId);
            Assert.Equal(1, leader.winTotal);
        }

        [Fact]
        public void TheOptionsHubBuildsTheEnginesOptionsFromTheEventAndTheTrackSettings()
        {
            enter_race(s =>
            {
                s.raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_1;
                s.enableStages = TrackSettingsConfig.EnableStagesType.ENABLED;
                s.flag = TrackSettingsConfig.FlagSettingsType.ALL_FLAGS_STRICT_YELLOWS;
                s.damage = TrackSettingsConfig.DamageSettings.FULL_DAMAGE;
                s.wearFactor = TrackSettingsConfig.WearFactorType.WEAR_3X;
            });

            DORNEMEXOptionsHub hub = DORNEMEXOptionsHub.GetGlobal();
            Assert.Equal("Pine Valley", hub.GetEventInfo().track.trackName);
            Assert.Equal(LeagueType.CUP, hub.GetLeague());

            // 10% of the event's 60 laps; the event has no heats or B main, which run the least.
            PhysType.GameOptions go = hub.MakePhysicsGameOptions();
            Assert.Equal(6, go.race_laps);
            Assert.Equal(2, go.heat_laps);
            Assert.Equal(2, go.b_main_laps);
            Assert.Equal(PhysType.Rules.FLAGS_ALL_STRICT_YELLOWS, go.rules);
            Assert.Equal(PhysType.DamageMode.DM_FULL, go.damage_mode);
            Assert.Equal(3f, go.physics_wear_factor);
            Assert.Equal(PhysType.FieldType.FT_SIP_OPPS, go.field_type);
            Assert.Equal(PhysType.AIStrength.AI_CUSTOM, go.ai_strength);
            Assert.Equal(hub.GetTrackRatingController().GetEffectiveRating(), go.ai_custom_strength);

            // The event's stage ends (laps 20 and 40 of 60) scaled to the 6 laps, zero-based; the
            // engine runs the same three stages.
            PhysType.StageConfiguration sc = hub.GetStageConfiguration();
            Assert.Equal(3, sc.stage_cnt);
            Assert.Equal(1, sc.end_lap[0]);
            Assert.Equal(3, sc.end_lap[1]);
            PhysType.StageStatus st = new PhysType.StageStatus();
            PhysDLL.StageGetStatus(st);
            Assert.Equal(3, st.stage_cnt);

            // The race day's car data: the league's chassis, the track's physics for the league.
            DORNEMEXProviderManager pm = DORNEMEXProviderManager.GetGlobal();
            Assert.Equal("Asparagus", pm.GetTrackname());
            Assert.Equal(12.6f + 3f, pm.GetTrackPhysicsTable().spotter_time_to_beat, 3);
        }

        /// <summary>
        /// The rear blend of the player's car a few frames after a hard hit on its rear, as the
        /// engine reports a contact to the car's body.
        /// </summary>
        private static float rear_dent_after_a_hit()
        {
            Rigidbody rb = DORNEMEXPhysXProvider.GetGlobal().GetRigidBody(JalvoTixMaster.GetGlobal().GetPlayerCar(0));
            DORNEMEX.CarManager.CarBlender cb = rb.GetComponentInChildren<DORNEMEX.CarManager.CarBlender>();
            Transform t = cb.transform;
            ContactPoint contact = new ContactPoint(t.localToWorldMatrix.MultiplyPoint(new Vector3(0f, 0.5f, -3.2f)), t.forward);
            Player.CallMessage(rb.GetComponent<DORNEMEX.CarManager.CarCollisionNotifier>(), "OnCollisionEnter",
                new Collision(t.TransformDirection(new Vector3(0f, 0f, 14500f)), new[] { contact }));
            Boot.Frames(5);
            return cb.DebugGetBlendForSphere(DORNEMEX.CarManager.CarBlendShape.REAR, DORNEMEX.CarManager.CarDamageLevel.MEDIUM);
        }

        // The race's damage option reaches the cars' bodies at its start: a hit dents the car in
        // a race with damage, and none in the next race, without.
        [Fact]
        public void TheRacesDamageOptionGoesToTheCarsBodies()
        {
            enter_race(s => s.damage = TrackSettingsConfig.DamageSettings.FULL_DAMAGE);
            Assert.True(rear_dent_after_a_hit() > 0f);
            enter_race(s => s.damage = TrackSettingsConfig.DamageSettings.NO_DAMAGE);
            Assert.Equal(0f, rear_dent_after_a_hit());
        }

        // At the track the race cameras carry the post effects, set up each frame from their
        // settings on the renderer: the fog goes into the camera's opaque pass until it is
        // turned off, the antialiasing jitters the camera.
        [Fact]
        public void TheRaceCamerasRunTheirPostEffectsFromTheirSettings()
        {
            enter_race(s => { });
            Camera cam = RaceCameras.RaceCameraPackage.Instance.GetCamera(0);
            Assert.NotNull(RaceCameras.RaceCameraPackage.Instance.GetCamera(1).GetComponent<PostFX>());
            UnityEngine.Rendering.CommandBuffer opaque = Array.Find(cam.GetCommandBuffers(UnityEngine.Rendering.CameraEvent.BeforeImageEffectsOpaque),
                b => b.name == "DORNEMEX Opaque Image Effects");
            Assert.Contains("BeginSample Fog", opaque.commands);
            Assert.True(cam.useJitteredProjectionMatrixForTransparentRendering);

            cam.GetComponent<PostFX>().GetSettings().fog.enabled = false;
            Boot.Frames(1);
            Assert.DoesNotContain("BeginSample Fog", opaque.commands);
        }

        [Fact]
        public void ACautionBringsThePlayerInForAPitStopAndCanBeSkipped()
        {
            enter_race(s =>
            {
                s.raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_1;
                s.flag = TrackSettingsConfig.FlagSettingsType.ALL_FLAGS;
            });
            // Y goes on to the next session: to qualifying, then (qualifying completed) to the race.
            press_until_overlay(KeyCode.Y, "RaceDayQualify");
            press_until_overlay(KeyCode.Y, "RaceDayRace");
            press_until_overlay(KeyCode.Return, "InGameRace");

            // The field takes the yellow at half distance, the leader on its third lap.
            until_overlay("Caution", 3000);
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            Assert.Equal(PhysType.RaceFlag.RF_YELLOW, gm.GetRaceFlag());
            Assert.Equal(3, gm.GetDeityMessage().leader_lap);

            // Pit road opens a few seconds into the caution; the crew's tasks go to the engine.
            Boot.Frames(400);
            int car = gm.GetPlayerCar(0);
            press_until_overlay(KeyCode.Return, "PitStop");
            NHostData.PitTasks tasks;
            DORNEMEXProviderManager.GetGlobal().GetPitTasksProvider().Get(out tasks, 0);
            Assert.Equal(NHostData.PitFuel.PIT_FUEL_FULL, tasks.fuel);
            Assert.Equal(NHostData.PitTires.PIT_TIRES_FOUR, tasks.tires);
            PhysType.LCarPitStopStatus ps;
            PhysDLL.LMPhysicsGetPitStopStatus(out ps, car);
            Assert.NotEqual(PhysType.PitStopStatus.Inactive, ps.status);

            until_overlay("Caution", 1200);
            PhysType.YFLeaderboard lb;
            PhysDLL.YFGetLeaderboard(out lb);
            Assert.Contains(lb.e, e => e.car == car && e.action_summary == PhysType.YellowFlagCarActionSummary.Pitted);

            // Y skips the rest of the caution: green again, the race goes on.
            press_until_overlay(KeyCode.Y, "InGameRace");
            Assert.Equal(PhysType.RaceFlag.RF_GREEN, gm.GetRaceFlag());
        }

        private class Passports : ICarPassportListSupplier
        {
            public readonly List<CarPassport> list = new List<CarPassport>();

            public CarPassport GetPassport(int car)
            {
                return list[car];
            }

            public int GetRacingCarCount()
            {
                return list.Count;
            }
        }

        [Fact]
        public void ResultsListTheFinishersByPlaceThenTheCarsStillRunning()
        {
            Passports passports = new Passports();
            for (int i = 0; i < 4; ++i)
            {
                passports.list.Add(new CarPassport(new PersonaId(), new ParticipantId("C" + i), CarAppearanceId.INVALID_ID));
            }
            CRecordProvider rec = new CRecordProvider();
            NHostData.IRecordProvider engine = rec;
            engine.NotifyNewContest(PhysType.RaceMode.RM_RACE, 4);
            for (int lap = 1; lap <= 3; ++lap)
            {
                engine.NotifyNewLap(2, lap, 20f, 0);
                engine.NotifyLapLed(2, lap);
                engine.NotifyNewLap(0, lap, 20.5f, 1);
                engine.NotifyNewLap(3, lap, 21f, 2);
            }
            engine.NotifyNewLap(1, 1, 30f, 3);
            engine.NotifyCarFinished(2, 0, 0, 60f);
            engine.NotifyCarFinished(3, 2, 0, 63f);
            engine.NotifyCarFinished(0, 1, 0, 61.5f);
            rec.ConsolidateRaceResults();

            RaceResultsHandler h = new RaceResultsHandler(null, null, null);
            PlayerRaceResult.PRInput input = new PlayerRaceResult.PRInput();
            input.car = 0;
            h.NotifyRaceFinished(passports, rec, input, new NHostData.DamageReport());

            int[] cars = { 2, 0, 3, 1 };
            Assert.Equal(4, h.GetResultCount());
            for (int place = 0; place < cars.Length; ++place)
            {
                Assert.Equal(cars[place], h.GetResult(place).car);
                Assert.Equal(place, h.GetResult(place).pos);
            }
            Assert.Equal(3, h.GetResult(0).laps_led);
            Assert.Equal(2, h.GetResult(3).laps_down);
            Assert.Equal(61.5f, h.GetResultByParticipantId(new ParticipantId("C0")).race_time);
            Assert.Equal(-1, h.GetResultByParticipantId(new ParticipantId("C9")).pos);

            // The player's place counts a race; the best place is the best of the event's races.
            Assert.Equal(1, h.GetPlayerResult().RecentFinishPlace);
            Assert.Equal(1, h.GetPlayerResult().GetRacesIncrease());
            Assert.Equal(0, h.GetPlayerResult().GetWinsIncrease());
            input.car = 1;
            h.NotifyRaceFinished(passports, rec, input, new NHostData.DamageReport());
            Assert.Equal(3, h.GetPlayerResult().RecentFinishPlace);
            Assert.Equal(1, h.GetPlayerResult().BestFinishPlace);
        }
    }
}
