namespace DORNEMEX
{
    /// <summary>
    /// Driver personas, by position or by PersonaId.
    /// </summary>
    public interface IPersonaList : IDataList<IPersona, PersonaId>
    {
    }
}
