/*
 * Drives the options tabs and the wheel setup with key presses from the main menu, then checks
 * what was saved. Most tests start through StartAtMainMenu, keep the string it returns, and pass
 * that string back to start again. Values that survive the second start must have been saved, not
 * just held in memory. settings() reads the player's stored settings, while driving_rows() reads
 * the driving tab's working copy, which changes with each key before any save. The Player
 * collection keeps these tests from running alongside others in that collection.
 */
using System;
using System.Collections;
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.UI;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Options_AgeVerification;
using DORNEMEX.UI.Screens.Options_DrivingSettings;
using DORNEMEX.UI.Screens.Options_MachAdjustSettings;
using DORNEMEX.UI.Screens.Options_TabRoot;
using DORNEMEX.UI.Screens.Popups.Intro_WheelSetup;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility.Coroutines;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
    /// <summary>The options tabs and the wheel setup, driven with keys.</summary>
    [Collection("Player")]
    public class OptionsTests
    {
        /// <summary>
        /// Fetched again on every call, so an assertion sees whatever was last saved.
        /// </summary>
        static Settings.Data settings()
        {
            return GSProxy.playerState.GetSettingsData();
        }

        /// <summary>
        /// The tab's unsaved rows, so it shows each key's effect at once.
        /// </summary>
        static DrivingSettings driving_rows()
        {
            return Open<Options_DrivingSettings>().GetValue<DrivingSettings>("GetDrivingSettings");
        }

        [Fact]
        public void OptionsChangedWithKeysAreKeptAcrossANewStart()
        {
            // The saved data from this start, used for the restart further down.
            string data = StartAtMainMenu();
            OpenOptions();

            // The difficulty preset on the settings tab, the driving aid preset on the driving tab;
            // cancel asks whether to save, and Save is the first answer.
            Boot.Press(KeyCode.RightArrow, KeyCode.E, KeyCode.RightArrow, KeyCode.Escape);
            // Cancel after a change brings up the save question instead of closing.
            Assert.NotNull(Open<MachPopup>());
            Boot.Press(KeyCode.Return);
            // Gives the options screens time to close before checking that they are gone.
            Boot.Frames(40);
            Assert.Null(Open<Options_TabRoot>());

            // Skilled is one step right of the default Normal, and EXPERT is one step right of the
            // default INTERMEDIATE.
            StartAtMainMenu(data);
            Assert.Equal(Settings.Experience.Skilled, settings().experience);
            Assert.Equal(VSDrivingAids.Preset.EXPERT, settings().drivingAidPreset);
        }

        [Fact]
        public void LeavingAsksOnlyAfterChangesAndDontSaveDropsThem()
        {
            StartAtMainMenu();
            OpenOptions();
            // One change and then cancel, so the save question is shown.
            Boot.Press(KeyCode.RightArrow, KeyCode.Escape);

            // Cancel in the popup keeps the options open with the change still shown.
            Boot.Press(KeyCode.Escape);
            Assert.Null(Open<MachPopup>());
            Options_MachAdjustSettings tab = Open<Options_MachAdjustSettings>();
            // The tab still holds the unsaved Skilled value.
            Assert.Equal(Settings.Experience.Skilled, tab.GetValue<GameSettings>("GetGameSettings").experience);

            // Don't Save closes them and the settings are as they were.
            Boot.Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.Return);
            Boot.Frames(40);
            Assert.Null(Open<Options_TabRoot>());
            // The stored value is still the default from before the change.
            Assert.Equal(Settings.Experience.Normal, settings().experience);
            Assert.Equal(GSProxy.GameMode.MAIN_MENU, GSProxy.GetCurrentGameMode());
        }

        [Fact]
        public void DrivingAidPresetsSetTheLevelsAndCustomKeepsItsOwn()
        {
            StartAtMainMenu();
            OpenOptions();
            Boot.Press(KeyCode.E);
            Options_DrivingSettings tab = Open<Options_DrivingSettings>();
            // Asks the tab whether the row with the given id can take the cursor.
            Func<string, bool> selectable = id => tab.GetValue<string, bool>("IsOptionSelectable", id);

            // A preset gives every aid its level, and the aid rows can't be changed.
            Assert.Equal(VSDrivingAids.Preset.INTERMEDIATE, driving_rows().drivingAidPreset);
            // INTERMEDIATE sets every aid to 0.5.
            Assert.All(driving_rows().drivingAids, level => Assert.Equal(0.5f, level));
            Assert.False(selectable("Driving Assist"));
            // Left goes one preset down, to levels of 1. Two Rights pass back over INTERMEDIATE to
            // levels of 0, the EXPERT preset.
            Tap(KeyCode.LeftArrow);
            Assert.All(driving_rows().drivingAids, level => Assert.Equal(1f, level));
            Tap(KeyCode.RightArrow, KeyCode.RightArrow);
            Assert.All(driving_rows().drivingAids, level => Assert.Equal(0f, level));

            // CUSTOM shows the player's own levels and lets them be changed; a change survives a
            // trip to another preset and back.
            Tap(KeyCode.RightArrow);
            // A fourth step right, past EXPERT, reaches CUSTOM.
            Assert.Equal(VSDrivingAids.Preset.CUSTOM, driving_rows().drivingAidPreset);
            Assert.True(selectable("Driving Assist"));
            // Down goes to Driving Assist and Left lowers it one step. Up returns to the preset
            // row, and Left there leaves CUSTOM for EXPERT, whose level shows instead.
            Tap(KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.LeftArrow);
            Assert.Equal(0f, driving_rows().drivingAids[(int)VSDrivingAids.DrivingAid.DrivingAssist]);
            Tap(KeyCode.RightArrow);
            // Back on CUSTOM, the lowered level returns: 0.5 less one step is 0.45.
            Assert.Equal(0.45f, driving_rows().drivingAids[(int)VSDrivingAids.DrivingAid.DrivingAssist], 3);

            // Saved, the race reads the custom levels.
            Boot.Press(KeyCode.Escape, KeyCode.Return);
            Assert.Equal(VSDrivingAids.Preset.CUSTOM, settings().drivingAidPreset);
            Assert.Equal(0.45f, VSDrivingAids.GetDrivingAid(VSDrivingAids.Preset.CUSTOM, VSDrivingAids.DrivingAid.DrivingAssist), 3);
            // An untouched aid keeps CUSTOM's starting level of 0.5.
            Assert.Equal(0.5f, VSDrivingAids.GetDrivingAid(VSDrivingAids.Preset.CUSTOM, VSDrivingAids.DrivingAid.WallAvoidance), 3);
            // Changing CUSTOM leaves the INTERMEDIATE preset's levels alone.
            Assert.Equal(0.5f, VSDrivingAids.GetDrivingAid(VSDrivingAids.Preset.INTERMEDIATE, VSDrivingAids.DrivingAid.DrivingAssist), 3);
            Assert.False(VSDrivingAids.AreDrivingAidsExpert(settings()));
        }

        [Fact]
        public void RaceSettingsAndTheWheelRangeGoThroughTheSaveForTheModeTheyBelongTo()
        {
            string data = StartAtMainMenu();
            // Reads the career's race length for the comparison at the end, then returns to the
            // main menu's mode so the options act on the quick race.
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CAREER);
            TrackSettingsConfig.RaceLengthType career_length = GSProxy.gameState.GetTrackSettingsData().raceLength;
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);

            // The main menu's options set the quick race's race settings: Race Length, two rows
            // below AI Difficulty past the disabled custom AI row.
            OpenOptions();
            Options_MachAdjustSettings tab = Open<Options_MachAdjustSettings>();
            // Seven Downs from the first row; the next assertion catches a change in the row
            // order.
            for (int i = 0; i < 7; ++i)
            {
                Tap(KeyCode.DownArrow);
            }
            Assert.Equal("Race Length", tab.GetValue<string>("CurrentSelection"));
            Tap(KeyCode.RightArrow);
            // The value the tab now holds, compared after the restart.
            TrackSettingsConfig.RaceLengthType length = tab.GetValue<GameSettings>("GetGameSettings").raceLength;

            // The controller tab's wheel range, one step down from the widest.
            Boot.Press(KeyCode.E, KeyCode.E, KeyCode.LeftArrow, KeyCode.Escape, KeyCode.Return);
            Boot.Frames(40);

            StartAtMainMenu(data);
            // One step below the widest: 900 becomes 810.
            Assert.Equal(810, GSProxy.playerState.GetPerPlayerSettingsData(0).steeringRange);
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.QUICK_RACE);
            Assert.Equal(length, GSProxy.gameState.GetTrackSettingsData().raceLength);
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CAREER);
            Assert.Equal(career_length, GSProxy.gameState.GetTrackSettingsData().raceLength);
            // Makes sure the change gave a value the career did not already have, so the two
            // checks above are meaningful.
            Assert.NotEqual(career_length, length);
        }

        [Fact]
        public void AgeBelowTwentyOneIsRefusedAndTwentyOneIsAccepted()
        {
            DateTime today = DateTime.Today;
            // Exactly 21 years ago is accepted, while one day later is refused.
            Assert.True(AgeGate.IsValidAge(today.AddYears(-21)));
            Assert.False(AgeGate.IsValidAge(today.AddYears(-21).AddDays(1)));
            Assert.False(AgeGate.IsValidAge(today.AddYears(-20).AddMonths(-11)));
            Assert.True(AgeGate.IsValidAge(today.AddYears(-40)));

            string data = StartAtMainMenu();
            OpenOptions();
            // Four Es reach the age verification tab.
            Boot.Press(KeyCode.E, KeyCode.E, KeyCode.E, KeyCode.E);
            Assert.True(Open<Options_AgeVerification>().gameObject.activeSelf);

            // The year row, 20 years back: refused.
            Tap(KeyCode.DownArrow, KeyCode.DownArrow);
            for (int i = 0; i < 20; ++i)
            {
                Tap(KeyCode.LeftArrow);
            }
            // Return submits the date.
            Boot.Press(KeyCode.Return);
            Assert.Equal("Age Not Verified", popup_title());
            Assert.False(GSProxy.playerState.IsAgeVerified());

            // One year more: 21 today, accepted, and kept.
            Boot.Press(KeyCode.Return, KeyCode.LeftArrow, KeyCode.Return);
            Assert.Equal("Age Verified", popup_title());
            Assert.True(GSProxy.playerState.IsAgeVerified());
            StartAtMainMenu(data);
            Assert.True(GSProxy.playerState.IsAgeVerified());
        }

        /// <summary>
        /// The popup's first text that starts with "Age", or null if there is none, so the caller's
        /// equality check fails plainly.
        /// </summary>
        static string popup_title()
        {
            foreach (TMPro.TMP_Text text in Open<MachPopup>().GetComponentsInChildren<TMPro.TMP_Text>())
            {
                if (text.text.StartsWith("Age"))
                {
                    return text.text;
                }
            }
            return null;
        }

        [Fact]
        public void CareerIntroOpensTheOptionsForTheCareer()
        {
            StartAtMainMenu();
            // Return on the main menu leads to the career intro, where Right and Return open the
            // options.
            Boot.Press(KeyCode.Return);
            Boot.Frames(60);
            Boot.Press(KeyCode.RightArrow, KeyCode.Return);
            Boot.Frames(40);
            Options_MachAdjustSettings tab = Open<Options_MachAdjustSettings>();
            Assert.NotNull(tab);
            Assert.Equal(GSProxy.GameMode.CAREER, GSProxy.GetCurrentGameMode());

            // No difficulty preset, and of the qualify settings only the career's.
            Assert.Equal("Transmission", tab.GetValue<string>("CurrentSelection"));
            Assert.False(tab.GetValue<string, bool>("IsOptionSelectable", "Quick Race Qualify Setting"));
            Assert.True(tab.GetValue<string, bool>("IsOptionSelectable", "Career Mode Qualify Setting"));

            // With nothing changed, cancel closes without a save question and returns to the
            // career intro.
            Boot.Press(KeyCode.Escape);
            Boot.Frames(40);
            Assert.Null(Open<Options_TabRoot>());
            Assert.NotNull(Open<DORNEMEX.UI.Screens.Career_IntroHub.Career_IntroHub>());
        }

        [Fact]
        public void WheelSetupStepsThroughTheRangesAndSavesOnAccept()
        {
            string data = StartAtMainMenu();
            // Maps a range in degrees to its index in the wheel ranges: 900 is index 8 and 400 is
            // index 2.
            Assert.Equal(8, DORNEMEX.UI.Screens.Options_ControllerSettings.Options_ControllerSettingsHandler.FindSteeringRangeIdx(900));
            Assert.Equal(2, DORNEMEX.UI.Screens.Options_ControllerSettings.Options_ControllerSettingsHandler.FindSteeringRangeIdx(400));

            // Nothing in the game opens it: it runs over the main menu as a popup would.
            var handler = new Intro_WheelSetupHandler(HandlerAction.HA_PRESENT);
            // Runs the setup as its own screen coroutine, the way the window manager shows any
            // screen.
            DORNEMEXCoroutine.StartCoroutine(MachUIWindowManager.DoScreen(handler));
            Boot.Frames(30);
            // Right leaves 900, the widest, unchanged. Two Lefts go 900 to 810 to 720, and Return
            // accepts.
            Boot.Press(KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.Return);
            Assert.True(handler.GetReturnValue().accept);
            Assert.Equal(720, GSProxy.playerState.GetPerPlayerSettingsData(0).steeringRange);

            StartAtMainMenu(data);
            Assert.Equal(720, GSProxy.playerState.GetPerPlayerSettingsData(0).steeringRange);
        }
    }
}
