namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// AI difficulty of a skill table. The values index the track info skill tables in this order.
    /// </summary>
    public enum Skill
    {
        Easy,
        Medium,
        Hard
    }
}
