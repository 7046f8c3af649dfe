using System.Collections.Generic;
using DORNEMEX.Types;

namespace DORNEMEX.UI
{
    /// <summary>
    /// The screen history: for each screen that uses it, the id of the element last selected
    /// there, so a screen the player comes back to opens on the same choice. A screen entered going
    /// forward starts from its default choice.
    /// </summary>
    public class UIScreenHistory : Singleton<UIScreenHistory>
    {
        private readonly Dictionary<string, string> m_selections = new Dictionary<string, string>();
        private readonly List<string> m_screens = new List<string>();

        /// <summary>
        /// The screen now shown; entering going forward forgets its stored selection.
        /// </summary>
        public void EnterScreen(string screen_id, bool going_forward)
        {
            m_screens.Add(screen_id);
            if (going_forward)
            {
                m_selections.Remove(screen_id);
            }
        }

        /// <summary>
        /// The screen is closed; the one entered before it is current again.
        /// </summary>
        public void LeaveScreen(string screen_id)
        {
            m_screens.Remove(screen_id);
        }

        /// <summary>
        /// The stored selection of the current screen, or null.
        /// </summary>
        public string SelectionStorageGetSelected()
        {
            string selection;
            if (m_screens.Count > 0 && m_selections.TryGetValue(m_screens[m_screens.Count - 1], out selection))
            {
                return selection;
            }
            return null;
        }

        public void SelectionStorageSetSelected(string selection)
        {
            if (m_screens.Count > 0)
            {
                m_selections[m_screens[m_screens.Count - 1]] = selection;
            }
        }
    }
}
