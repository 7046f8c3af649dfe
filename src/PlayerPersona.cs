using UnityEngine;
using DORNEMEX;

/// <summary>
/// A player's driver in a race list: another persona (the player's own driver or a persona the
/// player picked) raced under the player's id. Everything but the id comes from that persona, so
/// the driver's look, name and car assets are kept.
/// </summary>
public class PlayerPersona : IPersona
{
    private PersonaId m_id;
    private int m_player_idx;
    private IPersona m_base_persona;

    public PlayerPersona(PersonaId id, int player_idx, IPersona base_persona)
    {
        m_id = id;
        m_player_idx = player_idx;
        m_base_persona = base_persona;
    }

    public PersonaId id { get { return m_id; } }

    public PersonaId assetId { get { return m_base_persona.assetId; } }
    public string driverName { get { return m_base_persona.driverName; } }
    public string firstName { get { return m_base_persona.firstName; } }
    public string lastName { get { return m_base_persona.lastName; } }
    public string twitterHandle { get { return m_base_persona.twitterHandle; } }
    public bool isVerifiedPlayer { get { return m_base_persona.isVerifiedPlayer; } }
    public string homeTown { get { return m_base_persona.homeTown; } }
    public string carNumberString { get { return m_base_persona.carNumberString; } }
    public string starDriverAssetName { get { return m_base_persona.starDriverAssetName; } }
    public TextAsset characterPreset { get { return m_base_persona.characterPreset; } }
    public AISkill aiSkill { get { return m_base_persona.aiSkill; } }
    public bool playerSelectable { get { return m_base_persona.playerSelectable; } }
    public string unlockKey { get { return m_base_persona.unlockKey; } }
}
