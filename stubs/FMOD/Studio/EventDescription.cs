// Stand-in for the FMOD Studio API: an event as its bank defines it; instances are made from it.
namespace FMOD.Studio
{
    public struct EventDescription
    {
        readonly EventModel m_model;

        internal EventDescription(EventModel m) { m_model = m; }

        public bool isValid() { return m_model != null; }

        public RESULT createInstance(out EventInstance instance)
        {
            if (m_model == null)
            {
                instance = new EventInstance(null);
                return RESULT.ERR_INVALID_HANDLE;
            }
            InstanceModel i = new InstanceModel(m_model);
            System.s_instances.Add(i);
            instance = new EventInstance(i);
            return RESULT.OK;
        }
    }
}
