/*
 * Shows or hides a help panel with a title and body text, playing an Appear or Disappear animation
 * through the given animation system. An empty title or body forces the panel hidden. An animation
 * plays only when the requested state differs from the last one shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class HelpText
	: MonoBehaviour
	{
		[SerializeField] private GameObject m_container;
		[SerializeField] private TextMeshProUGUI m_about_title;
		[SerializeField] private TextMeshProUGUI m_help_text;
		[SerializeField] private Animator m_anim;

		private bool is_visible;
		private bool IS_NOT_LOOPING;

		public void SetDisplay(bool show, string _title, string _main_text, DORNEMEXAnimationSystem anim_system)
		{
			if(_title == string.Empty || _main_text == string.Empty)
			{
				show = false;
			}
			if(show)
			{
				if(_title != string.Empty)
				{
					m_about_title.text = _title;
				}
				if(_main_text != string.Empty)
				{
					m_help_text.text = _main_text;
				}
			}
			
			if(show != is_visible)
			{
				show_display(show, anim_system);
			}
		}

		private void show_display(bool show, DORNEMEXAnimationSystem anim_system)
		{
			DORNEMEXAnimator temp_anim = new DORNEMEXAnimator(m_anim, (show ? "Appear" : "Disappear"), IS_NOT_LOOPING);

			anim_system.PlayDecoration(temp_anim);
			
			// Recorded right after the animation starts, so a repeat call with the same state
			// plays nothing.
			is_visible = show;
		}
	}
}
