/*
 * Renders one championship tile in a list: title, series name, ordinal place, a races-complete
 * line with a fill bar, and the series logo or a dashed placeholder. The list drives it through
 * IMachListable. SetData stores the data item, picks the starting selection state on the shared
 * OverlapingButtonAnimationSystem and refreshes at once. Update then re-reads the same item every
 * frame. Text, background and fill-bar colours are blended each frame from the animation system's
 * zoom amount, so they follow the select animation rather than switching in one step.
 */
using DORNEMEX;
using DORNEMEX.Utility;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements { 

	public class MachChampionshipListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {

		[SerializeField]
		private TextMeshProUGUI m_title_text = null;

		[SerializeField]
		private TextMeshProUGUI m_series_name_text = null;
	
		[SerializeField]
		private Image m_logo_selected_image = null;

		[SerializeField]
		private Image m_logo_deselected_image = null;

		[SerializeField]
		private CanvasGroup m_rounded_league_canvas_group = null;

		[SerializeField]
		private Image m_rounded_background = null;

		[SerializeField]
		private Image m_selected_background = null;

		[SerializeField]
		private Image m_deselected_background = null;

		[SerializeField]
		private TextMeshProUGUI m_place_text = null;

		[SerializeField]
		private TextMeshProUGUI m_percent_complete_text = null;

		[SerializeField]
		private GameObject m_dashed_rect = null;

		[SerializeField]
		private FillBar m_fillbar = null;

		[SerializeField]
		private Sprite erase_selected_background_image = null;

		[SerializeField]
		private Sprite erase_deselected_background_image = null;

		[SerializeField]
		private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys = null;

	
		/// <summary>
		/// Data item supplied by SetData; it stays null until then, and do_update falls back to
		/// blank placeholder values while it is.
		/// </summary>
		private IMachMenuButtonDisplayable m_data;
	

		private void set_state_to_regular( bool instant ) {
			m_overlaping_button_anim_sys.SetSelected( false, instant );
		}

		/// <summary>
		/// Regular and disabled send the same SetSelected(false, …) call, so the animation system
		/// draws a disabled tile like an unselected one.
		/// </summary>
		private void set_state_to_disabled( bool instant ) {
			m_overlaping_button_anim_sys.SetSelected( false, instant );
		}

		private void set_state_to_selected( bool instant ) {
			m_overlaping_button_anim_sys.SetSelected( true, instant );
		}

		/// <summary>
		/// Called on deselection; it always animates (instant false) back to unselected, choosing
		/// the disabled or regular path from the current data.
		/// </summary>
		private void set_state_to_deselected() {
			if( !m_data.IsEnabled() ) {
				set_state_to_disabled( false );
			} else {
				set_state_to_regular( false );
			}
		}

		/// <summary>
		/// Copies raw values into the tile's widgets. A place of 0 or less blanks the place text. A
		/// race total of 0 or less blanks the progress text and hides the fill bar; otherwise
		/// race_count 3 and race_total 10 show "3 / 10 Complete" and are passed to SetFillBar.
		/// </summary>
		private void update_helper( string title, string series_name, bool use_small_bar, int place, int race_count, int race_total, Sprite series_logo ) {
			// title
			m_title_text.text = title;
			m_series_name_text.text = series_name;

			// place
			if( place > 0 ) {
				m_place_text.text = StringUtil.MakeOrdinalString( place );
			} else {
				m_place_text.text = string.Empty;
			}

			// races
			if( race_total > 0 ) {
				m_percent_complete_text.text = string.Format( "{0} / {1} Complete", race_count, race_total );
				m_fillbar.gameObject.SetActive( true );
				m_fillbar.SetFillBar( race_count, race_total );
			} else {
				m_percent_complete_text.text = string.Empty;
				m_fillbar.gameObject.SetActive( false );
			}

			// A logo is shown on both the selected and deselected images. Without one, the dashed
			// rectangle stands in and the rounded league group fades to alpha 0.
			if( series_logo != null ) {
				m_logo_selected_image.gameObject.SetActive( true );
				m_logo_selected_image.sprite = series_logo;
				m_logo_deselected_image.gameObject.SetActive( true );
				m_logo_deselected_image.sprite = series_logo;
				m_dashed_rect.SetActive( false );
			} else {
				m_logo_selected_image.gameObject.SetActive( false );
				m_logo_deselected_image.gameObject.SetActive( false );
				m_dashed_rect.SetActive( true );
			}

			if( series_logo != null ) {
				m_rounded_league_canvas_group.alpha = 1;
			} else {
				m_rounded_league_canvas_group.alpha = 0;
			}

			// The grayscale material is reassigned on every refresh, keeping the deselected
			// background and logo desaturated.
			m_deselected_background.material = MachStyleSupplier.grayscaleUIMaterial;
			m_logo_deselected_image.material = MachStyleSupplier.grayscaleUIMaterial;
		}

		/// <summary>
		/// Runs each frame and from SetData. With no data it passes empty strings, zero counts and
		/// no logo, so the tile shows no place, no progress and the dashed placeholder.
		/// </summary>
		private void do_update() {
			if( m_data != null ) {
				update_helper( m_data.GetTitle(), m_data.GetLabel(), m_data.GetBool(), m_data.GetInt(), m_data.GetInt2(), m_data.GetInt3(), m_data.GetImage() );
			} else {
				update_helper( string.Empty, string.Empty, true, 0, 0, 0, null );
			}

			// title text
			m_title_text.color = Color.Lerp( MachStyleSupplier.tileTitleTextColor, MachStyleSupplier.tileTitleSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt() );

			// other text
			Color color_3 = Color.Lerp( MachStyleSupplier.tileTextColor, MachStyleSupplier.tileSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt() );
			// Color.Lerp clamps its factor to 0..1. A zoom amount of 0 gives the plain tile
			// colours, 1 gives the selected colours and 0.5 an even mix; the title above and the
			// colours below all use the same factor.
			m_place_text.color = color_3;
			m_percent_complete_text.color = color_3;

			// background color
			Color color_4 = Color.Lerp( MachStyleSupplier.tileBackgroundColor, MachStyleSupplier.tileBackgroundSelectedColor, m_overlaping_button_anim_sys.GetZoomAmt() );
			m_rounded_background.color = color_4;

			// fill bar
			if( m_fillbar.enabled ) {
				// Fill and back colours are blended only while the FillBar component itself is
				// enabled.
				Color color_5 = Color.Lerp( MachStyleSupplier.fillbarFillColor, MachStyleSupplier.fillbarFillColorSelected, m_overlaping_button_anim_sys.GetZoomAmt() );
				m_fillbar.SetFillColor( color_5 );
				Color color_6 = Color.Lerp( MachStyleSupplier.fillbarBackColor, MachStyleSupplier.fillbarBackColorSelected, m_overlaping_button_anim_sys.GetZoomAmt() );
				m_fillbar.SetBackColor( color_6 );
			}
		}

		private void Start() {
			m_overlaping_button_anim_sys.Init();
		}

		private void Update() {
			do_update();
		}

		#region IMachListable implementation

		/// <summary>
		/// Stores the item, then sets the starting state. An enabled item the animation system
		/// already reports as selected re-animates to selected, any other enabled item snaps to
		/// regular, and a disabled item snaps to unselected. Visibility comes from the item, and
		/// do_update runs immediately because Update does not run on an inactive GameObject.
		/// </summary>
		void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data ) {
			m_data = data;

			if( m_data.IsEnabled() ) {
				if( m_overlaping_button_anim_sys.GetSelected() ) {
					set_state_to_selected( false );
				} else {
					set_state_to_regular( true );
				}
			} else {
				set_state_to_disabled( true );
			}

			gameObject.SetActive( m_data.IsVisible() );

			do_update();
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected() {
			set_state_to_selected( false );
		}

		/// <summary>
		/// Forwards the animation system's interaction routine, so a caller running this coroutine
		/// waits until that routine finishes.
		/// </summary>
		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() {
			yield return m_overlaping_button_anim_sys.OnInteracted();
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnDeselected() {
			set_state_to_deselected();
		}

		/// <summary>
		/// These queries read m_data directly, so they assume SetData has already been called.
		/// </summary>
		bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled() {
			return m_data.IsEnabled();
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable() {
			return m_data.IsSelectable();
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsVisible() {
			return m_data.IsVisible();
		}

		#endregion
	}
}
