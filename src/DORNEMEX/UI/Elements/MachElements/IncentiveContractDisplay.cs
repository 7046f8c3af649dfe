/*
 * Fills an incentive-contract card from plain arguments: the goal and race-window titles, a goal
 * history strip and a payout. When success is false, the payout is hidden and a count of achieved
 * goals is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements {
	public class IncentiveContractDisplay : MonoBehaviour {
		
		[SerializeField] private TMPro.TextMeshProUGUI m_goal_title;
		[SerializeField] private TMPro.TextMeshProUGUI m_race_title;
		[SerializeField] private GameObject m_payout_display;
		[SerializeField] private TMPro.TextMeshProUGUI m_payout_amount;
		[SerializeField] private OrderedImageDisplay m_goal_history;
		[SerializeField] private LayoutElement m_goal_history_layout;
		[SerializeField] private TMPro.TextMeshProUGUI m_history_title;

		private IMachMenuButtonDisplayable m_data;
		public void SetData(int goal_total, string goal_name, int race_count, bool[] goal_history, int payout, bool success) {

			// The plural suffix depends on the count, so 1 and 3 may get different endings from
			// PluralSuffix.
			m_goal_title.text = goal_total.ToString() + " " + goal_name + DORNEMEX.Utility.StringUtil.PluralSuffix(goal_total);
			m_race_title.text = "within " + race_count + " Race" + DORNEMEX.Utility.StringUtil.PluralSuffix(race_count);

			// The race count is given as both numeric arguments to the history display, along with
			// the flags.
			m_goal_history.SetData(string.Empty, race_count, race_count, goal_history);

			m_payout_amount.text = DORNEMEX.Utility.StringUtil.MakeCashString(payout);
			m_payout_display.SetActive(success);

			m_history_title.gameObject.SetActive(!success);

			// The failure layout is taller to make room for the history title.
			m_goal_history_layout.minHeight = success ? 90 : 130;

			// Counts the true entries. Example: history [true, false, true] with goal_total 3
			// gives "2 / 3 Achieved". goal_history must not be null.
			if (!success) {
				int count = 0;
				for (int i = 0; i < goal_history.Length; i++) {
					count += goal_history[i] ? 1 : 0;
				}
				m_history_title.text = count + " / " + goal_total + " Achieved";
			}
		}
	}
}
