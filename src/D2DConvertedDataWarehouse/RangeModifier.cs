namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Narrows (Tighter) or widens (Wider) a skill table's spread.
    /// </summary>
    public enum RangeModifier
    {
        Tighter,
        Normal,
        Wider
    }
}
