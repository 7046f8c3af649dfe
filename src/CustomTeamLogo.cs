/*
 * Asset that defines a custom team logo. Its id, team name and sprite are set in the Inspector and
 * exposed read-only through ICustomTeamLogo.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu( fileName = "New Custom Team Logo.asset", menuName = "DORNEMEX/Career/Custom Team Logo" )]
public class CustomTeamLogo : ScriptableObject, ICustomTeamLogo {
	[SerializeField] private CustomTeamLogoId _id;
	[SerializeField] private string team_name;
	[SerializeField] private Sprite _sprite;

	public CustomTeamLogo() {
	}

	public CustomTeamLogoId id { get { return _id; } }
	public string teamName { get { return team_name; } }
	public Sprite sprite { get { return _sprite; } }
}
