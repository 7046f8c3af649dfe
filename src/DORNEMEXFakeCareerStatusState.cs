/// <summary>
/// The career status of a race run outside the game (a track project): there is no career, so no
/// goals, money or payouts.
/// </summary>
public class DORNEMEXFakeCareerStatusState : ICareerStatus
{
    public bool HasCareerProgress() { return false; }
    public bool HasSponsorPayout() { return false; }
    public TeamPayout GetTeamPayout() { return new TeamPayout(0f, null, false); }
    public TeamPayout GetMerchPayout() { return new TeamPayout(0f, null, false); }
    public int GetFinishPosition() { return -1; }
    public int GetMoney() { return 0; }
    public int GetGoalPos() { return -1; }
    public int GetPracticeQualifyGoalPos() { return -1; }
    public void AwardPracticePayout() { }
    public void CancelPracticePayout() { }
    public int CalcPracticePayout() { return 0; }
    public int GetPracticeAwardMoney() { return 0; }
    public bool IsIntroRace() { return false; }
}
