/*
 * Shows one incentive contract as a selectable card in a Mach list and keeps it in step with its
 * selection animation. The list sets the card's data through SetData and calls the selection
 * hooks, which pass the selected state to the overlapping-button animation system. Every frame,
 * Update calls do_update. It refills the texts from the data and blends each color between its
 * unselected and selected style by the animation's zoom amount, so the colors move along with the
 * zoom.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX.UI;
using DORNEMEX.UI.Screens;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class IncentiveContractButton : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
	{
		[SerializeField]
		Image m_main_background = null;
		[SerializeField]
		TextMeshProUGUI m_title_text = null;
		[SerializeField]
		Image[] m_secondary_background = null;
		[SerializeField]
		Image m_contract_logo = null;
		[SerializeField]
		TextMeshProUGUI m_goal_title = null;
		[SerializeField]
		TextMeshProUGUI m_race_title = null;
		[SerializeField]
		TextMeshProUGUI m_payout_title = null;
		[SerializeField]
		TextMeshProUGUI m_payout_amount = null;
		[SerializeField]
		OverlapingButtonAnimationSystem m_overlaping_button_anim_sys = null;
		/// <summary>
		/// Set only through SetData. Before that it is null, and the IsEnabled, IsSelectable and
		/// IsVisible members would dereference it.
		/// </summary>
		IMachMenuButtonDisplayable m_data = null;
		
		void set_state_to_regular(bool instant)
		{
			m_overlaping_button_anim_sys.SetSelected(false, instant);
		}
		
		void set_state_to_disabled(bool instant)
		{
			m_overlaping_button_anim_sys.SetSelected(false, instant);
		}
		
		void set_state_to_selected(bool instant)
		{
			m_overlaping_button_anim_sys.SetSelected(true, instant);
		}
		
		/// <summary>
		/// On deselect, an animated change goes to the disabled or regular look depending on
		/// whether the data is enabled. Both of these currently just clear the selected flag on the
		/// animation system.
		/// </summary>
		void set_state_to_deselected()
		{
			if (!m_data.IsEnabled())
			{
				set_state_to_disabled(false);
			}
			else
			{
				set_state_to_regular(false);
			}
		}

		void update_helper(string title, int goal_total, string goal_name, int race_count, string payout)
        {
			m_title_text.text = title;
            // The suffix depends on the count, so a goal_total of 1 and one of 3 can read
            // differently. Only the count and name come from the data.
            m_goal_title.text = goal_total.ToString() + " " + goal_name + StringUtil.PluralSuffix(goal_total);
            m_race_title.text = "within " + race_count + " Race" + StringUtil.PluralSuffix(race_count);
            m_payout_amount.text = payout;
		}

		private void do_update()
		{
            if (m_data != null)
            {
                // GetLabel5 is an optional title. When it returns null, the card falls back to the
                // fixed "INCENTIVE CONTRACT" heading.
                var title = m_data.GetLabel5() == null ? "INCENTIVE CONTRACT" : m_data.GetLabel5();
                update_helper(title, m_data.GetInt3(), m_data.GetLabel2(), m_data.GetInt(), m_data.GetSubHeading());
            }
			else
            {
                // With no data, the card still shows the fixed heading, zero counts and empty
                // strings, and the color blending below still runs.
                update_helper("INCENTIVE CONTRACT", 0, string.Empty, 0, string.Empty);
            }

			// Unity's Color.Lerp clamps its factor to the range 0 to 1. A zoom amount of 0 gives
			// the unselected color, 1 gives the selected color, and 0.5 gives the exact midpoint.
			m_title_text.color = Color.Lerp(MachStyleSupplier.tileTitleTextColor, MachStyleSupplier.tileTitleSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt());
            Color icon_color = Color.Lerp(MachStyleSupplier.iconColor, MachStyleSupplier.iconSelectedColor, m_overlaping_button_anim_sys.GetZoomAmt());

            m_contract_logo.color = icon_color;
            m_goal_title.color = icon_color;
            m_payout_amount.color = icon_color;

            Color subtitle_color = Color.Lerp(MachStyleSupplier.tileSubtitleTextColor, MachStyleSupplier.tileSubtitleSelectedTextColor, m_overlaping_button_anim_sys.GetZoomAmt());

            m_race_title.color = subtitle_color;
            m_payout_title.color = subtitle_color;

            Color main_color = Color.Lerp(MachStyleSupplier.tileAltBackgroundColor, MachStyleSupplier.tileBackgroundSelectedColor, m_overlaping_button_anim_sys.GetZoomAmt());

            m_main_background.color = main_color;

            Color secondary_color = Color.Lerp(MachStyleSupplier.tileBackgroundColor, MachStyleSupplier.tileAltBackgroundSelectedColor, m_overlaping_button_anim_sys.GetZoomAmt());

            foreach (Image image in m_secondary_background)
                image.color = secondary_color;
        }
		
        /// <summary>
        /// The animation system is initialised here, before this object's first Update reads its
        /// zoom amount.
        /// </summary>
        private void Start()
        {
			m_overlaping_button_anim_sys.Init();
        }
		
        private void Update()
        {
            do_update();
        }

        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
		{
			m_data = data;
			// An enabled card that is already selected gets an animated re-select. Otherwise the
			// card snaps instantly to the regular or disabled look, so rebinding data does not
			// play a transition.
			if (m_data.IsEnabled())
			{
				if (m_overlaping_button_anim_sys.GetSelected())
				{
					set_state_to_selected(false);
				}
				else
				{
					set_state_to_regular(true);
				}
			}
			else
			{
                set_state_to_disabled(true);
			}
			// Update does not run while the object is inactive. The explicit do_update below fills
			// in the texts and colors at once, even for a card that was just hidden.
			gameObject.SetActive(m_data.IsVisible());
            this.do_update();
        }
		
		void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
		{
			set_state_to_selected(false);
		}
		
		IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
		{
			yield return m_overlaping_button_anim_sys.OnInteracted();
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
	}
}
