/*
 * Tests that game state survives a restart, checked through the save files. Boot.Start creates a
 * run directory and returns it, and Boot.Start(dir) restarts the game over that same directory. A
 * typical test changes player state, runs MemCardSystem.Save to its end through run, restarts, and
 * then reads the state back. Cloud files sit under dir/steam/remote and the local copy under
 * dir/persistent/SaveData. The class is in the xUnit "Player" collection, so xUnit does not run it
 * in parallel with other classes of that collection; the game's static state is shared between
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Platform.PC;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Common_GridMainMenu;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.Utility.MemCard;
using Steamworks;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Save and load through the Steam stand-in's cloud files and the local PC copy, awards
    /// reaching Steam achievements, and the DLC unlock checks.
    /// </summary>
    [Collection("Player")]
    public class SaveTests
    {
        /// <summary>
        /// Track-record wins are not stored in this file: the reset test overwrites it and the wins
        /// still load from savedatayear0.dat.
        /// </summary>
        private const string COMMON_FILE = "savedatacommon.dat";

        /// <summary>
        /// Runs a coroutine of the game on the running program until it ends.
        /// </summary>
        private static void run(IEnumerator routine)
        {
            // The flag can only flip after the wrapper resumes from routine, so RunUntil keeps
            // stepping the game until the routine has ended, with 600 as its limit.
            bool done = false;
            DORNEMEXCoroutine.StartCoroutine(then(routine, () => done = true));
            Boot.RunUntil(() => done, 600);
        }

        private static IEnumerator then(IEnumerator routine, Action after)
        {
            yield return routine;
            // Runs once the coroutine runner resumes this wrapper after the yielded routine has
            // finished.
            after();
        }

        private static string cloud_file(string dir, string name)
        {
            return Path.Combine(dir, "steam", "remote", name);
        }

        private static string local_file(string dir, string name)
        {
            return Path.Combine(dir, "persistent", "SaveData", name);
        }

        private static IEventInfo first_cup_event()
        {
            // Takes the first event of the CUP league; every test that reads or writes wins uses
            // this event's track.
            return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(LeagueType.CUP).eventList[0];
        }

        private static TrackRecord first_cup_record()
        {
            // Reads the record for the first event's track at index 0. Tests write to it directly
            // and then compare it after a restart.
            return GSProxy.playerState.GetTrackRecord(LeagueType.CUP, first_cup_event().track.id, 0);
        }

        private static bool achieved(string name)
        {
            bool got;
            SteamUserStats.GetAchievement(name, out got);
            return got;
        }

        /// <summary>
        /// A finished race of one car, the player's, in first place: what the race scene reports.
        /// </summary>
        private class WonRace : ICarPassportListSupplier, IRaceRecordSupplier
        {
            public CarPassport GetPassport(int car) { return null; }
            public int GetRacingCarCount() { return 1; }
            public int GetLapsLedByCar(int car) { return 10; }
            public int GetMostLedLaps() { return 10; }
            /// <summary>
            /// Place 0 is first: the single car wins.
            /// </summary>
            public int GetPlaceByCar(int car) { return 0; }
            public int GetLapsAccruedByCar(int car) { return 10; }
            public int GetLapsDownByCar(int car) { return 0; }
            public float GetRaceTimeByCar(int car) { return 600f; }
            /// <summary>
            /// This is the inverse of GetPlaceByCar. Only place 0 has a car, and every other place
            /// gives -1.
            /// </summary>
            public int GetCarByPlace(int place) { return place == 0 ? 0 : -1; }
        }

        // What the game saves comes back at the next start, from the cloud file or,
        // when that is missing, from the local copy.
        [Fact]
        public void SavedStateSurvivesARestartAndLoadsFromTheLocalCopyWithoutTheCloudFile()
        {
            string dir = Boot.Start();
            // A fresh start already writes the shared file both to the cloud directory and to the
            // local copy.
            Assert.True(File.Exists(cloud_file(dir, COMMON_FILE)));
            Assert.True(File.Exists(local_file(dir, COMMON_FILE)));

            first_cup_record().wins = 3;
            DLCUnlockManager.Instance.SetUnlocked("Persona", "Guest_Driver");
            AwardManager.NotifyAwardCompleted(AwardType.CREATE_CHARACTER);
            // One save covers all three changes: the track record, the unlock and the award.
            run(MemCardSystem.Save());

            // The restart reads the cloud files, since both copies exist.
            Boot.Start(dir);
            Assert.Equal(3, first_cup_record().wins);
            Assert.True(DLCUnlockManager.Instance.IsUnlocked("Persona", "Guest_Driver"));
            Assert.True(achieved("CREATE_CHARACTER"));

            // Deleting every cloud file leaves only the local copy, so the next start has to load
            // from it.
            foreach (string f in Directory.GetFiles(Path.Combine(dir, "steam", "remote")))
            {
                File.Delete(f);
            }
            Boot.Start(dir);
            Assert.Equal(3, first_cup_record().wins);
            Assert.True(DLCUnlockManager.Instance.IsUnlocked("Persona", "Guest_Driver"));
        }

        // A race won goes into the track record and reaches the Steam achievements and
        // stats, as the race runner hands it on; they stay across a restart.
        [Fact]
        public void ARaceWonReachesSteamAchievements()
        {
            string dir = Boot.Start();
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.QUICK_RACE);
            IEventInfo ev = first_cup_event();
            RaceResultsHandler results = new RaceResultsHandler(ev.track.id, ev.id, first_cup_record());
            WonRace race = new WonRace();
            // One WonRace object supplies both the passports and the race record. Car 0 is the
            // player's car.
            results.NotifyRaceFinished(race, race, new PlayerRaceResult.PRInput { car = 0, track_length = 1f }, new NHostData.DamageReport());

            // Applies the result to the game state, so the first cup record reaches 1 win; the
            // check at the end of the test confirms this.
            GSProxy.UpdateRaceCompleteData(results);
            run(MemCardSystem.Save());
            // Awards are checked after the save, from the player's result of this race.
            AwardManager.CheckForGenericAwards(results.GetPlayerResult());

            Assert.True(achieved("WIN_RACE"));
            // A single win is enough here, so every short track this check looks at is the first
            // cup event's track.
            Assert.True(achieved("WIN_ALL_SHORT_TRACKS"));
            Assert.False(achieved("WIN_TEN_RACES"));
            Assert.False(achieved("WIN_ALL_ROAD_TRACKS"));
            // No track of the game is dirt: winning them all means nothing.
            Assert.False(achieved("WIN_ALL_DIRT_TRACKS"));

            Boot.Start(dir);
            Assert.Equal(1, first_cup_record().wins);
            Assert.True(achieved("WIN_RACE"));
            int wins;
            // GetStat returns true when the stat exists. The "wins" stat reads 1 after the
            // restart.
            Assert.True(SteamUserStats.GetStat("wins", out wins));
            Assert.Equal(1, wins);
        }

        [Fact]
        public void AReturnToTheTitleSignsInAgainAndReloadsTheSave()
        {
            Boot.Start();
            first_cup_record().wins = 2;
            run(MemCardSystem.Save());
            // This change comes after the save, so it must be lost when the title screen reloads
            // the save.
            first_cup_record().wins = 6;

            ApplicationState.ReturnToScreen(ApplicationState.ScreenState.TITLE);
            // Waits until the return has been handled, then gives 30 more frames for the sign-in
            // and the main menu to open.
            Boot.RunUntil(() => !ApplicationState.ShouldReturnToScreen(), 600);
            Boot.Frames(30);
            Assert.True(PlatformProxy.hasUserBegun);
            Assert.Equal(2, first_cup_record().wins);
            Assert.Contains(MachUIWindowManager.GetOpenScreens(), s => s is Common_GridMainMenu);
        }

        [Fact]
        public void SaveFilesAreTheSaveTextXoredWithTheKey()
        {
            string dir = Boot.Start();
            byte[] cloud = File.ReadAllBytes(cloud_file(dir, COMMON_FILE));
            // Both copies hold the same bytes.
            Assert.Equal(cloud, File.ReadAllBytes(local_file(dir, COMMON_FILE)));
            // The plain text is not readable in the file.
            Assert.DoesNotContain("PlayerState", Encoding.UTF8.GetString(cloud));

            string key = PCMemCardTransport.GetXORKey();
            for (int i = 0; i < cloud.Length; ++i)
            {
                // XORs each byte with the key character at i modulo the key length; with a key of
                // length 4, byte 5 uses key[1]. XOR is its own inverse, so this same loop both
                // encodes and decodes. Casting back to byte keeps the low 8 bits.
                cloud[i] = (byte)(cloud[i] ^ key[i % key.Length]);
            }
            string text = Encoding.UTF8.GetString(cloud);
            // The decoded text is a JSON object.
            Assert.StartsWith("{", text);
            Assert.Contains("PlayerState", text);
        }

        [Fact]
        public void WithCloudOffOnlyTheLocalCopyIsUsedAndWithCloudOnTheCloudCopyIsRead()
        {
            string dir = Boot.Start();
            first_cup_record().wins = 2;
            run(MemCardSystem.Save());
            // Keeps the cloud file's bytes as they are with 2 wins, for comparison after saving
            // with cloud off.
            byte[] cloud = File.ReadAllBytes(cloud_file(dir, "savedatayear0.dat"));

            SteamStandIn.CloudEnabledForApp = false;
            try
            {
                Boot.Start(dir);
                Assert.Equal(2, first_cup_record().wins);
                first_cup_record().wins = 5;
                run(MemCardSystem.Save());
                // With cloud off, the save leaves the cloud file byte for byte unchanged; only the
                // local copy gets 5 wins.
                Assert.Equal(cloud, File.ReadAllBytes(cloud_file(dir, "savedatayear0.dat")));
            }
            finally
            {
                // Resets the static switch even if an assertion fails, so later tests run with
                // cloud on.
                SteamStandIn.CloudEnabledForApp = true;
            }

            // The cloud file still holds 2 wins, the local one 5.
            Boot.Start(dir);
            // With cloud on, the cloud copy is read, so the start loads 2 wins, not the local 5.
            Assert.Equal(2, first_cup_record().wins);
        }

        /// <summary>
        /// A savable of this test: its block is a number.
        /// </summary>
        private class Counter : IMemCardSavable
        {
            public int value;
            public int resets;

            /// <summary>
            /// Counts resets so the tests can tell a reset apart from a load that happened to give
            /// 0.
            /// </summary>
            public void ResetSaveDataGameYearAgnostic() { value = 0; ++resets; }
            public void ResetSaveDataGameYearDependent() { }
            /// <summary>
            /// The saved block is a one-element list holding the current value.
            /// </summary>
            public object GetSaveDataGameYearAgnostic() { return new List<int> { value }; }
            public object GetSaveDataGameYearDependent() { return null; }
            public bool NotifyLoadGameYearAgnostic(object data)
            {
                List<int> l = data as List<int>;
                // A missing block or a negative value is refused with false; the test shows that a
                // refused block leads to a reset.
                if (l == null || l[0] < 0)
                {
                    return false;
                }
                value = l[0];
                return true;
            }
            /// <summary>
            /// Accepts only null, which is exactly what GetSaveDataGameYearDependent saves.
            /// </summary>
            public bool NotifyLoadGameYearDependent(object data) { return data == null; }
        }

        [Fact]
        public void BlocksOutsideTheirVersionsOrRefusedAreResetAndAnUnreadableFileResetsItsBlocks()
        {
            // A savable that joins after the load starts from a new profile's data.
            string dir = Boot.Start();
            Counter counter = new Counter { value = 9 };
            // Registers at version 2 with oldest version 0. Nothing was loaded for this name, so
            // the savable is reset at once and its 9 becomes 0.
            MemCardSystem.RegisterSavable("Counter", 2, 0, counter);
            Assert.Equal(0, counter.value);
            counter.value = 7;
            run(MemCardSystem.Save());

            // One whose block was loaded gets it at once, when its version lies between the
            // savable's oldest and current ones.
            Boot.Start(dir);
            Counter same = new Counter();
            // The block was saved at version 2, which lies between oldest 2 and current 3, so it
            // loads 7 with no reset.
            MemCardSystem.RegisterSavable("Counter", 3, 2, same);
            Assert.Equal(7, same.value);
            Assert.Equal(0, same.resets);

            Counter too_old = new Counter { value = 9 };
            // The oldest accepted version is 3, above the saved 2, so the savable is reset.
            MemCardSystem.RegisterSavable("Counter", 4, 3, too_old);
            Assert.Equal(0, too_old.value);
            Assert.Equal(1, too_old.resets);

            Counter too_new = new Counter { value = 9 };
            // The current version 1 is below the saved 2, so it is reset as well.
            MemCardSystem.RegisterSavable("Counter", 1, 0, too_new);
            Assert.Equal(1, too_new.resets);

            // Registers counter again so the next save writes its value. The -1 is then refused
            // when the next start loads it.
            MemCardSystem.RegisterSavable("Counter", 2, 0, counter);
            counter.value = -1;
            run(MemCardSystem.Save());
            Boot.Start(dir);
            Counter refused = new Counter { value = 9 };
            MemCardSystem.RegisterSavable("Counter", 2, 0, refused);
            Assert.Equal(1, refused.resets);

            // A shared file that is not this game's save: its blocks start anew and are saved at
            // once; the game year's file still loads.
            DLCUnlockManager.Instance.SetUnlocked("Persona", "Guest_Driver");
            first_cup_record().wins = 4;
            run(MemCardSystem.Save());
            // Overwrites the shared cloud file with text that is not a save.
            File.WriteAllText(cloud_file(dir, COMMON_FILE), "not a save");
            Boot.Start(dir);
            // The DLC unlock was stored in the shared file, so it is lost with that file's blocks.
            // The wins come from the year file and survive.
            Assert.False(DLCUnlockManager.Instance.IsUnlocked("Persona", "Guest_Driver"));
            Assert.Equal(4, first_cup_record().wins);
            // The shared file was written again at start, replacing the bad text.
            Assert.NotEqual("not a save", File.ReadAllText(cloud_file(dir, COMMON_FILE)));
        }

        [Fact]
        public void AnItemIsUnlockedOnlyByTheAlwaysListAnOwnedDlcOrThePlayersUnlocks()
        {
            // A unique install directory per run, so unlock files from other runs do not mix in.
            string install = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(install, "DLC"));
            // Each unlock file holds lines of the form Category:Item, and the pack tag is the file
            // name's suffix.
            File.WriteAllLines(Path.Combine(install, "DLC", "unlock_paintpack.txt"), new[] { "CarAppearance:CUP_APP_0_DLC" });
            File.WriteAllLines(Path.Combine(install, "DLC", "unlock_driverpack.txt"), new[] { "Persona:Guest_Driver" });
            SteamStandIn.AppInstallDir = install;
            try
            {
                Boot.Start();
                DLCUnlockManager unlocks = DLCUnlockManager.Instance;
                IPersona driver = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(LeagueType.CUP).personaList[0];
                Func<List<string>> paints = () => CarAppearanceManager.GetCarAppearancesForPersona(driver.id, false).ConvertAll(a => a.value);

                // This item is unlocked without any DLC.
                Assert.True(unlocks.IsUnlocked("Event", "FIG_Events"));
                Assert.False(unlocks.IsUnlocked("CarAppearance", "CUP_APP_0_DLC"));
                Assert.DoesNotContain("CUP_APP_0_DLC", paints());

                // Bought in the store: the store brings the DLC in, its unlocks count.
                SteamStandIn.AddDlc(1001, "Paint Pack (paintpack)");
                SteamStandIn.AddDlc(1002, "Driver Pack (driverpack)");
                SteamStandIn.MarkDlcOwned(1001);
                run(DLCManager.UpdateDLC());
                // The lowercase query still matches, so names are compared case-insensitively.
                Assert.True(unlocks.IsUnlocked("carappearance", "cup_app_0_dlc"));
                Assert.Contains("CUP_APP_0_DLC", paints());
                Assert.False(unlocks.IsUnlocked("Persona", "Guest_Driver"));

                unlocks.SetUnlocked("Persona", "Guest_Driver");
                Assert.True(unlocks.IsUnlocked("Persona", "Guest_Driver"));
                // Unlocks are per category: the same item name under another category stays
                // locked.
                Assert.False(unlocks.IsUnlocked("Spotter", "Guest_Driver"));
            }
            finally
            {
                // Points the install directory back to the current directory for later tests.
                SteamStandIn.AppInstallDir = ".";
            }
        }

        [Fact]
        public void AwardsReachAchievementsExceptTheEndMarkAndDuringAReturnToAScreen()
        {
            Boot.Start();
            AwardManager.NotifyAwardCompleted(AwardType.CAREER_SINGLE_DEPARTMENT_MAXED);
            // MAX is the end mark of the award enum, so it does not reach an achievement.
            AwardManager.NotifyAwardCompleted(AwardType.MAX);
            Assert.True(achieved("CAREER_SINGLE_DEPARTMENT_MAXED"));
            Assert.False(achieved("MAX"));

            ApplicationState.ReturnToScreen(ApplicationState.ScreenState.MAIN_MENU);
            // An award completed while the return to the main menu is pending is not passed on to
            // Steam.
            AwardManager.NotifyAwardCompleted(AwardType.FIRST_PART_PURCHASE);
            Boot.RunUntil(() => !ApplicationState.ShouldReturnToScreen(), 300);
            Assert.False(achieved("FIRST_PART_PURCHASE"));
        }
    }
}
