namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Shifts a skill table's range down (Easier) or up (Harder).
    /// </summary>
    public enum DifficultyModifier
    {
        Easier,
        Normal,
        Harder
    }
}
