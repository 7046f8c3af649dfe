/*
 * Renders one part in a catalog list: its name, rank stars, durability, repair rate and
 * performance, plus either a price or an owned tag. SetData fills every text from the data's
 * CarPartDisplay and from GetInt, then picks a look. Enabled data shows the cost and takes the
 * selected or regular style. Disabled data hides the cost, shows the owned tag and is dimmed. The
 * state methods only recolor text and fade the active rank stars, and the selected flag carries
 * over when the card is rebound.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using DORNEMEX.GameState;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class CarPartCatalogCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] private Animator           m_button_animator;

        [SerializeField] private TextMeshProUGUI    m_part_name;
        [SerializeField] private CanvasGroup[]      m_rank_stars;

        [SerializeField] private Image              m_brand;
        [SerializeField] private TextMeshProUGUI    m_repair_cost;
        [SerializeField] private TextMeshProUGUI    m_durability;
        [SerializeField] private TextMeshProUGUI    m_performance;

        [SerializeField] private TextMeshProUGUI    m_cost;
        [SerializeField] private Image              m_owned_tag;

        private bool m_is_selected = false;

        private const bool IS_NOT_LOOPING = false;
        private const bool IS_SKIPPABLE = true;
        private const string EMPTY_TEXT         = "--";

        private IMachMenuButtonDisplayable m_data;

        private void set_state_to_regular( )
        {
            m_part_name.color                   = MachStyleSupplier.tileTextColor;
            m_durability.color                  = MachStyleSupplier.tileTextColor;
            m_performance.color                 = MachStyleSupplier.tileTextColor;
            m_repair_cost.color                 = MachStyleSupplier.tileTextColor;
            // When GetBool is false, the cost is drawn in the warning color, in both the regular
            // and the selected look.
            m_cost.color                        = m_data.GetBool( ) ? MachStyleSupplier.tileTextColor : MachStyleSupplier.tileWarningTextColor;

            set_rank_stars_alpha( 0.2f );
        }

        /// <summary>
        /// m_cost is not recolored here because disabled data has it hidden; the owned tag, which
        /// SetData shows only for disabled data, is dimmed instead.
        /// </summary>
        private void set_state_to_disabled( )
        {
            m_part_name.color                   = MachStyleSupplier.tileDisabledTextColor;
            m_durability.color                  = MachStyleSupplier.tileDisabledTextColor;
            m_performance.color                 = MachStyleSupplier.tileDisabledTextColor;
            m_repair_cost.color                 = MachStyleSupplier.tileDisabledTextColor;
            m_owned_tag.color                   = MachStyleSupplier.tileDisabledTextColor;

            set_rank_stars_alpha( 0.05f );
        }

        private void set_state_to_selected( )
        {
            m_is_selected = true;

            m_part_name.color                   = MachStyleSupplier.tileSelectedTextColor;
            m_durability.color                  = MachStyleSupplier.tileSelectedTextColor;
            m_performance.color                 = MachStyleSupplier.tileSelectedTextColor;
            m_repair_cost.color                 = MachStyleSupplier.tileSelectedTextColor;
            m_cost.color                        = m_data.GetBool( ) ? MachStyleSupplier.tileSelectedTextColor : MachStyleSupplier.tileWarningTextColor;

            set_rank_stars_alpha( 1f );
        }

        private void set_state_to_deselected( )
        {
            if ( !m_data.IsEnabled( ) )
                set_state_to_disabled( );
            else
                set_state_to_regular( );

            m_is_selected               = false;
        }

        /// <summary>
        /// Changes only active stars, which are those below the rank; the alpha is 1 when selected,
        /// 0.2 for regular and 0.05 for disabled.
        /// </summary>
        private void set_rank_stars_alpha( float a )
        {
            for ( int i = 0; i < m_rank_stars.Length; ++i )
            {
                if ( m_rank_stars[i].gameObject.activeSelf )
                    m_rank_stars[i].alpha = a;
            }
        }

        /// <summary>
        /// Must come before the other interface methods, because they read m_data. The texts are
        /// filled before the enabled check, so both looks show the part's details.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data )
        {
            m_data                              = data;

            CarPartDisplay part_display         = m_data.GetCarPartDisplay( );
            m_part_name.text                    = part_display.name;
            m_durability.text                   = CareerProgressUtil.GetDurabilityText( part_display.durability );

            for ( int i = 0; i < m_rank_stars.Length; ++i )
            {
                // Activation is set here, before any state method runs, so set_rank_stars_alpha
                // sees the right stars; rank 2 turns on stars 0 and 1.
                m_rank_stars[i].gameObject.SetActive( i < part_display.rank );
            }

            m_repair_cost.text                  = CareerProgressUtil.GetRepairRateText( part_display.repairRate );

            // GetInt 8000 shows $8,000; zero or below shows the dash placeholder.
            m_cost.text                         = m_data.GetInt( ) > 0 ? string.Format( "${0:#,0}", m_data.GetInt( ) ) : EMPTY_TEXT;
            m_performance.text                  = string.Format( "{0}", part_display.performanceSkill );

            if ( m_data.IsEnabled( ) )
            {
                m_cost.gameObject.SetActive( true );
                m_owned_tag.gameObject.SetActive( false );

                // Deselected resolves to the regular look here, because this branch runs only for
                // enabled data.
                if ( m_is_selected )
                    set_state_to_selected( );
                else
                    set_state_to_deselected( );
            }
            else
            {
                m_cost.gameObject.SetActive( false );
                m_owned_tag.gameObject.SetActive( true );

                set_state_to_disabled( );
            }

            // Visibility is applied after the content and styling, so a hidden card is already
            // filled in when it is shown.
            gameObject.SetActive( m_data.IsVisible( ) );
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected( )
        {
            set_state_to_selected( );
        }

        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted( )
        {
            yield break;
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected( )
        {
            set_state_to_deselected( );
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
