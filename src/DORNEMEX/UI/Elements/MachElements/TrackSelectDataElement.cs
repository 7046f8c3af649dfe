
/*
 * A track menu entry with an id, up to two labels and a locked flag.
 */
namespace DORNEMEX.UI.Elements.MachElements
{
    public class TrackSelectDataElement : AMachListDataElement
    {
        private string m_id;

        protected string m_label;
        protected string m_label2;

        protected bool m_is_locked;

        /// <summary>
        /// Single-label form: the label doubles as the id, the second label is empty and the track
        /// is unlocked.
        /// </summary>
        public TrackSelectDataElement(string label)
        {
            m_id = label;
            m_label = label;
            m_label2 = string.Empty;
            m_is_locked = false;
        }

        public TrackSelectDataElement(string id, string label, bool locked)
        {
            m_id = id;
            m_label = label;
            m_label2 = string.Empty;
            m_is_locked = locked;
        }

        public TrackSelectDataElement(string id, string label, string label2, bool locked)
        {
            m_id = id;
            m_label = label;
            m_label2 = label2;
            m_is_locked = locked;
        }

        public override string GetId()
        {
            return m_id;
        }
        public override string GetLabel()
        {
            return m_label;
        }
        public override string GetLabel2()
        {
            return m_label2;
        }
        /// <summary>
        /// The locked state comes out through GetBool, so true means locked.
        /// </summary>
        public override bool GetBool()
        {
            return m_is_locked;
        }
    }
    // TrackSelectDataElement
} // DORNEMEX
