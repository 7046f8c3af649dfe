namespace DORNEMEX
{
    /// <summary>
    /// Logos a player-owned team can pick, by position or by CustomTeamLogoId.
    /// </summary>
    public interface ICustomTeamLogoList : IDataList<ICustomTeamLogo, CustomTeamLogoId>
    {
    }
}
