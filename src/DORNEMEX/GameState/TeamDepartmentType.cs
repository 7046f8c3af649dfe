namespace DORNEMEX.GameState
{
    /// <summary>
    /// A team department and the kind of car part it works on, in the order of the part catalogue
    /// blocks (engine, chassis, suspension, tires, wings). Callers loop from 0 through TDT_WINGS
    /// and cast an index to this type, so the values stay contiguous from 0.
    /// </summary>
    public enum TeamDepartmentType
    {
        TDT_ENGINE,
        TDT_CHASSIS,
        TDT_SUSPENSION,
        TDT_TIRES,
        TDT_WINGS
    }
}
