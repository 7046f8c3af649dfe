namespace DORNEMEX.UpgradeData
{
    /// <summary>
    /// BASE upgrades are on every race car; COMPETITION ones only when competition mode is on.
    /// CAREER upgrades are given per career event and MOMENTUM while the player has momentum.
    /// </summary>
    public enum UpgradeType
    {
        BASE,
        COMPETITION,
        CAREER,
        MOMENTUM
    }
}
