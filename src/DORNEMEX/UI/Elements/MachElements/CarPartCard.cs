/*
 * Renders one car part as a list card and restyles it as the list's selection moves over it.
 * SetData sorts the bound data into three layouts: an enabled part with name, icon, brand, rank
 * stars, repair cost and fill bars; disabled data with a negative GetInt, which clears everything
 * and shows the empty display; and any other disabled data, drawn as a "None" tile with dashes.
 * Each layout then calls a state method, which recolors text, icons and bars and may set star
 * alpha. OnSelected and OnDeselected reuse those state methods, and the selected flag is kept
 * across rebinds.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using DORNEMEX.GameState;
using UnityEngine.UI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class CarPartCard : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField] private Animator           m_button_animator;

        [SerializeField] private TextMeshProUGUI    m_part_name;
        [SerializeField] private Image              m_part_icon;
        [SerializeField] private Image              m_in_use_icon;
        [SerializeField] private TextMeshProUGUI    m_in_use_text;

        [SerializeField] private GameObject         m_warning_icon;
        /// <summary>
        /// SetData switches these stars on by rank, and the state methods change alpha only on
        /// active stars, so activation has to happen first.
        /// </summary>
        [SerializeField] private CanvasGroup[]      m_rank_stars;

        [SerializeField] private FillBar            m_condition_fill_bar;
        [SerializeField] private TextMeshProUGUI    m_condition_text;

        [SerializeField] private TextMeshProUGUI    m_repair_cost;
        [SerializeField] private FillBar            m_durability_fill_ring;
        [SerializeField] private TextMeshProUGUI    m_performance;

        [SerializeField] private Image              m_brand;

        [SerializeField] private GameObject         m_empty_display;

        private bool                m_is_selected   = false;

        private const bool          IS_NOT_LOOPING  = false;
        private const bool          IS_SKIPPABLE    = true;
        /// <summary>
        /// Point size that a TextMeshPro size tag gives to the " / max" part of the performance
        /// text.
        /// </summary>
        private const int           MAX_PERFORMANCE_SIZE = 24;
        /// <summary>
        /// Placeholder shown in place of a missing cost, condition or performance value.
        /// </summary>
        private const string        EMPTY_TEXT      = "--";

        private IMachMenuButtonDisplayable m_data;

        /// <summary>
        /// Used for an enabled card that is not selected; it reads the CarPartDisplay again, so
        /// m_data must already be set.
        /// </summary>
        private void set_state_to_regular( )
        {
            // ToHtmlStringRGB gives six hex digits with no '#', which is why the format string
            // adds one before the color.
            string max_perf_color = ColorUtility.ToHtmlStringRGB( MachStyleSupplier.tileAltTextColor );
            CarPartDisplay part_display     = m_data.GetCarPartDisplay( );

            m_part_name.color               = MachStyleSupplier.tileTextColor;
            m_performance.color             = MachStyleSupplier.tileTextColor;
            m_repair_cost.color             = MachStyleSupplier.tileTextColor;
            m_in_use_icon.color         = MachStyleSupplier.tileTextColor;
            m_in_use_text.color         = MachStyleSupplier.tileTextColor;
            m_part_icon.color               = MachStyleSupplier.iconColor;
            // Only the alpha changes, so the brand keeps its own tint: a quarter here, 0.15 when
            // disabled and full when selected.
            m_brand.color                   = new Color( m_brand.color.r, m_brand.color.g, m_brand.color.b, 0.25f );
            m_condition_text.color          = CareerProgressUtil.GetPartConditionThresholdColor( part_display.conditionStatus );

            m_condition_fill_bar.SetBackColor( MachStyleSupplier.fillbarBackColor );
            // The condition bar and the condition text share the threshold color, so the bar and
            // the label show the same status.
            m_condition_fill_bar.SetFillColor( CareerProgressUtil.GetPartConditionThresholdColor( part_display.conditionStatus ) );
            
            m_durability_fill_ring.SetBackColor( MachStyleSupplier.fillbarBackColor );
            m_durability_fill_ring.SetFillColor( MachStyleSupplier.fillbarFillColor );

            m_durability_fill_ring.SetTextColor( MachStyleSupplier.fillbarFillColor );
            // With performanceSkill 7 and performanceSkillMax 10 this gives +7 followed by " / 10"
            // inside a size-24 tag, tinted in the alt text color.
            m_performance.text              = $"+{part_display.performanceSkill}<size=\"{MAX_PERFORMANCE_SIZE}\"><color=#{max_perf_color}> / {part_display.performanceSkillMax}</color></size>";

            // using Alpha because of CanvasGroup
            for ( int i = 0; i < m_rank_stars.Length; ++i )
            {
                // Inactive stars, those at or past the rank, keep their alpha; with rank 2, only
                // stars 0 and 1 are set to 0.2.
                if ( m_rank_stars[i].gameObject.activeSelf )
                {
                    m_rank_stars[i].alpha = 0.2f;
                }
            }
        }

        /// <summary>
        /// Leaves the performance text and star alpha as they are, and replaces the condition fill
        /// color set in SetData with the disabled fill color.
        /// </summary>
        private void set_state_to_disabled( )
        {
            m_part_name.color                   = MachStyleSupplier.tileDisabledTextColor;
            m_performance.color                 = MachStyleSupplier.tileDisabledTextColor;
            m_repair_cost.color                 = MachStyleSupplier.tileDisabledTextColor;
            m_in_use_icon.color             = MachStyleSupplier.tileDisabledTextColor;
            m_in_use_text.color             = MachStyleSupplier.tileDisabledTextColor;
            m_condition_text.color              = MachStyleSupplier.tileDisabledTextColor;
            m_part_icon.color                   = MachStyleSupplier.iconDisabledColor;
            m_brand.color                       = new Color( m_brand.color.r, m_brand.color.g, m_brand.color.b, 0.15f );

            m_condition_fill_bar.SetBackColor( MachStyleSupplier.fillbarBackColorDisabled );
            m_condition_fill_bar.SetFillColor( MachStyleSupplier.fillbarFillColorDisabled );
            m_durability_fill_ring.SetBackColor( MachStyleSupplier.fillbarBackColorDisabled );
            m_durability_fill_ring.SetFillColor( MachStyleSupplier.fillbarFillColorDisabled );
        }

        /// <summary>
        /// Sets the flag before any styling, then reads the part display again to rebuild the
        /// performance text with the selected color in the max part.
        /// </summary>
        private void set_state_to_selected( )
        {
            m_is_selected = true;

            string max_perf_color               = ColorUtility.ToHtmlStringRGB( MachStyleSupplier.tileSelectedTextColor );
            CarPartDisplay part_display         = m_data.GetCarPartDisplay( );

            m_part_name.color                   = MachStyleSupplier.tileSelectedTextColor;
            m_performance.color                 = MachStyleSupplier.tileSelectedTextColor;
            m_repair_cost.color                 = MachStyleSupplier.tileAltTextColor;
            m_in_use_icon.color                 = MachStyleSupplier.tileSelectedTextColor;
            m_in_use_text.color                 = MachStyleSupplier.tileSelectedTextColor;
            m_part_icon.color                   = MachStyleSupplier.iconSelectedColor;
            m_brand.color                       = new Color( m_brand.color.r, m_brand.color.g, m_brand.color.b, 1.0f );
            m_condition_text.color              = MachStyleSupplier.tileAltTextColor;

            m_condition_fill_bar.SetBackColor( MachStyleSupplier.fillbarBackColorSelected );
            m_condition_fill_bar.SetFillColor( CareerProgressUtil.GetPartConditionThresholdColor( part_display.conditionStatus ) );
            m_durability_fill_ring.SetBackColor( MachStyleSupplier.fillbarBackColorSelected );
            m_durability_fill_ring.SetFillColor( MachStyleSupplier.fillbarFillColorSelected );

            m_durability_fill_ring.SetTextColor( MachStyleSupplier.fillbarBackColorSelected );

            m_performance.text                  = $"+{part_display.performanceSkill}<size=\"{MAX_PERFORMANCE_SIZE}\"><color=#{max_perf_color}> / {part_display.performanceSkillMax}</color></size>";

            // using Alpha because of CanvasGroup
            for ( int i = 0; i < m_rank_stars.Length; ++i )
            {
                if ( m_rank_stars[i].gameObject.activeSelf )
                {
                    m_rank_stars[i].alpha = 1f;
                }
            }
        }

        /// <summary>
        /// Runs when selection is lost and for an unselected rebind; the enabled check sends
        /// disabled data to the dimmed look.
        /// </summary>
        private void set_state_to_deselected( )
        {
            if ( !m_data.IsEnabled( ) )
                set_state_to_disabled( );
            else
                set_state_to_regular( );

            m_is_selected = false;
        }

        /// <summary>
        /// Must be called before the other interface methods, which all read m_data.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data )
        {
            m_data = data;

            // Branch order matters: for enabled data GetInt is the repair cost, and only for
            // disabled data does its sign choose between the two other layouts.
            if ( m_data.IsEnabled( ) )
            {
                m_empty_display.SetActive( false );
                CarPartDisplay part_display         = m_data.GetCarPartDisplay( );
                m_part_name.text                    = part_display.name;
                m_part_icon.sprite                  = part_display.icon;
                m_part_icon.enabled                 = true;

                m_brand.enabled                     = true;
				m_brand.sprite                      = part_display.brandLogo;

                m_in_use_icon.gameObject.SetActive( m_data.GetBool( ) );
                m_in_use_text.gameObject.SetActive( m_data.GetBool( ) );

                m_durability_fill_ring.SetFillBar( part_display.durability, part_display.durabilityMax );
                m_durability_fill_ring.gameObject.SetActive( true );
                m_condition_fill_bar.gameObject.SetActive( true );

                for ( int i = 0; i < m_rank_stars.Length; ++i )
                {
                    // Rank 3 on a five-star strip turns on stars 0, 1 and 2 and turns off stars 3
                    // and 4.
                    m_rank_stars[i].gameObject.SetActive( i < part_display.rank );
                }

                // GetInt 12500 prints $12,500 using the current culture's group separator; 0 or
                // any negative value prints the dash placeholder.
                m_repair_cost.text                  = m_data.GetInt( ) > 0 ? string.Format( "${0:#,0}", m_data.GetInt( ) ) : EMPTY_TEXT;
                m_condition_fill_bar.SetFillBar( part_display.condition, part_display.conditionMax );
                m_condition_fill_bar.SetFillColor( CareerProgressUtil.GetPartConditionThresholdColor( part_display.conditionStatus ) );
                m_condition_text.text               = CareerProgressUtil.GetPartConditionThresholdName( part_display.conditionStatus );
                m_warning_icon.SetActive( false );

                if ( m_is_selected )
                    set_state_to_selected( );
                else
                    set_state_to_deselected( );
            }
            else if ( m_data.GetInt( ) < 0 )
            {
                // Disabled data with a negative GetInt: every field is cleared and both bars are
                // hidden, leaving only m_empty_display to mark the slot.
                m_part_icon.enabled                 = false;
                m_part_name.text                    = string.Empty;

                m_brand.enabled                     = false;
                m_condition_text.text               = string.Empty;
                m_repair_cost.text                  = string.Empty;

                // Both bars are reset to 0 of 1 before they are hidden, which clears the fill left
                // by any part bound to this card earlier.
                m_condition_fill_bar.SetFillBar( 0, 1 );
                m_condition_fill_bar.gameObject.SetActive( false );
                m_durability_fill_ring.SetFillBar( 0, 1, false );
                m_durability_fill_ring.gameObject.SetActive( false );

                m_performance.text                  = string.Empty;

                m_warning_icon.SetActive( false );

                m_in_use_icon.gameObject.SetActive( false );
                m_in_use_text.gameObject.SetActive( false );

                m_empty_display.SetActive( true );

                for ( int i = 0; i < m_rank_stars.Length; ++i )
                {
                    m_rank_stars[i].gameObject.SetActive( false );
                }

                // Applies the disabled colors to the cleared fields; all stars were turned off
                // above, so their alpha does not matter here.
                set_state_to_disabled( );
            }
            else // Blank part tile
            {
                // Any other disabled data, with GetInt zero or more, gets a visible tile that
                // keeps the part icon from the data but shows None, dashes and empty bars.
                m_part_icon.sprite                  = m_data.GetCarPartDisplay( ).icon;
                m_part_icon.enabled                 = true;
                m_part_name.text                    = "None";

                m_brand.enabled                     = false;
                m_condition_text.text               = EMPTY_TEXT;
                m_repair_cost.text                  = EMPTY_TEXT;

                m_condition_fill_bar.SetFillBar( 0, 1 );
                m_condition_fill_bar.gameObject.SetActive( true );
                m_durability_fill_ring.SetFillBar( 0, 1, false );
                m_durability_fill_ring.gameObject.SetActive( true );

                // Argument 2 fills the size tag, so the result is -- followed by " / --" at size
                // 24, the same shape as the enabled performance text.
                m_performance.text                  = string.Format( "{0}<size=\"{2}\"> / {1}</size>", EMPTY_TEXT, EMPTY_TEXT, MAX_PERFORMANCE_SIZE );

                m_warning_icon.SetActive( false );

                m_in_use_icon.gameObject.SetActive( false );
                m_in_use_text.gameObject.SetActive( false );

                // m_empty_display stays off here, and that is what sets this tile apart from the
                // cleared slot above.
                m_empty_display.SetActive( false );

                for ( int i = 0; i < m_rank_stars.Length; ++i )
                {
                    m_rank_stars[i].gameObject.SetActive( false );
                }

                set_state_to_disabled( );
            }

            // Runs after every branch, so a hidden card still holds its data and styling for when
            // it is shown.
            gameObject.SetActive( m_data.IsVisible( ) );
        }

        /// <summary>
        /// set_state_to_selected does not check IsEnabled, so selection applies the selected colors
        /// to enabled and disabled data alike.
        /// </summary>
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
