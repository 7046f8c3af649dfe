/*
 * Shows one lobby in a multiplayer lobby browser: tags, league logo, lobby type or competition
 * title, status, category, track, length and wear, player count, AI and chat icons, host, and
 * flag. SetData copies each field of an IMachMenuButtonDisplayable into its widget. It then
 * applies the selected or the regular look according to the remembered selection, or hides all
 * content when the data is disabled. OnSelected and OnDeselected swap the text colors and exchange
 * the background image for the highlight image. The data is not re-read per frame, so a change
 * shows only after the next SetData.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.Types;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class MultiplayerLobbyListRow : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{
		#region Serialized Fields
		/// <summary>
		/// Parent of the row content. set_state_to_disabled hides it, and both the regular and
		/// selected states turn it back on, so re-enabling a row needs one of them to run.
		/// </summary>
		[SerializeField]
		private GameObject m_elements_root;
		[SerializeField]
		private TextMeshProUGUI m_advanced_tag;
		[SerializeField]
		private TextMeshProUGUI m_custom_tag;
		[SerializeField]
		private TextMeshProUGUI m_damage_tag;
		[SerializeField]
		private CanvasGroup m_locked_canvas_group;
		[SerializeField]
		private Image m_league_logo;
		[SerializeField]
		private TextMeshProUGUI m_lobby_type;
		[SerializeField]
		private TextMeshProUGUI m_competition_title;
		[SerializeField]
		private GameObject m_regular_lobby_display;
		[SerializeField]
		private GameObject[] m_competition_lobby_displays;
		[SerializeField]
		private Image m_competition_badge;
		[SerializeField]
		private GameObject m_competition_locked_badge;
		[SerializeField]
		private Image m_chat_image;
		[SerializeField]
		private TextMeshProUGUI m_status;
		[SerializeField]
		private TextMeshProUGUI m_category;
		[SerializeField]
		private TextMeshProUGUI m_current_track;
		[SerializeField]
		private TextMeshProUGUI m_length_wear;
		[SerializeField]
		private GameObject m_flag_image;
		[SerializeField]
		private TextMeshProUGUI m_player_count;
		[SerializeField]
		private GameObject m_ai_image;
		[SerializeField]
		private TextMeshProUGUI m_host;
		[SerializeField]
		private Image m_background;
		[SerializeField]
		private Image m_highlight;
		#endregion Serialized Fields

		#region Member Variables
		private bool m_host_is_verified;
		/// <summary>
		/// Persists across SetData calls and is cleared only by set_state_to_deselected.
		/// </summary>
		private bool m_is_selected;
		private IMachMenuButtonDisplayable m_data;
		#endregion Member Variables

		#region Private Functions
		/// <summary>
		/// Writes every font and color, which restores the values set_state_to_selected changed. It
		/// also shows the background and hides the highlight.
		/// </summary>
		private void set_state_to_regular()
		{
           m_elements_root.SetActive(true);

			var font_regular = MachStyleSupplier.primaryRegularFont;

			m_lobby_type.font = font_regular;
			m_status.font = font_regular;
			m_category.font = font_regular;
			m_current_track.font = font_regular;
			m_length_wear.font = font_regular;
			m_player_count.font = font_regular;
			m_host.font = font_regular;
            m_competition_title.font = MachStyleSupplier.primaryRegularFont;

			var text_color = MachStyleSupplier.verticalListTextColor;

            m_lobby_type.color = text_color;
			m_chat_image.color = text_color;
			m_status.color = text_color;
			m_category.color = text_color;
            m_competition_title.color = text_color;
            m_current_track.color = text_color;
			m_length_wear.color = text_color;
			m_player_count.color = text_color;
			m_host.color = text_color;

			var tag_text_color = MachStyleSupplier.verticalListTextColor;
			m_advanced_tag.color = tag_text_color;
			m_custom_tag.color = tag_text_color;
			m_damage_tag.color = tag_text_color;

			m_background.gameObject.SetActive(true);
			m_highlight.gameObject.SetActive(false);
		}

		/// <summary>
		/// Leaves the colors and the selection flag untouched; only the content root is hidden.
		/// </summary>
		private void set_state_to_disabled()
		{
			m_elements_root.SetActive(false);
		}

		private void set_state_to_selected()
		{
			m_elements_root.SetActive(true);

			var font_regular = MachStyleSupplier.primaryRegularFont;

			m_lobby_type.font = font_regular;
			m_status.font = font_regular;
			m_category.font = font_regular;
			m_current_track.font = font_regular;
			m_length_wear.font = font_regular;
			m_player_count.font = font_regular;
			m_host.font = font_regular;
			m_competition_title.font = MachStyleSupplier.primaryRegularFont;

			var text_color = MachStyleSupplier.verticalListSelectedTextColor;

			m_lobby_type.color = text_color;
			m_chat_image.color = text_color;
			m_status.color = text_color;
			m_category.color = text_color;
            m_competition_title.color = text_color;
            m_current_track.color = text_color;
			m_length_wear.color = text_color;
			m_player_count.color = text_color;
			m_host.color = text_color;

			var tag_text_color = MachStyleSupplier.verticalListSelectedTextColor;
			m_advanced_tag.color = tag_text_color;
			m_custom_tag.color = tag_text_color;
			m_damage_tag.color = tag_text_color;

			// The background and the highlight are exclusive: the selected state shows only the
			// highlight, and the regular state only the background.
			m_background.gameObject.SetActive(false);
			m_highlight.gameObject.SetActive(true);

			m_is_selected = true;
		}

		private void set_state_to_deselected()
		{
			if (m_data.IsEnabled() == false)
			{
				set_state_to_disabled();
			}
			else
			{
				set_state_to_regular();
			}

			m_is_selected = false;
		}
		#endregion Private Functions

		#region Protected Functions
		#endregion Protected Functions

		#region IMachListable Interface
		void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;

			if (m_data.IsEnabled() == true)
			{
				m_advanced_tag.gameObject.SetActive(m_data.GetBool4());
				m_custom_tag.gameObject.SetActive(m_data.GetBool5());
				m_damage_tag.gameObject.SetActive(m_data.GetBool11());
				// GetBool8 dims the content to half opacity (alpha 0.5); otherwise it stays fully
				// opaque at 1.0.
				m_locked_canvas_group.alpha				= m_data.GetBool8() ? 0.5f : 1.0f;
				// GetBool9 turns on the regular display. When it is false, every competition
				// display is shown instead, so the two are never visible together.
				m_regular_lobby_display.SetActive(		m_data.GetBool9());
				foreach (GameObject competition_lobby_display in m_competition_lobby_displays)
					competition_lobby_display.SetActive(!m_data.GetBool9());
				m_league_logo.sprite					= m_data.GetImage();
				// The competition badge is shown only when the data carries a second image.
				m_competition_badge.gameObject.SetActive(m_data.GetImage2() != null);
				m_competition_badge.sprite				= m_data.GetImage2();
				m_competition_locked_badge.SetActive(	m_data.GetBool10());
				m_lobby_type.text						 = m_data.GetTitle();
				m_chat_image.gameObject.SetActive(		m_data.GetBool2());
				m_status.text							 = m_data.GetSubHeading();
				m_category.text							 = m_data.GetLabel();
				m_current_track.text					 = m_data.GetLabel2();
				m_length_wear.text						 = m_data.GetLabel3();
				// Two integers joined by a slash, so 6 and 12 give "6 / 12".
				m_player_count.text						 = m_data.GetInt3().ToString() + " / " + m_data.GetInt4().ToString();
				m_ai_image.SetActive(					m_data.GetBool3());
				m_host_is_verified                     = m_data.GetBool();
				// The verified flag, also stored in m_host_is_verified, is passed as the second
				// argument of SetText together with the host name.
				m_host.SetText(m_data.GetLabel4(), m_host_is_verified);
				m_flag_image.SetActive(m_data.GetBool6());

				// Styling runs after the fields are filled; the selected state rewrites the fonts
				// and colors and swaps the background.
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

			// Visibility is applied last, for disabled data as well.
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
			set_state_to_deselected();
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
		#endregion IMachListable Interface
	}
}
