/*
 * Fills one row of a global leaderboard with a rank, a user name and a lap time taken from the
 * data item. All content is written in SetData, and there is no Update, so the row changes only
 * when new data arrives. Selection swaps the text colour and shows a highlight object. The
 * m_is_selected flag carries that state across SetData calls.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements { 

	public class MachMultiplayerGlobalLeaderboardRow : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {
		#region editor variables

		[SerializeField]
		private TextMeshProUGUI m_position = null;

		[SerializeField]
		private TextMeshProUGUI m_user_name = null;

		[SerializeField]
		private TextMeshProUGUI m_lap_time = null;

		[SerializeField]
		private GameObject m_highlight = null;

		#endregion

		/// <summary>
		/// True between OnSelected and OnDeselected; SetData uses it to reapply the selected look
		/// to new data.
		/// </summary>
		private bool m_is_selected = false;
		
		private IMachMenuButtonDisplayable m_data;
		

		private void set_state_to_regular() {
			m_position.font = MachStyleSupplier.primaryRegularFont;
			m_lap_time.font = MachStyleSupplier.primaryRegularFont;
			m_user_name.font = MachStyleSupplier.primaryRegularFont;

			m_position.color = MachStyleSupplier.verticalListTextColor;
			m_lap_time.color = MachStyleSupplier.verticalListTextColor;
			m_user_name.color = MachStyleSupplier.verticalListTextColor;

			m_highlight.SetActive( false );
		}

		/// <summary>
		/// Disabled rows look the same as regular ones; SetData hides their text objects instead.
		/// </summary>
		private void set_state_to_disabled() {
			set_state_to_regular();
		}

		/// <summary>
		/// Uses the same font as the regular state; only the colours and the highlight differ.
		/// </summary>
		private void set_state_to_selected() {
			m_position.font = MachStyleSupplier.primaryRegularFont;
			m_lap_time.font = MachStyleSupplier.primaryRegularFont;
			m_user_name.font = MachStyleSupplier.primaryRegularFont;

			m_position.color = MachStyleSupplier.verticalListSelectedTextColor;
			m_lap_time.color = MachStyleSupplier.verticalListSelectedTextColor;
			m_user_name.color = MachStyleSupplier.verticalListSelectedTextColor;

			m_highlight.SetActive( true );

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
	
		// returns the ordinal of num + 1 (ex 1st 2nd)
		// returns empty string if num is negative
		private string entry_list_ordinal( int num ) {
			if( num < 0 ) {
				return string.Empty;
			}

			return DORNEMEX.Utility.StringUtil.MakeOrdinalString( num + 1 );
		}

		#region IMachListable implementation

		void IMachListable<IMachMenuButtonDisplayable>.SetData( IMachMenuButtonDisplayable data ) {
			m_data = data;
			// Text objects are shown only for enabled items; a disabled row keeps its previous
			// text but hides it.
			m_position.gameObject.SetActive( m_data.IsEnabled() );
			m_lap_time.gameObject.SetActive( m_data.IsEnabled() );
			m_user_name.gameObject.SetActive( m_data.IsEnabled() );

			if (m_data.IsEnabled()) {
				// GetInt is taken here as a zero-based rank, which entry_list_ordinal shifts by
				// one.
				m_position.text = entry_list_ordinal( m_data.GetInt() );
				m_user_name.text = m_data.GetTitle();
				m_lap_time.text = m_data.GetSubHeading();

				if ( m_is_selected ) {
					set_state_to_selected();
				} else {
					set_state_to_regular();
				}
			} else {
				// not enabled
				set_state_to_disabled();
			}
			// Visibility is applied last, after text and state, and independently of whether the
			// item is enabled.
			gameObject.SetActive( m_data.IsVisible() );
			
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
