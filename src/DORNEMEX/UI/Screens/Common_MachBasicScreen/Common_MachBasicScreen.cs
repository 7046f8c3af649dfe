using DORNEMEX.UI.MachUI;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Common_MachBasicScreen
{
    /// <summary>
    /// A plain screen of a title and a message, for handlers that only need to tell the player
    /// what is going on (such as connecting to the game server). Its handler sets the texts through
    /// "SetTitle" and "SetMessage".
    /// </summary>
    public class Common_MachBasicScreen : AMachScreen
    {
        [SerializeField]
        private TextMeshProUGUI m_title_text;
        [SerializeField]
        private TextMeshProUGUI m_message_text;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetMessage", set_message);
        }

        private void set_title(string title)
        {
            m_title_text.text = title;
        }

        private void set_message(string message)
        {
            m_message_text.text = message;
        }
    }
}
