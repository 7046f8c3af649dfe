using System.Collections;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// Two texts on top of each other: a new text goes on the front one, the old text moves to the
	/// back one, and the front fades in over the back.
	/// </summary>
	public class TextMeshProCrossFade : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI m_front_text = null;
		[SerializeField] private TextMeshProUGUI m_back_text = null;
		[SerializeField] private float m_fade_time = 0.25f;

		/// <summary>
		/// True when the text changed; setting the text already shown does nothing.
		/// </summary>
		public bool SetNewText(string text, bool animate)
		{
			if (m_front_text.text == text)
			{
				return false;
			}
			m_back_text.text = m_front_text.text;
			m_front_text.text = text;
			StopAllCoroutines();
			if (animate && isActiveAndEnabled && m_fade_time > 0f)
			{
				StartCoroutine(cross_fade());
			}
			else
			{
				set_fade(1f);
			}
			return true;
		}

		private IEnumerator cross_fade()
		{
			float t = 0f;
			set_fade(0f);
			while (t < 1f)
			{
				yield return null;
				t += Time.deltaTime / m_fade_time;
				set_fade(Mathf.Clamp01(t));
			}
		}

		private void set_fade(float amount)
		{
			Color front = m_front_text.color;
			front.a = amount;
			m_front_text.color = front;
			Color back = m_back_text.color;
			back.a = 1f - amount;
			m_back_text.color = back;
		}
	}
}
