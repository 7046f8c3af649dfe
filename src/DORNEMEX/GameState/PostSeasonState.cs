namespace DORNEMEX.GameState
{
    /// <summary>
    /// Step of one league's post-season: team, employee training, work plan, paint, complete.
    /// The career writes CONTINUE_CAREER or RETIRED when the season ends and PSS_TEAM_COMPLETE
    /// when the team step chose training; these name the step they lead to, so a league that can
    /// continue starts at the team step, a team step with training goes on to training, and a
    /// retired league counts as complete (it can't be planned and doesn't block racing).
    /// </summary>
    public enum PostSeasonState
    {
        PSS_TEAM,
        PSS_TRAINING,
        PSS_WORK,
        PSS_PAINT,
        PSS_COMPLETE,

        CONTINUE_CAREER = PSS_TEAM,
        PSS_TEAM_COMPLETE = PSS_TRAINING,
        RETIRED = PSS_COMPLETE,
    }
}
