using TMPro;
using UnityEngine;

using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Common_MachBasicScreen
{
    /// <summary>
    /// A plain screen with a title, a message and a busy indicator, for handlers that only tell
    /// the user what is going on while they wait for something.
    /// </summary>
    public class Common_MachBasicScreen : AMachScreen
    {
        [SerializeField]
        private TextMeshProUGUI m_title_text;
        [SerializeField]
        private TextMeshProUGUI m_message_text;
        [SerializeField]
        private GameObject m_busy_indicator;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetMessage", set_message);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowBusy", show_busy);
        }

        private void set_title(string title)
        {
            m_title_text.text = title;
        }

        private void set_message(string message)
        {
            m_message_text.text = message;
        }

        private void show_busy(bool busy)
        {
            m_busy_indicator.SetActive(busy);
        }
    }
}
