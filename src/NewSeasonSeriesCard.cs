/*
 * Fills a new-season series card from a team. The series logo is looked up by the team's league
 * through the league manager, and the team logo, name and sponsor logo come straight from the
 * team.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using DORNEMEX.GameState;
using DORNEMEX.Types;

public class NewSeasonSeriesCard : MonoBehaviour
{
	[SerializeField]
	private Image	m_series_logo;
	[SerializeField]
	private Image	m_team_logo;
	[SerializeField]
	private TextMeshProUGUI	m_team_text;
	[SerializeField]
	private Image	m_sponsor_logo;

	public void UpdateCard(ITeamDisplay team, string car_num)
	{
		m_series_logo.sprite = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(team.league).logo;
		m_team_logo.sprite	 = team.teamLogo;
		m_team_text.text	 = team.teamName;
		m_sponsor_logo.sprite = team.sponsor.logo;
	}
}
