/*
 * Holds one network error fixed at construction: its type, its message, and whether the user goes
 * back to the main menu or to sign-in.
 */
namespace DORNEMEX.GameState
{
    public class NetError : INetError
    {
        private readonly NetErrorType m_type;
        private readonly string m_message;
        private readonly bool m_bounce_to_main_menu;
        private readonly bool m_log_in_again;

        /// <summary>
        /// Nothing is checked here; both flags may be true at once.
        /// </summary>
        public NetError(NetErrorType type, string message, bool bounce_to_main_menu, bool log_in_again)
        {
            m_type = type;
            m_message = message;
            m_bounce_to_main_menu = bounce_to_main_menu;
            m_log_in_again = log_in_again;
        }

        public NetErrorType Type() { return m_type; }

        public string Message() { return m_message; }

        public bool UserShouldGetBouncedToMainMenu() { return m_bounce_to_main_menu; }

        public bool UserShouldTryLoggingInAgain() { return m_log_in_again; }
    }
}
