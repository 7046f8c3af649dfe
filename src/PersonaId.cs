using System;
using DORNEMEX;

/*
 * Type-safe Id to encapsulate hash derived from string backing.
 */

/// <summary>
/// Id of a driver persona. Besides the ids of the personas in the league data, a few ids are
/// reserved for the players: the custom player driver, the career driver, and one id per local
/// player slot.
/// </summary>
[Serializable]
public class PersonaId : BaseIdType<string, PersonaId>
{
    /// <summary>
    /// The player's own custom driver, built from the player's driver state.
    /// </summary>
    public static readonly PersonaId CUSTOM_PLAYER_ID = new PersonaId("CUSTOM_PLAYER");

    /// <summary>
    /// The player's driver in career mode.
    /// </summary>
    public static readonly PersonaId CAREER_PERSONA_ID = new PersonaId("CAREER_PERSONA");

    /// <summary>
    /// One id per local player slot; a player's chosen persona races under the id of its slot.
    /// </summary>
    public static readonly PersonaId[] CustomPersonaIds = make_custom_persona_ids();

    /// <summary>
    /// Per league, the persona in the data that carries the car appearances of custom drivers.
    /// Indexed by LeagueType.
    /// </summary>
    private static readonly PersonaId[] s_custom_persona_resource_ids = make_custom_persona_resource_ids();

    // Serialization constructor
    public PersonaId() {}

    // Private constructor because this class handles instantiating the pre-built Ids
    private PersonaId(string val) : base(val) {}

    private static PersonaId[] make_custom_persona_ids()
    {
        PersonaId[] ids = new PersonaId[Consts.MAX_PLAYERS];
        for (int i = 0; i < ids.Length; ++i)
        {
            ids[i] = new PersonaId("CUSTOM_PERSONA_" + i);
        }

        return ids;
    }

    private static PersonaId[] make_custom_persona_resource_ids()
    {
        PersonaId[] ids = new PersonaId[(int)LeagueType.MAX];
        for (int i = 0; i < ids.Length; ++i)
        {
            ids[i] = new PersonaId("CUSTOM_PERSONA_RESOURCE_" + ((LeagueType)i).ToString());
        }

        return ids;
    }

    /// <summary>
    /// False for null and for an id with no value.
    /// </summary>
    public static bool IsValid(PersonaId id)
    {
        return !ReferenceEquals(id, null) && !string.IsNullOrEmpty(id.value);
    }

    /// <summary>
    /// The custom player driver or one of the player slot ids.
    /// </summary>
    public static bool IsCustomPersonaId(PersonaId id)
    {
        if (id == CUSTOM_PLAYER_ID)
        {
            return true;
        }

        return Array.IndexOf(CustomPersonaIds, id) != -1;
    }

    /// <summary>
    /// Any id that stands for a human player rather than a persona from the data.
    /// </summary>
    public static bool IsPlayerPersonaId(PersonaId id)
    {
        return id == CAREER_PERSONA_ID || IsCustomPersonaId(id);
    }

    public static PersonaId GetCustomPersonaResourcePersonaId(LeagueType league)
    {
        return s_custom_persona_resource_ids[(int)league];
    }
}
