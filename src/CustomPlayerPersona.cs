/*
 * Presents the player's own created driver as an IPersona. Names, hometown and car number come
 * from the driver state fetched from GSProxy once at construction. The id, the asset id and the
 * remaining fields are fixed values.
 */
using UnityEngine;
using DORNEMEX;
using DORNEMEX.GameState;

public class CustomPlayerPersona : IPersona {
	MyDriverState m_driver_state;

	public CustomPlayerPersona() {
		m_driver_state = GSProxy.playerState.GetMyDriverState();
	}

	public PersonaId id { get { return PersonaId.CUSTOM_PLAYER_ID; } }

	public PersonaId assetId { get { return PersonaId.CUSTOM_PLAYER_ID; } }

	/// <summary>
	/// Trim drops the joining space when either name is empty, so an empty first name yields just
	/// the last name.
	/// </summary>
	public string driverName { get { return string.Format( "{0} {1}",firstName, lastName ).Trim(); } }
	public string firstName { get { return m_driver_state.first_name; } }
	public string lastName { get { return m_driver_state.last_name; } }
	/// <summary>
	/// Built from the last name only, prefixed with @.
	/// </summary>
	public string twitterHandle { get { return string.Format( "@{0}", lastName ); } }
	public bool isVerifiedPlayer { get { return false; } }
	public string homeTown { get { return m_driver_state.hometown; } }
	public string carNumberString { get { return m_driver_state.car_number.ToString(); } }
	public string starDriverAssetName { get { return string.Empty; } }
	public TextAsset characterPreset { get { return null; } }
	public bool playerSelectable { get { return true; } }

	public AISkill aiSkill { get { return AISkill.CreateBogus(); } }
	public string unlockKey { get { return null; } }
}
