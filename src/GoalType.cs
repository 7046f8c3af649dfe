/// <summary>
/// What an incentive goal measures; each is met by placing at or better than the goal's position.
/// </summary>
public enum GoalType
{
    GT_FINISH_POSITION,
    GT_QUALIFY_POSITION,
    GT_STAGE_POSITION
}
