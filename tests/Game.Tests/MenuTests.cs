using System;
using System.Linq;
using System.Reflection;
using DORNEMEX;
using DORNEMEX.UI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Common_GridMainMenu;
using DORNEMEX.UI.Screens.Options_AgeVerification;
using DORNEMEX.UI.Screens.Options_DrivingSettings;
using DORNEMEX.UI.Screens.Options_MachAdjustSettings;
using DORNEMEX.UI.Screens.Options_TabRoot;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu and the screen framework under it, driven with keys as the host does.</summary>
    [Collection("Player")]
    public class MenuTests
    {
        /// <summary>The open screen of the type, or null.</summary>
        internal static T Open<T>() where T : AMachScreen
        {
            return MachUIWindowManager.GetOpenScreens().OfType<T>().FirstOrDefault();
        }

        /// <summary>The boot, then the frames the main menu takes to come on.</summary>
        internal static string StartAtMainMenu(string data_dir = null)
        {
            data_dir = Boot.Start(data_dir);
            Boot.Frames(30);
            return data_dir;
        }

        static string main_menu_selection()
        {
            return Open<Common_GridMainMenu>().GetValue<string>("GetSelectedPayload");
        }

        [Fact]
        public void MainMenuIsReachedAndAnEntryIsPickedWithKeys()
        {
            StartAtMainMenu();
            Assert.Equal("CAREER", main_menu_selection());

            Boot.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow);
            Assert.Equal("OPTIONS", main_menu_selection());

            // The options runner starts: the main menu goes, the options come.
            Boot.Press(KeyCode.Return);
            Boot.Frames(40);
            Assert.Null(Open<Common_GridMainMenu>());
            Assert.NotNull(Open<Options_TabRoot>());
        }

        [Fact]
        public void QuitPopupStacksOverTheMenuAndOnlyItsFirstAnswerQuits()
        {
            StartAtMainMenu();

            // Cancel opens the popup over the menu; the popup's answers take the arrows.
            Boot.Press(KeyCode.Escape);
            MachPopup popup = Open<MachPopup>();
            Assert.NotNull(popup);
            Assert.NotNull(Open<Common_GridMainMenu>());
            Boot.Press(KeyCode.DownArrow);
            Assert.Equal(OptionChosen.OPTION3, popup.GetValue<OptionChosen>("GetSelectedOption"));
            Assert.Equal("CAREER", main_menu_selection());

            // Accepting Cancel backs out to the menu.
            Boot.Press(KeyCode.Return);
            Assert.Null(Open<MachPopup>());
            Assert.False(Player.QuitRequested);

            // Cancel backs out too; the press that closes the popup is not read again by the menu.
            Boot.Press(KeyCode.Escape, KeyCode.Escape);
            Assert.Null(Open<MachPopup>());
            Assert.False(Player.QuitRequested);
            Boot.Press(KeyCode.DownArrow);
            Assert.Equal("RACE_SPLITSCREEN", main_menu_selection());

            // Quit, the first answer, quits.
            Boot.Press(KeyCode.Escape, KeyCode.Return);
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void InputIsReadOncePerPressAndNotWhileTheMenusAreDisabled()
        {
            StartAtMainMenu();

            // A press is one frame's hit: the selection moves once however many frames follow.
            Player.PressKey(KeyCode.RightArrow);
            Boot.Frames(60);
            Assert.Equal("MULTIPLAYER", main_menu_selection());

            InputSys.Global().SetUIEnabled(false);
            Boot.Press(KeyCode.RightArrow, KeyCode.Return);
            Assert.Equal("MULTIPLAYER", main_menu_selection());
            Assert.NotNull(Open<Common_GridMainMenu>());

            InputSys.Global().SetUIEnabled(true);
            Boot.Press(KeyCode.RightArrow);
            Assert.Equal("CHAMPIONSHIP", main_menu_selection());
        }

        [Fact]
        public void TabRootLoadsItsTabsShowsOneAndClosesThemAll()
        {
            StartAtMainMenu();
            Boot.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
            Boot.Frames(40);

            // Every tab is loaded with the root; only the selected one is shown and takes input.
            Options_MachAdjustSettings settings = Open<Options_MachAdjustSettings>();
            Options_DrivingSettings driving = Open<Options_DrivingSettings>();
            Assert.NotNull(Open<Options_AgeVerification>());
            Assert.True(settings.gameObject.activeSelf);
            Assert.False(driving.gameObject.activeSelf);

            // Input goes to the shown tab only.
            Boot.Press(KeyCode.E);
            Assert.False(settings.gameObject.activeSelf);
            Assert.True(driving.gameObject.activeSelf);
            VSDrivingAids.Preset preset = driving.GetValue<DrivingSettings>("GetDrivingSettings").drivingAidPreset;
            Boot.Press(KeyCode.Q, KeyCode.RightArrow);
            Assert.Equal(DORNEMEX.GameState.Settings.Experience.Skilled, settings.GetValue<GameSettings>("GetGameSettings").experience);
            Assert.Equal(preset, driving.GetValue<DrivingSettings>("GetDrivingSettings").drivingAidPreset);

            // Put back, nothing is changed: cancel closes the root and its tabs at once, and the
            // menu comes back on the entry it was left by.
            Boot.Press(KeyCode.LeftArrow, KeyCode.Escape);
            Boot.Frames(40);
            Assert.Null(Open<MachPopup>());
            Assert.Null(Open<Options_TabRoot>());
            Assert.Null(Open<Options_MachAdjustSettings>());
            Assert.Null(Open<Options_DrivingSettings>());
            Assert.Equal("OPTIONS", main_menu_selection());
        }

        /// <summary>Keys a few frames apart, for moves within a screen that is already up.</summary>
        internal static void Tap(params KeyCode[] keys)
        {
            foreach (KeyCode k in keys)
            {
                Player.PressKey(k);
                Boot.Frames(4);
            }
        }

        internal static void OpenOptions()
        {
            Boot.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
            Boot.Frames(40);
        }

        [Fact]
        public void ListSelectionSkipsRowsThatCantBeSelectedStopsAtTheEndsAndWrapsWhenItLoops()
        {
            StartAtMainMenu();
            OpenOptions();
            Options_MachAdjustSettings settings = Open<Options_MachAdjustSettings>();
            Func<string> row = () => settings.GetValue<string>("CurrentSelection");
            Func<DORNEMEX.GameState.Settings.Experience> preset = () => settings.GetValue<GameSettings>("GetGameSettings").experience;

            // Rows: headers and the disabled custom AI row are passed over; the first and last
            // rows are ends.
            Assert.Equal("Difficulty Preset", row());
            Tap(KeyCode.UpArrow);
            Assert.Equal("Difficulty Preset", row());
            Tap(KeyCode.DownArrow);
            Assert.Equal("Transmission", row());
            Tap(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow);
            Assert.Equal("AI Difficulty", row());
            Tap(KeyCode.DownArrow);
            Assert.Equal("Damage", row());
            for (int i = 0; i < 12; ++i)
            {
                Tap(KeyCode.DownArrow);
            }
            Assert.Equal("Career Mode Qualify Setting", row());
            Tap(KeyCode.UpArrow);
            Assert.Equal("Championship Mode Qualify Setting", row());

            // A row's values stop at both ends.
            for (int i = 0; i < 17; ++i)
            {
                Tap(KeyCode.UpArrow);
            }
            Assert.Equal("Difficulty Preset", row());
            Tap(KeyCode.LeftArrow, KeyCode.LeftArrow);
            Assert.Equal(DORNEMEX.GameState.Settings.Experience.Beginner, preset());
            Tap(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow);
            Assert.Equal(DORNEMEX.GameState.Settings.Experience.Expert, preset());

            // The tab bar does not loop on a made-up view; one whose view loops wraps round.
            Tap(KeyCode.Q);
            Assert.True(settings.gameObject.activeSelf);
            TabHorizontalMenuController tabs = Open<Options_TabRoot>().GetComponentInChildren<TabHorizontalMenuController>();
            loops_field(tabs).SetValue(tabs, true);
            Boot.Press(KeyCode.Q);
            Assert.True(Open<Options_AgeVerification>().gameObject.activeSelf);
            Assert.False(settings.gameObject.activeSelf);
            Boot.Press(KeyCode.E);
            Assert.True(settings.gameObject.activeSelf);
        }

        static FieldInfo loops_field(object controller)
        {
            for (Type t = controller.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField("m_list_loops", BindingFlags.Instance | BindingFlags.NonPublic);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }
    }
}
