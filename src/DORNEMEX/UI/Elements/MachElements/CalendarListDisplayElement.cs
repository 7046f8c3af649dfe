/*
 * Shows one calendar entry as a list item whose look follows the bound data and the list's
 * selection. SetData copies the entry's flags into the next-event marker, the dot color and the
 * visibility, then snaps the button Animator to the end of the matching state. OnSelected and
 * OnDeselected replay the states from their start, so those changes animate. The selected flag
 * survives rebinding, so an element given new data keeps its highlight.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class CalendarListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] private GameObject m_next_event_display;
        [SerializeField] private Image      m_normal_dot;

        [SerializeField] private Color  m_regular_race_color;
        [SerializeField] private Color  m_playoff_color;

        [SerializeField] private Image      m_highlight_dot;
        [SerializeField] private Animator   m_button_animator;

        private bool m_is_selected = false;

        private IMachMenuButtonDisplayable m_data;

        private int normal_anim         = Animator.StringToHash( "Button_Normal" );
        private int highlighted_anim    = Animator.StringToHash( "Button_Highlighted" );
        /// <summary>
        /// snap_to_end sets the normalized start time for Animator.Play: 1.0 jumps to the last
        /// frame of the state, and 0.0 plays it from the start.
        /// </summary>
        private void set_state_to_regular( bool snap_to_end )
        {
            m_button_animator.Play( normal_anim, 0, snap_to_end ? 1.0f : 0.0f );
        }

        private void set_state_to_disabled( bool snap_to_end )
        {
            m_button_animator.Play( normal_anim, 0, snap_to_end ? 1.0f : 0.0f );
        }

        private void set_state_to_selected( bool snap_to_end )
        {
            m_button_animator.Play( highlighted_anim, 0, snap_to_end ? 1.0f : 0.0f );
            m_is_selected = true;
        }

        /// <summary>
        /// Falls back to the disabled look when the data is not enabled and to the normal look
        /// otherwise, and clears the flag in both cases.
        /// </summary>
        private void set_state_to_deselected( bool snap_to_end )
        {
            if ( !m_data.IsEnabled( ) )
                set_state_to_disabled( snap_to_end );
            else
                set_state_to_regular( snap_to_end );

            m_is_selected = false;
        }

        /// <summary>
        /// Must run before any other interface method, because each of them reads m_data.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data )
        {
            m_data = data;

            // GSProxy Stuff
            m_highlight_dot.color           = GameState.GSProxy.IsCareerMode( ) ? MachStyleSupplier.junkColor : MachStyleSupplier.junkColor;

            m_next_event_display.SetActive( m_data.GetBool( ) );

            // Set color, if this is a regular race or a playoff race
            m_normal_dot.color      = m_data.GetBool2( ) ? m_playoff_color : m_regular_race_color;

            // Set object state
            if ( m_data.IsEnabled( ) )
            {
                // The flag is kept from before this call, so rebinding a selected element snaps it
                // straight to the highlighted state.
                if ( m_is_selected )
                    set_state_to_selected( true );
                else
                    set_state_to_regular( true );
            }
            else
                set_state_to_disabled( true );

            // Visibility is applied last, so a hidden element still gets its colors and animator
            // state for when it is shown again.
            gameObject.SetActive( m_data.IsVisible( ) );
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected( )
        {
            set_state_to_selected( false );
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted( )
        {
            yield break;
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected( )
        {
            set_state_to_deselected( false );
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
