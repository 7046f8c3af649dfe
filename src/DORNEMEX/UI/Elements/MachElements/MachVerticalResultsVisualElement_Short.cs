/*
 * Displays one entry of a vertical results list: two text labels and a background image styled
 * from MachStyleSupplier. A list hands the row its data through SetData and reports focus through
 * OnSelected and OnDeselected. Update then rewrites the labels from that data every frame and
 * reapplies the styling. The data's boolean flag picks between two style sets, which differ in
 * text size and background sprite. The selected and disabled states reuse the regular styling, and
 * only the selected state is remembered, in a flag.
 */
using DORNEMEX.Types;
using DORNEMEX.Utility;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class MachVerticalResultsVisualElement_Short : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMachVListControlDisplayable, IMGIAnimatable
	{
		[SerializeField]
		private TextMeshProUGUI m_label_main;
		[SerializeField]
		private TextMeshProUGUI m_label_req;
		[SerializeField]
		private Image m_bg;
		/// <summary>
		/// Read from the data's GetBool every frame; it chooses which text size and background
		/// sprite set_state_to_regular applies.
		/// </summary>
		private bool m_is_player;
		private IMachMenuButtonDisplayable m_data;
		/// <summary>
		/// Kept so that a later SetData call for new data reapplies the selected state instead of
		/// dropping it.
		/// </summary>
		private bool m_is_selected;

		private void set_state_to_regular()
		{
			if (m_is_player == false)
			{
				m_label_main.font = MachStyleSupplier.primaryRegularFont;
				m_label_main.color = MachStyleSupplier.junkColor;
				m_label_main.fontSize = MachStyleSupplier.verticalListResultsTextSize;

				m_label_req.font = MachStyleSupplier.primaryRegularFont;
				m_label_req.color = MachStyleSupplier.junkColor;
				m_label_req.fontSize = MachStyleSupplier.verticalListResultsTextSize;

				m_bg.sprite = MachStyleSupplier.verticalListResultsBg;
				m_bg.color = MachStyleSupplier.junkColor;
			}
			else
			{
				m_label_main.font = MachStyleSupplier.primaryRegularFont;
				m_label_main.color = MachStyleSupplier.junkColor;
				m_label_main.fontSize = MachStyleSupplier.verticalListResultsSelectedTextSize;

				m_label_req.font = MachStyleSupplier.primaryRegularFont;
				m_label_req.color = MachStyleSupplier.junkColor;
				m_label_req.fontSize = MachStyleSupplier.verticalListResultsSelectedTextSize;

				m_bg.sprite = MachStyleSupplier.verticalListResultsSelectedBg;
				m_bg.color = MachStyleSupplier.junkColor;
			}

			// Cleared here, so disabling a row through set_state_to_disabled also drops its
			// selection.
			m_is_selected = false;
		}

		private void set_state_to_selected()
		{
			// Applies the regular look first and then sets the flag, because set_state_to_regular
			// clears it.
			set_state_to_regular();

			m_is_selected = true;
		}

		private void set_state_to_disabled()
		{
			set_state_to_regular();
		}

		private void set_visuals_from_data(bool is_data_valid)
		{
			if (is_data_valid == true)
			{
				m_label_main.text = m_data.GetTitle();
				m_label_req.text = m_data.GetSubHeading();
				m_is_player = m_data.GetBool();

				set_state_to_regular();
			}
			else
			{
				m_label_main.text = string.Empty;
				m_label_req.text = string.Empty;
			}
		}

		private void OnAwake()
		{
			set_state_to_regular();
		}

		private void Update()
		{
			// Runs every frame. While no data is set, the labels are blanked instead of
			// dereferencing null.
			set_visuals_from_data(m_data != null);
		}

		#region IMachListable

		public void SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			// The styling here uses the m_is_player value read by the last Update, because the new
			// data's flag is only read there. A null argument throws on this call.
			if (m_data.IsEnabled() == true)
			{
				if (m_is_selected == true)
				{
					set_state_to_selected();
				}
				else
				{
					set_state_to_regular();
				}
			}
			else
			{
				set_state_to_disabled();
			}

			gameObject.SetActive(m_data.IsVisible());
		}

		/// <summary>
		/// Calls made through the IMachListable interface land here, while the public SetData above
		/// serves direct calls on the class; both take the same steps.
		/// </summary>
		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled() == true)
			{
				if (m_is_selected == true)
				{
					set_state_to_selected();
				}
				else
				{
					set_state_to_regular();
				}
			}
			else
			{
				set_state_to_disabled();
			}

			gameObject.SetActive(m_data.IsVisible());
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
		{
			set_state_to_selected();
		}

		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
		{
			yield break;
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
		{
			if (m_data.IsEnabled() == true)
			{
				set_state_to_regular();
			}
			else
			{
				set_state_to_disabled();
			}
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
		{
			return m_data.IsEnabled();
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
		{
			return m_data.IsSelectable();
		}

		bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
		{
			return m_data.IsVisible();
		}
		#endregion IMachListable

		#region IMachVListControl
		IEnumerator IMachVListControlDisplayable.Increment(bool value)
		{
			yield break;
		}

		IEnumerator IMachVListControlDisplayable.Decrement(bool value)
		{
			yield break;
		}

		void IMachVListControlDisplayable.InitVisuals(bool value1, bool value2, DORNEMEXAnimationSystem anim_system)
		{
		}

		void IMachVListControlDisplayable.SetArrowStatus(bool value1, bool value2)
		{
		}

		/// <summary>
		/// Enabling and disabling both end in the regular styling, which also clears the selection
		/// flag.
		/// </summary>
		void IMachVListControlDisplayable.SetEnabled(bool enable)
		{
			if (enable == true)
			{
				set_state_to_regular();
			}
			else
			{
				set_state_to_disabled();
			}
		}

		void IMachVListControlDisplayable.SetTitle(string title)
		{
		}

		GameObject IMachVListControlDisplayable.GetAttachPoint()
		{
			return null;
		}
		#endregion IMachVListControlDisplayable
	}
}
