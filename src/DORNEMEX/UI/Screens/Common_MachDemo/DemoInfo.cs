using System;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Common_MachDemo
{
    /// <summary>
    /// One track a demo build offers: the event the demo race runs.
    /// </summary>
    [Serializable]
    public class DemoInfo
    {
        [SerializeField] private EventInfo m_event_info;

        public IEventInfo eventInfo
        {
            get { return m_event_info; }
        }
    }
}
