using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// Two images on top of each other: a new sprite goes on the front image, the old one moves to
	/// the back image, and the front fades in over the back.
	/// </summary>
	public class SpriteCrossFade : MonoBehaviour
	{
		[SerializeField] private Image m_front_image = null;
		[SerializeField] private Image m_back_image = null;
		[SerializeField] private float m_fade_time = 0.25f;

		/// <summary>
		/// True when the sprite changed; setting the sprite already shown does nothing.
		/// </summary>
		public bool SetNewImage(Sprite sprite, bool animate)
		{
			if (m_front_image.sprite == sprite)
			{
				return false;
			}
			m_back_image.sprite = m_front_image.sprite;
			m_front_image.sprite = sprite;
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

		/// <summary>
		/// 0 shows only the back image, 1 only the front one.
		/// </summary>
		private void set_fade(float amount)
		{
			Color front = m_front_image.color;
			front.a = amount;
			m_front_image.color = front;
			Color back = m_back_image.color;
			back.a = 1f - amount;
			m_back_image.color = back;
		}
	}
}
