using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Championship_MachSeasonHome
{
    /// <summary>
    /// The season shown on the season home: its info, and for the current season its progress
    /// and the player's standing (null for a season not started), with the buttons it allows.
    /// </summary>
    public struct SeasonScheduleParams
    {
        public ISeasonInfo seasonInfo;
        public ISeasonProgress seasonProgress;
        public ISeasonProgressPlayerViewModel seasonProgressPlayerViewModel;
        public bool allow_change_paintjob;
        public bool allow_competition_button;

        public SeasonScheduleParams(ISeasonInfo season_info, ISeasonProgress season_progress, ISeasonProgressPlayerViewModel season_progress_player_view_model, bool allow_change_paintjob, bool allow_competition_button)
        {
            seasonInfo = season_info;
            seasonProgress = season_progress;
            seasonProgressPlayerViewModel = season_progress_player_view_model;
            this.allow_change_paintjob = allow_change_paintjob;
            this.allow_competition_button = allow_competition_button;
        }
    }
}
