using DORNEMEX;
using DORNEMEX.GameState;

/// <summary>
/// The career's side of the race being run: the player's goals, money and practice payout from
/// the career player state, for the race's league. Outside a career in progress there is none.
/// </summary>
public class DORNEMEXRealCareerStatusState : ICareerStatus
{
    private static ICareerProgress get_progress()
    {
        return GSProxy.IsCareerMode() ? GSProxy.gameState.GetCareerProgress() : null;
    }

    private static ICareerPlayerState get_player_state()
    {
        ICareerProgress cp = get_progress();
        return cp == null ? null : cp.GetCareerPlayerState();
    }

    private static LeagueType get_league()
    {
        return DORNEMEXOptionsHub.GetGlobal().GetLeague();
    }

    public bool HasCareerProgress()
    {
        ICareerProgress cp = get_progress();
        return cp != null && cp.IsCareerInProgress() && cp.GetCareerPlayerState() != null;
    }

    public bool HasSponsorPayout()
    {
        return GetTeamPayout().payout > 0f;
    }

    /// <summary>
    /// The payout of the team the player drives for in this league, with its sponsor's logo.
    /// </summary>
    public TeamPayout GetTeamPayout()
    {
        ICareerPlayerState cps = get_player_state();
        ITeamDisplay team = cps == null ? null : cps.GetJoinedTeamByLeague(get_league());
        if (team == null)
        {
            return new TeamPayout(0f, null, false);
        }
        return new TeamPayout(team.payout, team.sponsor == null ? null : team.sponsor.logo, team.isPlayerOwned);
    }

    public TeamPayout GetMerchPayout()
    {
        return new TeamPayout(0f, null, false);
    }

    /// <summary>
    /// The player's zero-based place in the race.
    /// </summary>
    public int GetFinishPosition()
    {
        JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
        return DORNEMEXProviderManager.GetGlobal().GetRecordProvider().GetPlaceByCar(gm.GetPlayerCarOrAnyCar(0));
    }

    public int GetMoney()
    {
        ICareerPlayerState cps = get_player_state();
        return cps == null ? 0 : cps.GetMoney();
    }

    /// <summary>
    /// Zero-based; -1 when the player has no finish goal.
    /// </summary>
    public int GetGoalPos()
    {
        ICareerPlayerState cps = get_player_state();
        return cps == null ? -1 : cps.GetGoalPos(get_league());
    }

    public int GetPracticeQualifyGoalPos()
    {
        ICareerPlayerState cps = get_player_state();
        return cps == null ? -1 : cps.GetPracticeQualifyGoalPos(get_league());
    }

    public void AwardPracticePayout()
    {
        ICareerPlayerState cps = get_player_state();
        if (cps != null)
        {
            cps.AwardPracticePayout();
        }
    }

    public void CancelPracticePayout()
    {
        ICareerPlayerState cps = get_player_state();
        if (cps != null)
        {
            cps.CancelPracticePayout();
        }
    }

    public int CalcPracticePayout()
    {
        ICareerPlayerState cps = get_player_state();
        return cps == null ? 0 : cps.CalcPracticeAwardPayout();
    }

    public int GetPracticeAwardMoney()
    {
        ICareerPlayerState cps = get_player_state();
        return cps == null ? 0 : cps.GetPracticeAwardMoney();
    }

    public bool IsIntroRace()
    {
        ICareerProgress cp = get_progress();
        return cp != null && cp.ShouldTakeIntroPath();
    }
}
