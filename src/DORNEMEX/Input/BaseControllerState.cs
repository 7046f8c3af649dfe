/*
 * Holds a fixed number of on/off and analog slots, sized once at construction. Subclasses read and
 * write them by index through the protected accessors, and Clear resets every slot to false and 0
 * without reallocating.
 */
namespace DORNEMEX.Input
{
    /// <summary>
    /// Indexed storage of a controller's buttons and analog values, all off and 0 at first.
    /// </summary>
    public class BaseControllerState
    {
        private readonly bool[] m_buttons;
        private readonly float[] m_analogs;

        public BaseControllerState(int num_buttons, int num_analogs)
        {
            m_buttons = new bool[num_buttons];
            m_analogs = new float[num_analogs];
        }

        public void Clear()
        {
            System.Array.Clear(m_buttons, 0, m_buttons.Length);
            System.Array.Clear(m_analogs, 0, m_analogs.Length);
        }

        /// <summary>
        /// An index below 0 or at or above the constructor's count throws IndexOutOfRangeException.
        /// </summary>
        protected void set_button(int idx, bool val) { m_buttons[idx] = val; }
        protected void set_analog(int idx, float val) { m_analogs[idx] = val; }
        protected bool get_button(int idx) { return m_buttons[idx]; }
        protected float get_analog(int idx) { return m_analogs[idx]; }
    }
}
