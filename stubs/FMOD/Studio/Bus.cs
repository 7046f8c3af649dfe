// Stand-in for the FMOD Studio API: a mixer bus; what plays on it sounds at its volume.
namespace FMOD.Studio
{
    public struct Bus
    {
        readonly BusModel m_model;

        internal Bus(BusModel m) { m_model = m; }

        public bool isValid() { return m_model != null; }

        public RESULT setVolume(float volume)
        {
            if (m_model == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_model.volume = volume;
            return RESULT.OK;
        }

        public RESULT getVolume(out float volume)
        {
            volume = m_model == null ? 0f : m_model.volume;
            return m_model == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
    }
}
