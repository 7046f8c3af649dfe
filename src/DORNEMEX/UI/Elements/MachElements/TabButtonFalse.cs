/*
 * A tab button whose stars and animator state switch between selected and deselected looks, with
 * colours taken from MachStyleSupplier.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class TabButtonFalse : MonoBehaviour
	{
		[SerializeField] TextMeshProUGUI m_title;
		[SerializeField] Image[] m_stars;
		[SerializeField] Animator m_button_animator;
		
		/// <summary>
		/// State names are hashed once per instance, so each Play call skips the string lookup.
		/// </summary>
		int normal_anim = Animator.StringToHash("Button_Normal");
		int highlighted_anim = Animator.StringToHash("Button_Highlighted");

		public void setDeselected()
		{
			Array.ForEach(m_stars, s => s.color = MachStyleSupplier.tabStarDeselected);
			m_button_animator.Play(normal_anim);
			// Updating by zero time applies the new state at once, so the pose shows this frame
			// instead of on the animator's next tick.
			m_button_animator.Update(0.0f);
		}

		public void setSelected()
		{
			Array.ForEach(m_stars, s => s.color = MachStyleSupplier.tabStarSelected);
			m_button_animator.Play(highlighted_anim);
			m_button_animator.Update(0.0f);
		}

		public void setTitle(string text)
		{
			m_title.text = text;
		}
	}
}
