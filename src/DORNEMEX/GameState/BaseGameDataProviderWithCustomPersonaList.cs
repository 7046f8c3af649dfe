namespace DORNEMEX.GameState
{
    /// <summary>
    /// The current league's data with a persona list of the mode's own, e.g. one that puts the
    /// players' drivers first.
    /// </summary>
    public class BaseGameDataProviderWithCustomPersonaList : BaseGameDataProvider
    {
        private IPersonaList m_persona_list;

        public BaseGameDataProviderWithCustomPersonaList(IPersonaList persona_list)
        {
            m_persona_list = persona_list;
        }

        public override IPersonaList personaList
        {
            get { return m_persona_list; }
        }
    }
}
