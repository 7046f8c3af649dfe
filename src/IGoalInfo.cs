/// <summary>
/// An id-keyed goal resource with a type, a name and a position.
/// </summary>
public interface IGoalInfo: IIdResourceType<GoalId>
{
   GoalType type { get; }
   string goalName { get; }
   int position { get; }
}
