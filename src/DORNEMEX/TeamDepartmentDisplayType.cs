namespace DORNEMEX
{
    /// <summary>
    /// A team's skills as the team cards show them: the car departments and the pit crew's two
    /// skills.
    /// </summary>
    public enum TeamDepartmentDisplayType
    {
        TDT_ENGINE,
        TDT_AERODYNAMICS,
        TDT_SUSPENSION,
        TDT_PIT_SPEED,
        TDT_PIT_ACCURACY
    }
}
