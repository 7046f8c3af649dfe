using System.Collections;
using DORNEMEX.AudioSystem;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// Picks a colour in two steps: up and down move through the palette's entries, accept goes on
	/// to the shades of the chosen entry, and accept again is done. Back from the shades returns to
	/// the entries; back from the entries puts the starting colour back and is done.
	/// </summary>
	public class ColorPicker : MonoBehaviour
	{
		private enum Step
		{
			COLOR,
			SHADE
		}

		/// <summary>
		/// Shows the colour being picked.
		/// </summary>
		[SerializeField] private Image m_swatch = null;

		private DORNEMEXColorPickerColor m_color;
		private DORNEMEXColorPickerColor m_original;
		private Step m_step = Step.COLOR;
		private bool m_done = true;

		/// <summary>
		/// The picker starts closed.
		/// </summary>
		public void Init(DORNEMEXAnimationSystem anim_system)
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Opens the picker on a copy of the colour.
		/// </summary>
		public IEnumerator ModifyPaintColor(DORNEMEXColorPickerColor color)
		{
			m_original = new DORNEMEXColorPickerColor(color.color_idx, color.shading_idx, color.palette, color.rainbow_color);
			m_color = new DORNEMEXColorPickerColor(color.color_idx, color.shading_idx, color.palette, color.rainbow_color);
			m_step = Step.COLOR;
			m_done = false;
			gameObject.SetActive(true);
			show_color();
			yield break;
		}

		public DORNEMEXColorPickerColor GetColor()
		{
			return m_color;
		}

		public bool DonePicking()
		{
			return m_done;
		}

		public void UpPressed()
		{
			step(-1);
		}

		public void DownPressed()
		{
			step(1);
		}

		public IEnumerator AcceptButtonPressed()
		{
			if (m_step == Step.COLOR)
			{
				m_step = Step.SHADE;
			}
			else
			{
				close();
			}
			DORNEMEXAudio.PlayUISound(UISound.Action);
			yield break;
		}

		public IEnumerator BackButtonPressed()
		{
			if (m_step == Step.SHADE)
			{
				m_step = Step.COLOR;
			}
			else
			{
				m_color.CopyColor(m_original);
				close();
			}
			DORNEMEXAudio.PlayUISound(UISound.Back);
			yield break;
		}

		/// <summary>
		/// Moves one entry or shade; the bonk sound at either end.
		/// </summary>
		private void step(int dir)
		{
			int count = m_step == Step.COLOR ? DORNEMEXColorPickerColor.GetPalette(m_color.palette).Length : DORNEMEXColorPickerColor.SHADE_COUNT;
			int idx = (m_step == Step.COLOR ? m_color.color_idx : m_color.shading_idx) + dir;
			bool moved = idx >= 0 && idx < count;
			if (moved)
			{
				if (m_step == Step.COLOR)
				{
					m_color.color_idx = idx;
				}
				else
				{
					m_color.shading_idx = idx;
				}
				m_color.rainbow_color = false;
				show_color();
			}
			DORNEMEXAudio.PlayUISound(moved ? UISound.Select : UISound.Bonk);
		}

		private void show_color()
		{
			m_swatch.color = m_color.GetColor();
		}

		private void close()
		{
			m_done = true;
			show_color();
			gameObject.SetActive(false);
		}
	}
}
