namespace DORNEMEX
{
    /// <summary>
    /// Teams, by position or by TeamId.
    /// </summary>
    public interface ITeamList : IDataList<ITeamInfo, TeamId>
    {
    }
}
