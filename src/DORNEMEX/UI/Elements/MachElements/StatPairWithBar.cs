/*
 * Displays a titled stat as a bar that holds at most 10, plus a bonus badge for the whole tens
 * above that. SetData sets the title, the bar and the badge, while the total's text comes
 * separately through UpdateValueText. SetColors tints the bar, the total and the badge.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class StatPairWithBar : MonoBehaviour
	{
		[SerializeField] TextMeshProUGUI m_title;
		[SerializeField] Image m_bonus_display;
		[SerializeField] TextMeshProUGUI m_bonus_value;
		[SerializeField] TextMeshProUGUI m_total_value;
		[SerializeField] FillBar m_fill_bar;

		const int MAX_AMOUNT = 10;

		public void SetData(string title, int total_value)
		{
			m_title.text = title;
			m_bonus_display.gameObject.SetActive(total_value > MAX_AMOUNT);

			// Whole tens are removed while the value stays above 10, so the bar keeps 1 to 10. For
			// example, 23 gives a bar of 3/10 and "+20", 20 gives 10/10 and "+10", and 10 gives
			// 10/10 with the badge hidden.
			int bonus_value = 0;
			while (total_value > MAX_AMOUNT)
			{
				total_value -= MAX_AMOUNT;
				bonus_value++;
			}

			m_bonus_value.text = "+" + (bonus_value * MAX_AMOUNT);
			m_fill_bar.SetFillBar(total_value, MAX_AMOUNT);
		}

		public void SetColors(Color main, Color fill_background, Color bonus_text)
		{
			m_fill_bar.SetFillColor(main);
			m_fill_bar.SetBackColor(fill_background);
			m_total_value.color = main;
			m_bonus_display.color = main;
			m_bonus_value.color = bonus_text;
		}

		public void UpdateValueText(string value_text)
		{
			m_total_value.text = value_text;
		}
	}
}
