/*
 * Shows the top and bottom bracket badges with their race times and places the player's rank on a
 * slider. The display hides itself entirely when there is no top badge or the top time is
 * negative.
 */
using DORNEMEX.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class TournamentPositionDisplay : MonoBehaviour
	{
		[SerializeField] private Image m_top_badge;
		[SerializeField] private Image m_bottom_badge;
		[SerializeField] private MachVerticalList_Slider m_slider;

		[SerializeField] private TextMeshProUGUI m_bottom_time;
		[SerializeField] private TextMeshProUGUI m_top_time;

		private void set_display(Sprite top_badge, Sprite bottom_badge, float top_time, float bottom_time, int personal_rank, int bracket_size)
		{
			if (top_badge == null || top_time < 0)
			{
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);
			m_top_badge.sprite = top_badge;
			// A null bottom badge falls back to the top one.
			m_bottom_badge.sprite = bottom_badge == null ? top_badge : bottom_badge;
			m_top_time.text = VSUtil.FormatRaceTime(top_time);

			// The bottom time is passed on only when it is not below the top time; otherwise -1
			// goes to FormatRaceTime.
			float semi_calc = top_time <= bottom_time ? bottom_time : -1;
			m_bottom_time.text = VSUtil.FormatRaceTime(semi_calc);

			// Ranks are negated so the slider runs from -bracket_size to 0. With bracket 10 and
			// rank 3, min is -10 and the value is "-3". A rank above 10 or below 0 hides the
			// slider.
			int min = -bracket_size;
			int num = -personal_rank;
			if (num >= min && num <= 0)
			{
				m_slider.gameObject.SetActive(true);
				m_slider.SetData(new MachVListSubDataElement(
					"id",
					string.Empty,
					MachDataElementUtil.CreateControlNodes(min, 0, 1),
					num.ToString()));
			}
			else
			{
				m_slider.gameObject.SetActive(false);
			}
		}

		public void SetDisplay(Sprite bracket_badge, float top_time, float bottom_time, int personal_rank, int bracket_size)
		{
			set_display(bracket_badge, bracket_badge, top_time, bottom_time, personal_rank, bracket_size);
		}

		public void SetDisplay(Sprite top_badge, Sprite bottom_badge, float top_time, float bottom_time, int personal_rank, int bracket_size)
		{
			set_display(top_badge, bottom_badge, top_time, bottom_time, personal_rank, bracket_size);
		}
	}
}
