/*
 * Fills a hot-seat card with a two-line goal and track title, a team logo, a cash payout and an
 * accent colour.
 */
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements {
	public class HotSeatVisualDisplay : MonoBehaviour {

		[SerializeField] private TMPro.TextMeshProUGUI m_goal_text_display;
		[SerializeField] private UnityEngine.UI.Image m_team_logo;
		[SerializeField] private TMPro.TextMeshProUGUI m_payout_text;
		[SerializeField] private UnityEngine.UI.Image m_accent;

		public void SetData(string goal, string track_name, Sprite team_logo, int payout) {
			// The goal uses the title font, and the second line uses the subtitle font in black,
			// reading "AT" and the track name in upper case. track_name must not be null.
			string crafted_goal = MachStyleSupplier.verticalStatTitleFont + goal + "\n" + MachStyleSupplier.verticalStatSubtitleFont + "<color=#000000ff>AT " + track_name.ToUpper();
			m_goal_text_display.text = crafted_goal;
			m_team_logo.sprite = team_logo;
			m_payout_text.text = DORNEMEX.Utility.StringUtil.MakeCashString (payout);
			m_accent.color = MachStyleSupplier.junkColor;
		}
	}
}
