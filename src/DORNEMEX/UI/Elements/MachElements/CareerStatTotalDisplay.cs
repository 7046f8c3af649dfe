/*
 * Shows one titled career total. The int overload formats the count through StringUtil and
 * highlights only nonzero values, while the string overload always highlights.
 */
using UnityEngine;
using TMPro;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class CareerStatTotalDisplay : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI m_title_text;
        [SerializeField] private TextMeshProUGUI m_value_text;

        public void _set_title( string text )
        {
            m_title_text.text = text;
        }

        private void _set_stat( string value, bool nonzero )
        {
            m_value_text.text  = value;
            m_value_text.color = nonzero ? MachStyleSupplier.titleHighlightColor : MachStyleSupplier.titleColor;
        }

        public void SetData( string title, int value )
        {
            _set_title( title );
            // A value of 0 keeps the plain title color, while 5 or -3 gets the highlight color.
            _set_stat( StringUtil.MakeCountString( value ), value != 0 );
        }

        public void SetData( string title, string value )
        {
            _set_title( title );
            _set_stat( value, true );
        }
    }
}
