using DORNEMEX.GameState;

namespace Overlay
{
    /// <summary>
    /// Which sessions a race day runs and the names of the overlays for each.
    /// </summary>
    public static class OverlayPolicy
    {
        public const string RACE_INTRO_MOVIE = "RaceIntroMovie";

        static Settings.PQRSetting get_pqr_setting()
        {
            return GSProxy.gameState.GetGameStatePolicy().pqrSetting;
        }

        /// <summary>
        /// Practice runs when the game mode's setting has it (or sets nothing) and the options hub
        /// allows it.
        /// </summary>
        public static bool IsPracticeEnabled()
        {
            Settings.PQRSetting s = get_pqr_setting();
            bool by_setting = s == Settings.PQRSetting.OFF || s == Settings.PQRSetting.PRACTICE_QUALIFY || s == Settings.PQRSetting.PRACTICE_QUICK_QUALIFY;
            return by_setting && DORNEMEXOptionsHub.GetGlobal().IsPracticeEnabled();
        }

        public static bool IsQualifyEnabled()
        {
            return get_pqr_setting() != Settings.PQRSetting.RACE_ONLY;
        }

        public static bool IsRaceModeEnabled(PhysType.RaceMode rm)
        {
            switch (rm)
            {
                case PhysType.RaceMode.RM_PRACTICE: return IsPracticeEnabled();
                case PhysType.RaceMode.RM_QUALIFY: return IsQualifyEnabled();
                default: return rm == PhysType.RaceMode.RM_RACE;
            }
        }

        public static PhysType.RaceMode GetFirstEnabledRaceMode()
        {
            if (IsPracticeEnabled())
            {
                return PhysType.RaceMode.RM_PRACTICE;
            }
            return GetNextEnabledRaceMode(PhysType.RaceMode.RM_PRACTICE);
        }

        /// <summary>
        /// The session after rm that runs; the race follows everything.
        /// </summary>
        public static PhysType.RaceMode GetNextEnabledRaceMode(PhysType.RaceMode rm)
        {
            if (rm == PhysType.RaceMode.RM_PRACTICE && IsQualifyEnabled())
            {
                return PhysType.RaceMode.RM_QUALIFY;
            }
            return PhysType.RaceMode.RM_RACE;
        }

        public static string GetRaceDayMenuOverlay(PhysType.RaceMode rm)
        {
            switch (rm)
            {
                case PhysType.RaceMode.RM_PRACTICE: return "RaceDayPractice";
                case PhysType.RaceMode.RM_QUALIFY: return "RaceDayQualify";
                default: return "RaceDayRace";
            }
        }

        /// <summary>
        /// The overlay shown while a session runs.
        /// </summary>
        public static string GetInGameOverlay(PhysType.RaceMode rm)
        {
            switch (rm)
            {
                case PhysType.RaceMode.RM_PRACTICE: return "InGamePractice";
                case PhysType.RaceMode.RM_QUALIFY: return "InGameQualify";
                default: return "InGameRace";
            }
        }

        public static string GetPauseOverlay(PhysType.RaceMode rm)
        {
            switch (rm)
            {
                case PhysType.RaceMode.RM_PRACTICE: return "PausePractice";
                case PhysType.RaceMode.RM_QUALIFY: return "PauseQualify";
                default: return "PauseRace";
            }
        }

        public static string GetContestResultsOverlay(PhysType.RaceMode rm)
        {
            switch (rm)
            {
                case PhysType.RaceMode.RM_PRACTICE: return "PracticeResults";
                case PhysType.RaceMode.RM_QUALIFY: return "QualifyResults";
                default: return "RaceResults";
            }
        }

        /// <summary>
        /// What a session starts on: the intro movie first when one plays, else the session's own
        /// overlay. from_raceday is true when the session is started from its race-day menu.
        /// </summary>
        public static string GetEventStartOverlay(PhysType.RaceMode rm, bool play_movie, bool from_raceday)
        {
            if (play_movie && rm == PhysType.RaceMode.RM_RACE)
            {
                return RACE_INTRO_MOVIE;
            }
            return GetInGameOverlay(rm);
        }

        /// <summary>
        /// The highlight replay is offered only in a finished race, not in split screen.
        /// </summary>
        public static bool AllowSwitchingToHighlightReplay()
        {
            JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
            return gm != null && gm.HasPhysicsStarted() && !OverlayHelper.IsSplitscreen()
                && PhysDLL.GetRaceMode() == PhysType.RaceMode.RM_RACE && gm.GetRaceFlag() == PhysType.RaceFlag.RF_CHECKERED;
        }
    }
}
