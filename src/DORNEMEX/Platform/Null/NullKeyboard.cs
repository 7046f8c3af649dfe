using System.Collections;

namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms without an on-screen keyboard: it closes at once as canceled, so the text
    /// being edited stays as it was.
    /// </summary>
    public class NullKeyboard : IPlatformKeyboard
    {
        private PlatformKeyboardResult m_last_result;

        public IEnumerator ShowKeyboard(string title, string description, int max_length)
        {
            m_last_result = new PlatformKeyboardResult { text = null, exit_state = PlatformKeyboardExitState.CANCELED };
            yield break;
        }

        public PlatformKeyboardResult GetLastResult()
        {
            return m_last_result;
        }

        public void CancelKeyboard()
        {
            m_last_result = new PlatformKeyboardResult { text = null, exit_state = PlatformKeyboardExitState.CANCELED };
        }
    }
}
