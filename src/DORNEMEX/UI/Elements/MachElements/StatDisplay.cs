/*
 * Writes one department's stat as styled "stat / max" text and sets a short title for that
 * department.
 */
using UnityEngine;
using DORNEMEX.GameState;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class StatDisplay : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI m_number_display;
		[SerializeField] private TextMeshProUGUI m_title;

		public void Initialize(int maxNumber, int stat, TeamDepartmentType departmentType)
		{
			string text = string.Empty;
			// Any other department value adds no style string and leaves the title unchanged.
			switch(departmentType)
			{
				case TeamDepartmentType.TDT_ENGINE:
					text = MachStyleSupplier.trainingEngineHighlightFont;
					m_title.text = "ENGINE";
					break;
				case TeamDepartmentType.TDT_CHASSIS:
					text = MachStyleSupplier.trainingAeroHighlightedFont;
					m_title.text = "CHASSIS";
					break;
				case TeamDepartmentType.TDT_SUSPENSION:
					text = MachStyleSupplier.trainingSuspensionHighlightFont;
					m_title.text = "SUSP";
					break;
			}

			// N0 adds group separators and drops decimals. Stat 1250 and max 2000 give the
			// department style string, "1,250", the non-highlighted style string, then " / 2,000";
			// the separator follows the current culture.
			text += stat.ToString("N0");
			text += MachStyleSupplier.trainingNonhighlightedFont;
			text += " / " + maxNumber.ToString("N0");
			m_number_display.text = text;
		}
	}
}
