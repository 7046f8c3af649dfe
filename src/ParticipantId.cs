using System;
using DORNEMEX;

/*
 * Type-safe Id to encapsulate hash derived from string backing.
 */

/// <summary>
/// Id of one entrant of a race or season, kept apart from the persona it drives: the same persona
/// can enter under different participant ids (a local player slot, a net user, a season entrant).
/// </summary>
[Serializable]
public class ParticipantId : BaseIdType<string, ParticipantId>
{
    /// <summary>
    /// Stands for "no participant", e.g. a result slot that belongs to nobody.
    /// </summary>
    public static readonly ParticipantId INVALID_ID = new ParticipantId("INVALID");

    /// <summary>
    /// One id per local player slot in quick race and split screen; indexed by player index.
    /// </summary>
    public static readonly ParticipantId[] QUICKRACE_PLAYER_ID = make_quickrace_player_ids();

    // Serialization constructor
    public ParticipantId() {}

    /// <summary>
    /// Seasons and the net game give each of their entrants an id of its own.
    /// </summary>
    public ParticipantId(string val) : base(val) {}

    private static ParticipantId[] make_quickrace_player_ids()
    {
        ParticipantId[] ids = new ParticipantId[Consts.MAX_PLAYERS];
        for (int i = 0; i < ids.Length; ++i)
        {
            ids[i] = new ParticipantId("QUICKRACE_PLAYER_" + i);
        }

        return ids;
    }
}
