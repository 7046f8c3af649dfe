/*
 * Shows a header line naming the current sort order, taking the label from the bound data and
 * wrapping it in the TextMeshPro Accent style. The card has no selection look, so OnSelected and
 * OnDeselected do nothing. Its enabled, selectable and visible answers come straight from the
 * data.
 */
using System.Collections;
using UnityEngine;
using DORNEMEX.GameState;
using DORNEMEX.Utility;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class CarPartCatalogSortCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] private TextMeshProUGUI m_name;

        private IMachMenuButtonDisplayable m_data;

        void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data )
        {
            m_data = data;

            // A label of Price shows as "Sorted by Price", with the word Price in the Accent
            // style.
            m_name.text = string.Format( "Sorted by <style=\"Accent\">{0}</style>", m_data.GetLabel( ) );
            gameObject.SetActive( m_data.IsVisible( ) );
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected( )
        {
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted( )
        {
            yield break;
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected( )
        {
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled( )
        {
            return ( m_data.IsEnabled( ) );
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable( )
        {
            return ( m_data.IsSelectable( ) );
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsVisible( )
        {
            return ( m_data.IsVisible( ) );
        }
    }
}
