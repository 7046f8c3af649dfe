/*
 * Cycles an int index through a list of display strings, showing the chosen string in the option
 * field. Left raises the index and Right lowers it, and each moves only while the animator's base
 * layer is in the "Idle" state. Input during a transition animation is dropped silently. Update
 * hides the arrow for a direction that has reached its end every frame.
 */
using Overlay;
using UnityEngine;

public class BasicPittingOptionController : AIntPittingOptionController
{
	#pragma warning disable 649
	[SerializeField] int m_default_selection;
	[SerializeField] string[] m_options;
	#pragma warning restore 649

	/// <summary>
	/// An out-of-range default leaves the field, title and current value untouched; with three
	/// options, only 0, 1 and 2 are applied.
	/// </summary>
	public override void SetDefaultValue()
	{
		if(m_default_selection >= m_options.Length || m_default_selection < 0) return;

		m_option_field.text = m_options[m_default_selection];
		m_option_title.text = m_title;
		m_current_value = m_default_selection;
	}

	/// <summary>
	/// Does not clamp m_current_value, so an index from the old list may be past the end of a
	/// shorter new list.
	/// </summary>
	public void SetOptions(string[] options)
	{
		m_options = options;
	}
	
	void Update()
	{
		// With options {"A","B","C"}, index 2 hides the left arrow because Left cannot go higher;
		// with a single option, this branch wins over the zero case.
		if(m_current_value == m_options.Length - 1)
		{
			if(m_leftArrow.activeSelf)
			{
				m_leftArrow.SetActive(false);
			}

			if(!m_rightArrow.activeSelf)
			{
				m_rightArrow.SetActive(true);
			}
		}

		else if (m_current_value == 0)
		{
			if(m_rightArrow.activeSelf)
			{
				m_rightArrow.SetActive(false);
			}

			if(!m_leftArrow.activeSelf)
			{
				m_leftArrow.SetActive(true);
			}
		}
		else
		{
			if(!m_leftArrow.activeSelf)
			{
				m_leftArrow.SetActive(true);
			}

			if(!m_rightArrow.activeSelf)
			{
				m_rightArrow.SetActive(true);
			}
		}
	}

	public override void Left()
	{
		// Example with three options: at index 2, Left only plays the Bonk sound; at index 1 it
		// moves to 2 and shows the third string.
		if(m_current_value < m_options.Length - 1)
		{
            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                m_animator.SetTrigger("left");
                m_current_value++;
				m_option_field.text = m_options[m_current_value];
				OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Select);
            }
		}
		else
		{
			OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
		}
	}

	public override void Right()
	{
		if(m_current_value > 0)
		{
            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                m_animator.SetTrigger("right");
                m_current_value--;
				m_option_field.text = m_options[m_current_value];
				OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Select);
            }
		}
		else
		{
			OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
		}
	}
}
