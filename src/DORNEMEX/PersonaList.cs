namespace DORNEMEX
{
    /// <summary>
    /// Persona list looked up by PersonaId.
    /// </summary>
    public class PersonaList : IdDataList<PersonaResourceList, Persona, IPersona, PersonaId>, IPersonaList
    {
        public PersonaList(PersonaResourceList prl) : base(prl)
        {
        }
    }
}
