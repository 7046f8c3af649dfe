/*
 * Displays one legal page in a list, putting the data item's title in the page text and its label
 * in the legal text, using legacy UI Text components. Selection, deselection and disabling have no
 * visual effect here because every state method is empty. Update re-reads the item each frame and
 * blanks both texts while no data has been set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements { 

	public class MachLegalListDisplayElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {

		#region Editor Variables

		[SerializeField]
		private Text m_page_text = null;

		[SerializeField]
		private Text m_legal_text = null;

		#endregion Editor Variables

		#region Private Variables

		private IMachMenuButtonDisplayable m_data;

		#endregion Private Variables
		
		
		#region Private Functions
		
		private void set_state_to_regular() {
		}
		
		private void set_state_to_disabled() {
		}

		private void set_state_to_selected() {
		}

		private void set_state_to_deselected() {
			if( !m_data.IsEnabled() ) {
				set_state_to_disabled();
			} else {
				set_state_to_regular();
			}
		}
		
		private void update_helper( string page_text, string legal_text ) {
			m_page_text.text = page_text;
			m_legal_text.text = legal_text;
		}

		private void do_update() {
			if( m_data != null ) {
				update_helper( m_data.GetTitle(), m_data.GetLabel() );
			} else {
				update_helper( string.Empty, string.Empty );
			}
		}

		#endregion

		#region Unity Functions

		private void Update() {
			do_update();
		}

		#endregion

		#region IMachListable implementation
		
		/// <summary>
		/// Picks regular or disabled from the item and hides the object when the item is not
		/// visible. It then fills the text immediately, since Update stops on an inactive object.
		/// </summary>
		void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data ) {
			m_data = data;
			
			if( m_data.IsEnabled() ) {
				set_state_to_regular();
			} else {
				set_state_to_disabled();
			}

			gameObject.SetActive( m_data.IsVisible() );

			do_update();
		}
		
		void IMachListable<IMachMenuButtonDisplayable>.OnSelected() {
			set_state_to_selected();
		}

		/// <summary>
		/// Nothing to animate, so a caller's coroutine continues straight away.
		/// </summary>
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
