/*
 * Shows a league logo tile whose selected and deselected images both take the data item's sprite.
 * Update reassigns those sprites every frame and clears them while no data is set. SetData only
 * stores the item, chooses the selection state on the OverlapingButtonAnimationSystem and applies
 * visibility, so the logo appears on the next Update.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements {

	public class MachHorizontalLeagueVisualElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {

		#region editor assignments

		[SerializeField]
		private Image m_logo_selected_image = null;

		[SerializeField]
		private Image m_logo_deselected_image = null;

		[SerializeField]
		private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys = null;

		#endregion

		private IMachMenuButtonDisplayable m_data;

		private void set_state_to_regular( bool instant ) {
			m_overlaping_button_anim_sys.SetSelected( false, instant );
		}

		private void set_state_to_selected( bool instant ) {
			m_overlaping_button_anim_sys.SetSelected( true, instant );
		}

		/// <summary>
		/// Empty, so a disabled item leaves the animation system in whatever selection state it
		/// already had.
		/// </summary>
		private void set_state_to_disabled() {
		}

		private void set_visuals_from_data( bool is_data_valid ) {
			if( is_data_valid ) {
				m_logo_selected_image.sprite = m_data.GetImage();
				m_logo_deselected_image.sprite = m_data.GetImage();
			} else {
				m_logo_selected_image.sprite = null;
				m_logo_deselected_image.sprite = null;
			}
		}


		private void OnAwake() {
			set_state_to_regular( true );
		}

		private void Start() {
			m_overlaping_button_anim_sys.Init();
		}

		private void Update() {
			set_visuals_from_data( m_data != null );
		}

		#region IMachListable implementation

		/// <summary>
		/// Enabled items keep a selection already held by the animation system (animated) or snap
		/// to regular; disabled items change nothing.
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
				set_state_to_disabled();
			}

			gameObject.SetActive( m_data.IsVisible() );
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected() {
			set_state_to_selected( false );
		}

		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() {
			yield return m_overlaping_button_anim_sys.OnInteracted();
		}

		/// <summary>
		/// Enabled items animate back to unselected; disabled items keep their current animation
		/// state.
		/// </summary>
		void IMachListable<IMachMenuButtonDisplayable>.OnDeselected() {
			if( m_data.IsEnabled() ) {
				set_state_to_regular( false );
			} else {
				set_state_to_disabled();
			}
		}

		/// <summary>
		/// These queries dereference m_data, so they assume SetData has run.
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
