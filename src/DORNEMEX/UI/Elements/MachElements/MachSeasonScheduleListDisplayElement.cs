/*
 * Shows one entry of a season schedule: title, place, track, an image, and a playoff marker driven
 * by the data item's GetBool. With an Animator assigned, it plays darkened for regular and
 * disabled, highlighted for selected, and normal from ShowNonDarkenedState. Without one, the same
 * states fall back to toggling a darkener object. Update re-copies the data into the widgets each
 * frame. The public SetData sets content only, while the interface SetData also chooses state and
 * visibility.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements {

	public class MachSeasonScheduleListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {

		[SerializeField]
		private Image m_title_box = null;

		[SerializeField]
		private Image m_purse_box = null;

		[SerializeField]
		private Image m_image_bg = null;

		[SerializeField]
		private Image m_image = null;

		[SerializeField]
		private TextMeshProUGUI m_title_text = null;

		[SerializeField]
		private TextMeshProUGUI m_place_text = null;

		[SerializeField]
		private TextMeshProUGUI m_track_text = null;
	
		[SerializeField]
		private GameObject m_darkener = null;

		[SerializeField]
		private GameObject m_playoff_display = null;

		/// <summary>
		/// Mirrors the last GetBool value and controls whether the playoff display is active.
		/// </summary>
		private bool m_is_chase = false;

		[SerializeField]
		private Animator m_button_animator = null;

		/// <summary>
		/// Set by selection and cleared by deselection; the interface SetData reads it to keep a
		/// selected entry highlighted after new data.
		/// </summary>
		private bool m_is_selected = false;

		private IMachMenuButtonDisplayable m_data;

		/// <summary>
		/// State hashes are computed once per instance from the animator state names, so Play calls
		/// avoid hashing strings each time.
		/// </summary>
		int darkened_anim = Animator.StringToHash( "Button_Darkened" );
		int highlighted_anim = Animator.StringToHash( "Button_Highlighted" );
		int normal_anim = Animator.StringToHash( "Button_Normal" );

		/// <summary>
		/// Regular and disabled share the darkened look, so only the selected entry stands out.
		/// </summary>
		private void set_state_to_regular() {
			if( m_button_animator != null ) {
				m_button_animator.Play( darkened_anim );
			} else {
				set_to_darkened();
			}
		}

		private void set_state_to_disabled() {
			if( m_button_animator != null ) {
				m_button_animator.Play( darkened_anim );
			} else {
				set_to_darkened();
			}
		}

		private void set_state_to_selected() {
			if( m_button_animator != null ) {
				m_button_animator.Play( highlighted_anim );
			} else {
				set_to_highlight();
			}

			m_is_selected = true;
		}

		private void set_state_to_deselected() {
			if( !m_data.IsEnabled() ) {
				set_state_to_disabled();
			} else {
				set_state_to_regular();
			}
			m_is_selected = false;
		}

		private void set_to_darkened() {
			m_darkener.SetActive( true );
		}

		private void set_to_highlight() {
			m_darkener.SetActive( false );
		}

		/// <summary>
		/// In the fallback path, highlighted and normal both just hide the darkener.
		/// </summary>
		private void set_to_normal() {
			m_darkener.SetActive( false );
		}

		/// <summary>
		/// The sub heading goes to the place text and the label to the track text.
		/// </summary>
		private void update_helper( string title, string sub_heading, string label, Sprite image, bool bool_check ) {
			m_title_text.text = title;
			m_place_text.text = sub_heading;
			m_track_text.text = label;
			m_image.sprite = image;
			m_is_chase = bool_check;
			m_playoff_display.SetActive( m_is_chase );
		}

		private void do_update() {
			if( m_data != null ) {
				update_helper( m_data.GetTitle(), m_data.GetSubHeading(), m_data.GetLabel(), m_data.GetImage(), m_data.GetBool());
			} else {
				// Without data, all text is blanked, the image is cleared and the playoff display
				// is hidden.
				update_helper( string.Empty, string.Empty, string.Empty, null, false );
			}
		}

		private void Update() {
			do_update();
		}

		/// <summary>
		/// Public alternative to the interface SetData: replaces the data and refreshes content but
		/// leaves the selection state, animator and visibility untouched.
		/// </summary>
		public void SetData( IMachMenuButtonDisplayable data ) {
			m_data = data;
			do_update();
		}

		/// <summary>
		/// Removes the darkening without changing m_is_selected; a later state change can darken
		/// the entry again.
		/// </summary>
		public void ShowNonDarkenedState() {
			if( m_button_animator != null ) {
				m_button_animator.Play( normal_anim );
			} else {
				set_to_normal();
			}
		}

		#region IMachListable implementation

		/// <summary>
		/// Reapplies the selected look while m_is_selected is still set, then applies visibility,
		/// then refreshes the content immediately.
		/// </summary>
		void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data ) {
			m_data = data;

			if( m_data.IsEnabled() ) {
				if( m_is_selected ) {
					set_state_to_selected();
				} else {
					set_state_to_regular();
				}
			} else {
				set_state_to_disabled();
			}

			gameObject.SetActive( m_data.IsVisible() );

			do_update();
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected() {
			set_state_to_selected();
		}

		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() {
			yield break;
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnDeselected() {
			set_state_to_deselected();
		}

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
