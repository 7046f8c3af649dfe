/*
 * Fills a league button from IMachMenuButtonDisplayable data that a list hands in, then restyles
 * it whenever the data or the selection changes. SetData must come before any other interface
 * call, since each one reads m_data.
 */
using System.Collections;
using DORNEMEX.UI.Elements.MachElements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Icons
{
	/// <summary>
	/// League button of the league selection: the league's logo with a line of text under it.
	/// Disabled leagues are dimmed.
	/// </summary>
	public class LeagueSponsorButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>
	{
		[SerializeField] private Image m_logo = null;
		[SerializeField] private TextMeshProUGUI m_title = null;
		[SerializeField] private CanvasGroup m_canvas_group = null;

		private IMachMenuButtonDisplayable m_data;
		private bool m_is_selected;

		/// <summary>
		/// The title colour depends only on selection and the alpha only on the enabled flag, so
		/// both are recomputed together on every change.
		/// </summary>
		private void show_state()
		{
			m_title.color = m_is_selected ? MachStyleSupplier.tileTitleSelectedTextColor : MachStyleSupplier.tileTitleTextColor;
			m_canvas_group.alpha = m_data.IsEnabled() ? 1f : 0.5f;
		}

		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;
			m_logo.sprite = m_data.GetImage();
			m_title.text = m_data.GetTitle();
			show_state();
			// An invisible entry deactivates this object, but its sprite, text and style are still
			// set first.
			gameObject.SetActive(m_data.IsVisible());
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
		{
			m_is_selected = true;
			show_state();
		}

		void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
		{
			m_is_selected = false;
			show_state();
		}

		/// <summary>
		/// Interacting does nothing; the coroutine ends at once.
		/// </summary>
		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
		{
			yield break;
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
	}
}
