using System;
using System.Collections;
using DORNEMEX.Types;
using DORNEMEX.Utility.MemCard;

namespace DORNEMEX
{
    /// <summary>
    /// Sends the front end back to one of its starting screens from wherever it is: a network
    /// error drops the player to the main menu, a lost sign-in to the title, a lobby of the other
    /// game year to the main menu of that year. The request is taken at once: the screen fader
    /// clears (e_returning_to_screen) and ShouldReturnToScreen is true until the front end is
    /// back, so screens and awards stop what they are doing. The front end's loop then leaves the
    /// mode it was running, closes its screens and runs CompleteReturnToScreen, which raises
    /// e_screen_returned_to.
    /// </summary>
    public static class ApplicationState
    {
        public enum ScreenState
        {
            TITLE,
            MAIN_MENU
        }

        public static event Action e_returning_to_screen;
        public static event Action e_screen_returned_to;

        private static bool s_return_pending;
        private static ScreenState s_return_screen;
        private static bool s_year_switch_pending;
        private static GameYearManager.GameYear s_year_to_switch_to;

        public static bool ShouldReturnToScreen()
        {
            return s_return_pending;
        }

        /// <summary>
        /// The screen the pending return goes back to.
        /// </summary>
        public static ScreenState GetReturnScreen()
        {
            return s_return_screen;
        }

        /// <summary>
        /// The title lies behind the main menu: when both are asked for before the front end is
        /// back, it goes back to the title.
        /// </summary>
        public static void ReturnToScreen(ScreenState screen)
        {
            if (s_return_pending)
            {
                if (screen == ScreenState.TITLE)
                {
                    s_return_screen = ScreenState.TITLE;
                }
                return;
            }

            s_return_pending = true;
            s_return_screen = screen;
            if (e_returning_to_screen != null)
            {
                e_returning_to_screen();
            }
        }

        public static void SwitchGameYearAndReturnToMainMenu(GameYearManager.GameYear year)
        {
            s_year_switch_pending = true;
            s_year_to_switch_to = year;
            ReturnToScreen(ScreenState.MAIN_MENU);
        }

        /// <summary>
        /// Coroutine, run by the front end once it has left the mode it was in. A year switch that
        /// was asked for happens here: the save is written for the year being left, then the new
        /// year's league data, cars and save are loaded.
        /// </summary>
        public static IEnumerator CompleteReturnToScreen()
        {
            if (s_year_switch_pending)
            {
                s_year_switch_pending = false;
                yield return MemCardSystem.Save();
                LazySingleton<GameYearManager>.Instance.SetCurrentYear(s_year_to_switch_to);
                yield return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.Reload();
                yield return CarManager.CarManager.ResetLoaders();
                yield return MemCardSystem.Load();
            }

            s_return_pending = false;
            if (e_screen_returned_to != null)
            {
                e_screen_returned_to();
            }
        }
    }
}
