/*
 * Draws a progress value either as a bar whose fill width scales with count/total, or as a ring
 * whose fill amount is that ratio, with optional text. Each SetFillBar overload stores count and
 * total for the getters, then redraws through set_data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;



namespace DORNEMEX.UI.Elements.MachElements
{
	public class FillBar
	: MonoBehaviour
	{
		private enum FillType
		{
			BAR,
			RING
		}

		[SerializeField] private FillType m_type;

		[SerializeField] private RectTransform m_fillbar_rect;
		[SerializeField] private Image m_back;
		[SerializeField] private Image m_fill;

		[SerializeField] private TextMeshProUGUI m_text;

		private float m_count;
		private float m_total;

		public float GetFillBarCount()
		{
			return m_count;
		}

		public float GetFillBarTotal()
		{
			return m_total;
		}

		public float GetFillBarPercent()
		{
			// With a zero total the float division gives NaN (0/0) or infinity instead of
			// throwing.
			return m_count / m_total;
		}

		public void SetFillColor(Color color)
		{
			m_fill.color = color;
		}

		public void SetBackColor(Color color)
		{
			m_back.color = color;
		}

		public void SetTextColor(Color color)
		{
			if (m_text != null)
			{
				m_text.color = color;
			}
		}

		public void SetText(string str)
		{
			if (m_text != null)
			{
				m_text.text = str;
			}
		}

		public void SetFillBar(int count, int total)
		{
			m_count = count;
			m_total = total;

			set_data(count, total);
		}

		public void SetFillBar(int count, int total, bool show_text)
		{
			m_count = count;
			m_total = total;

			set_data(count, total);

			// The text is cleared after set_data has written it.
			if(!show_text)
			{
				SetText(string.Empty);
			}
		}

		public void SetFillBar(float count, float total)
		{
			m_count = count;
			m_total = total;

			set_data(count, total);
		}

		private void set_data(float count, float total)
		{
			switch (m_type)
			{
				case FillType.BAR:
					RectTransform temp_rect = m_fill.gameObject.GetComponent<RectTransform>();

					// The fill width is a share of the bar rect's width: 30 of 120 on a 200-wide
					// rect gives 50.
					temp_rect.sizeDelta = new Vector2(m_fillbar_rect.sizeDelta.x * (count / total), temp_rect.sizeDelta.y);

					SetText(count.ToString());
					break;
				case FillType.RING:
					m_fill.fillAmount = (count / total);
					// The ring text is a whole percentage with a smaller percent sign: 1 of 3
					// gives "33".
					SetText(((100.0F * count / total).ToString("N0") + "<size=70%>%</size>"));
					break;
			}
		}


	}
}
