/*
 * A read-only panel of league career stats for one series: races, seasons, laps, laps led, poles,
 * top 20s, top 10s, top 5s, wins and championships. SetData fills every text from GetInt through
 * GetInt10 in that order, using MakeCountString. GetBool decides whether the panel looks active or
 * greyed out. Selection and interaction do nothing, and the IsEnabled, IsSelectable and IsVisible
 * queries pass through to m_data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace DORNEMEX.UI.Elements.MachElements {
	
	using BaseType 					= AMachVisual;
	using IMachListableTypePassback = IMachListable<IMachMenuButtonDisplayable>;	

	public class LeagueStatsPanel : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {

		[SerializeField] private Image m_series_image;
		[SerializeField] private TMPro.TextMeshProUGUI m_races_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_seasons_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_laps_total_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_laps_led_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_poles_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_top_20s_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_top_10s_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_top_5s_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_wins_text;
		[SerializeField] private TMPro.TextMeshProUGUI m_championships_text;
		[SerializeField] private GameObject m_content;

		private IMachMenuButtonDisplayable m_data;

		#region IMachListable implementation
		void IMachListableTypePassback.SetData (IMachMenuButtonDisplayable data)
		{
			m_data = data;

			// Disabled data changes nothing, so the previous values stay on screen. Only
			// visibility is updated.
			if (m_data.IsEnabled()) {
				m_series_image.sprite = m_data.GetImage();
				// The mapping is fixed: GetInt is races, GetInt2 seasons, GetInt3 total laps, and
				// so on up to GetInt10 championships. Reordering the texts changes the meaning.
				m_races_text.text			= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt());
				m_seasons_text.text			= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt2());
				m_laps_total_text.text		= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt3());
				m_laps_led_text.text		= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt4());
				m_poles_text.text			= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt5());
				m_top_20s_text.text 		= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt6());
				m_top_10s_text.text 		= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt7());
				m_top_5s_text.text 			= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt8());
				m_wins_text.text			= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt9());
				m_championships_text.text 	= DORNEMEX.Utility.StringUtil.MakeCountString(m_data.GetInt10());

				// When GetBool is true, there is no material and full opacity. When it is false,
				// the series image turns grayscale and the content drops to 0.3 alpha. m_content
				// must have a CanvasGroup.
				m_series_image.material = m_data.GetBool() ? null : MachStyleSupplier.grayscaleUIMaterial;
				m_content.GetComponent<CanvasGroup>().alpha = m_data.GetBool() ? 1 : 0.3f;
			}

			gameObject.SetActive(m_data.IsVisible());

		}

		/// <summary>
		/// The panel has no selected look, so selection and deselection are ignored.
		/// </summary>
		void IMachListableTypePassback.OnSelected ()
		{
		}

		/// <summary>
		/// Interacting finishes at once, with no effect.
		/// </summary>
		IEnumerator IMachListableTypePassback.OnInteracted ()
		{
			yield break;
		}

		void IMachListableTypePassback.OnDeselected ()
		{
		}

		/// <summary>
		/// These queries read m_data, so SetData must come first.
		/// </summary>
		bool IMachListableTypePassback.IsEnabled ()
		{
			return m_data.IsEnabled();
		}

		bool IMachListableTypePassback.IsSelectable ()
		{
			return m_data.IsSelectable();
		}

		bool IMachListableTypePassback.IsVisible ()
		{
			return m_data.IsVisible();
		}
		#endregion
	}
}
