/*
 * Shows one experience tile with a title and an image, taking both from an
 * IMachMenuButtonDisplayable handed over through IMachListable.SetData. Selection is delegated to
 * an OverlapingButtonAnimationSystem, which Start initialises; regular and disabled both send it
 * SetSelected(false, …). Update copies the title and image again every frame, so changes in the
 * data item appear without another SetData call.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements { 

	public class MachExperienceListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {

		[SerializeField]
		private TextMeshProUGUI m_title_text = null;

		[SerializeField]
		private Image m_image = null;
	
		[SerializeField]
		private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys = null;

	
		private IMachMenuButtonDisplayable m_data;
	

		private void set_state_to_regular( bool instant ) {
			m_overlaping_button_anim_sys.SetSelected( false, instant );
		}

		private void set_state_to_disabled( bool instant ) {
			m_overlaping_button_anim_sys.SetSelected( false, instant );
		}

		private void set_state_to_selected( bool instant ) {
			m_overlaping_button_anim_sys.SetSelected( true, instant );
		}
	
		private void set_state_to_deselected() {
			if( !m_data.IsEnabled() ) {
				set_state_to_disabled( false );
			} else {
				set_state_to_regular( false );
			}
		}

		private void Start() {
			m_overlaping_button_anim_sys.Init();
		}
	
		private void update_helper( string title, Sprite image ) {
			m_title_text.text = title;
			m_image.sprite = image;
		}

		/// <summary>
		/// With no data yet, blanks the title and clears the image sprite.
		/// </summary>
		private void do_update() {
			if( m_data != null ) {
				update_helper( m_data.GetTitle(), m_data.GetImage() );
			} else {
				update_helper( string.Empty, null );
			}
		}

		private void Update() {
			do_update();
		}

		#region IMachListable implementation

		/// <summary>
		/// An enabled item already marked selected by the animation system re-animates to selected;
		/// other enabled items snap to regular and disabled ones snap to unselected. do_update runs
		/// at once so an object hidden by IsVisible still gets its content.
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
		/// Completes when the animation system's interaction routine does.
		/// </summary>
		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() {
			yield return m_overlaping_button_anim_sys.OnInteracted();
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
