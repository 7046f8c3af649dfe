using System;

namespace DORNEMEX.TrackSupport
{
    /// <summary>
    /// A restrictor that allows the messages once its condition holds.
    /// </summary>
    public class GenericMessageRestrictor : IMGIRaceMessageRelayRestrictor
    {
        private Func<bool> m_condition;

        public GenericMessageRestrictor(Func<bool> condition)
        {
            m_condition = condition;
        }

        public bool MessagesAreAllowed()
        {
            return m_condition();
        }
    }
}
