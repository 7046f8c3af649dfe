namespace DORNEMEX.GameState
{
    /// <summary>
    /// The player's own standing in the season it is connected to. While disconnected, or when
    /// the player has no place in the season, positions are -1 and the checks are false.
    /// </summary>
    public class SeasonProgressPlayerViewModel : ISeasonProgressPlayerViewModel
    {
        private SeasonProgress m_season_progress;

        public void Connect(SeasonProgress season_progress)
        {
            m_season_progress = season_progress;
        }

        public void Disconnect()
        {
            m_season_progress = null;
        }

        public bool IsConnected()
        {
            return m_season_progress != null;
        }

        private ISPParticipantStandingsInfo get_player_standing()
        {
            return m_season_progress == null ? null : m_season_progress.GetParticipantStandingsInfo(m_season_progress.GetPlayerParticipantId());
        }

        public int GetBracketPos()
        {
            ISPParticipantStandingsInfo s = get_player_standing();
            return s != null ? s.bracketPos : -1;
        }

        public int GetPointsPos()
        {
            ISPParticipantStandingsInfo s = get_player_standing();
            return s != null ? s.pointsPos : -1;
        }

        /// <summary>
        /// -1 for an event not raced, or raced without the player.
        /// </summary>
        public int GetFinishPos(int event_idx)
        {
            if (m_season_progress == null)
            {
                return -1;
            }

            ISPParticipantRaceResults r = m_season_progress.GetParticipantEventResult(event_idx, m_season_progress.GetPlayerParticipantId());
            return r != null ? r.finishPos : -1;
        }

        public int GetChampionshipPoints()
        {
            ISPParticipantStandingsInfo s = get_player_standing();
            return s != null ? s.championshipPoints : 0;
        }

        public int GetTotalSeasonWins()
        {
            ISPParticipantStandingsInfo s = get_player_standing();
            return s != null ? s.winTotal : 0;
        }

        /// <summary>
        /// Wins in a row up to the last event raced.
        /// </summary>
        public int GetWinStreak()
        {
            if (m_season_progress == null)
            {
                return 0;
            }

            int streak = 0;
            for (int e = m_season_progress.GetCurrentEventIdx() - 1; e >= 0 && GetFinishPos(e) == 0; --e)
            {
                ++streak;
            }

            return streak;
        }

        /// <summary>
        /// True while the playoffs run and the player is still in them.
        /// </summary>
        public bool IsInChase()
        {
            ISPParticipantStandingsInfo s = get_player_standing();
            return s != null && m_season_progress.IsChaseActive() && s.playoffPointEligible;
        }

        /// <summary>
        /// True right after the regular season ended with the player in the playoffs.
        /// </summary>
        public bool JustMadePlayoffs()
        {
            return just_entered_bracket_with_player() && m_season_progress.GetCurrentBracketIdx() == m_season_progress.GetSeasonInfo().FindFirstPlayoffBracketIdx();
        }

        public bool JustMadeBracketX(int participant_count)
        {
            return just_entered_bracket_with_player() && m_season_progress.GetSeasonInfo().seasonBracketList[m_season_progress.GetCurrentBracketIdx()].numParticipants == participant_count;
        }

        /// <summary>
        /// True right after the player went through to the final playoff bracket.
        /// </summary>
        public bool JustMadeChampionshipRace()
        {
            if (!just_entered_bracket_with_player())
            {
                return false;
            }

            ISeasonInfo info = m_season_progress.GetSeasonInfo();
            int bracket_idx = m_season_progress.GetCurrentBracketIdx();
            return bracket_idx == info.FindLastPlayoffBracketIdx() && bracket_idx != info.FindFirstPlayoffBracketIdx();
        }

        /// <summary>
        /// True once a season of that league is finished with the player first.
        /// </summary>
        public bool JustWonChampionship(LeagueType league)
        {
            return m_season_progress != null
                && m_season_progress.GetSeasonInfo().leagueType == league
                && m_season_progress.IsSeasonFinished()
                && m_season_progress.GetCurrentEventIdx() > 0
                && GetBracketPos() == 0;
        }

        /// <summary>
        /// The last event raced closed a bracket, the next is a playoff bracket, and the player is
        /// in it.
        /// </summary>
        private bool just_entered_bracket_with_player()
        {
            return m_season_progress != null
                && m_season_progress.HasJustEnteredBracket()
                && m_season_progress.IsPlayoffBracket(m_season_progress.GetCurrentBracketIdx())
                && IsInChase();
        }
    }
}
