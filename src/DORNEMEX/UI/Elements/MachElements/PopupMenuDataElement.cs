
/*
 * A plain label entry for popup menus, exposing an id and up to two labels.
 */
namespace DORNEMEX.UI.Elements.MachElements
{
    public class PopupMenuDataElement : AMachListDataElement
    {
        private string m_id;

        /// <summary>
        /// Protected so subclasses can read or change the labels the getters return.
        /// </summary>
        protected string m_label;
        protected string m_label2;

        /// <summary>
        /// With one argument the label also serves as the id. Both shorter constructors leave the
        /// second label empty.
        /// </summary>
        public PopupMenuDataElement(string label)
        {
            m_id = label;
            m_label = label;
            m_label2 = string.Empty;

        }

        public PopupMenuDataElement(string id, string label)
        {
            m_id = id;
            m_label = label;
            m_label2 = string.Empty;
        }

        public PopupMenuDataElement(string id, string label, string label2)
        {
            m_id = id;
            m_label = label;
            m_label2 = label2;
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
    }
    // PopupMenuDataElement
} // DORNEMEX
