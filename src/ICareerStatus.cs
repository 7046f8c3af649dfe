/// <summary>
/// Queries career progress, payouts, finish and goal positions and money, and awards, cancels or
/// calculates the practice payout.
/// </summary>
public interface ICareerStatus {
   bool HasCareerProgress();
   bool HasSponsorPayout();
   TeamPayout GetTeamPayout();
   TeamPayout GetMerchPayout();
   int GetFinishPosition();
   int GetMoney();
   int GetGoalPos();

   int GetPracticeQualifyGoalPos();

   void AwardPracticePayout();
   void CancelPracticePayout();
   int CalcPracticePayout();
   int GetPracticeAwardMoney();

   bool IsIntroRace();
}
