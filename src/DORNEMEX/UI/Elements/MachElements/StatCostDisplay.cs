/*
 * Plays highlight, unhighlight and disabled animator states for one stat cost row and tints its
 * accent by department. SetDept sets the enabled flag that gates the highlight animations, so
 * OnSelect and OnDeselect play nothing while it is false.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class StatCostDisplay : MonoBehaviour 
	{
		[SerializeField] Animator m_animator;
		[SerializeField] Image m_accent;
		[SerializeField] TextMeshProUGUI m_label_text;
		[SerializeField] TextMeshProUGUI m_value_text;

		/// <summary>
		/// The state names are hashed once per instance so that Play can take integers.
		/// </summary>
		private int SELECT_FROM_TOP = Animator.StringToHash("HighlightFromTop");
		private int SELECT_FROM_BOTTOM = Animator.StringToHash("HighlightFromBottom");
		private int DESELECT_TO_TOP = Animator.StringToHash("UnhighlightToTop");
		private int DESELECT_TO_BOTTOM = Animator.StringToHash("UnhighlightToBottom");
		private int DISABLED = Animator.StringToHash("Disabled");

		private bool m_enabled = true;

		/// <summary>
		/// Moving forward enters from the top and OnDeselect leaves to the bottom, so a forward
		/// move reads as one continuous motion; moving backward mirrors it.
		/// </summary>
		public void OnSelect(bool forward)
		{
			if (m_enabled)
			{
				m_animator.Play(forward ? SELECT_FROM_TOP : SELECT_FROM_BOTTOM);
			}
		}

		public void OnDeselect(bool forward)
		{
			if (m_enabled)
			{
				m_animator.Play(forward ? DESELECT_TO_BOTTOM : DESELECT_TO_TOP);
			}
		}

		public void OnDisabled()
		{
			m_animator.Play(DISABLED);
		}

		public void SetDept(int dept_id, bool enabled)
		{
			m_enabled = enabled;

			if (dept_id <= 4)
			{
				// Ids up to 4 that match none of these three cases leave the accent colour as it
				// was.
				switch ((TeamDepartmentType)dept_id)
				{
					case TeamDepartmentType.TDT_ENGINE:
						m_accent.color = MachStyleSupplier.junkColor;
						break;
					case TeamDepartmentType.TDT_CHASSIS:
						m_accent.color = MachStyleSupplier.junkColor;
						break;
					case TeamDepartmentType.TDT_SUSPENSION:
						m_accent.color = MachStyleSupplier.junkColor;
						break;
				}
			}
			else
			{
				m_accent.color = MachStyleSupplier.junkColor;
			}
			
			// Re-enabling plays no animation; the Disabled state stays until the next OnSelect or
			// OnDeselect.
			if (!m_enabled)
			{
				OnDisabled();
			}
		}
	}
}
