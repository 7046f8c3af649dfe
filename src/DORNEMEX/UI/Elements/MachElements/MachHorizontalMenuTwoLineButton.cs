/*
 * A two-line text button whose labels come from the data item's GetLabel and GetLabel2. It has no
 * Update, so the text changes only when SetData calls do_update. The state methods are virtual and
 * all set both labels to the same text colour. They differ only in whether they record
 * m_is_selected, which SetData reads to restore selection when new data arrives.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements { 

	public class MachHorizontalMenuTwoLineButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {

		const int MAX_NAME_SIZE = 10;
	
		[SerializeField]
		private TextMeshProUGUI m_label_1_text = null;

		[SerializeField]
		private TextMeshProUGUI m_label_2_text = null;

		/// <summary>
		/// Set by the selected and regular states; the disabled state leaves it unchanged.
		/// </summary>
		protected bool m_is_selected = false;

		protected IMachMenuButtonDisplayable m_data;
	
		protected virtual void set_state_to_regular() {
			m_label_1_text.color = MachStyleSupplier.driverSelectTextColor;
			m_label_2_text.color = MachStyleSupplier.driverSelectTextColor;
			m_is_selected = false;
		}
	
		/// <summary>
		/// Does not touch m_is_selected, so an item disabled while selected is restored as selected
		/// if SetData later sees it enabled.
		/// </summary>
		protected virtual void set_state_to_disabled() {
			m_label_1_text.color = MachStyleSupplier.driverSelectTextColor;
			m_label_2_text.color = MachStyleSupplier.driverSelectTextColor;
		}
		
		protected virtual void set_state_to_selected() {
			m_label_1_text.color = MachStyleSupplier.driverSelectTextColor;
			m_label_2_text.color = MachStyleSupplier.driverSelectTextColor;
			m_is_selected = true;
		}

		private void OnAwake() {
			set_state_to_regular();
		}

		/// <summary>
		/// Virtual so subclasses can change how labels are filled; with no data both labels are
		/// blanked.
		/// </summary>
		protected virtual void do_update() {
			if( m_data != null ) {
				m_label_1_text.text = m_data.GetLabel();
				m_label_2_text.text = m_data.GetLabel2();

				// A null or empty first label read back from the text component is written as
				// string.Empty.
				bool is_valid = !string.IsNullOrEmpty( m_label_1_text.text );
				if( !is_valid ) {
					m_label_1_text.text = string.Empty;
				}
			} else {
				m_label_1_text.text = string.Empty;
				m_label_2_text.text = string.Empty;
			}
		}
	
		#region IMachListable implementation
	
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

		/// <summary>
		/// No interaction animation: the routine ends on its first step.
		/// </summary>
		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() {
			yield break;
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnDeselected() {
			if( m_data.IsEnabled() ) {
				set_state_to_regular();
			} else {
				set_state_to_disabled();
			}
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
