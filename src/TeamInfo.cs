using System.Collections.Generic;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.GameState;

// Contains the gameplay data necessary to represent an NPC team in the game. TeamInfo does not
// store the team's current state or anything else that's related to Team instances.
[System.Serializable]
public class TeamInfo : ScriptableObject, ITeamInfo
{
    /// <summary>
    /// Must be assigned in the asset; the id getter reads it without a null check and throws if it
    /// is empty.
    /// </summary>
    [SerializeField]
    private TeamIdAsset         _id_asset               = null;

    [SerializeField]
    private string              _teamName               = null;

    [TextArea(3, 7)]
    [SerializeField]
    private string              _description            = null;

    /// <summary>
    /// League this team belongs to, paired with ranking below to place it within that league.
    /// </summary>
    [SerializeField]
    private LeagueType          _league;

    // The team's ranking in the given league. 1 = best, 2 = ranked #2, 3 = ranked #3, etc.
    [SerializeField]
    private int                 _ranking;

    // A rating in which the lower the number, the larger influence on the incentive offered
    [SerializeField]
    private int                 _incentiveRating; 

    // The finish position the player must get in this NPC's race to unlock them.
    [SerializeField]
    private int                 _unlockFinishPos;

    // The player reputation required to unlock this NPC.
    [SerializeField]
    private int                 _reputationReq          = 0;

    // Set to true if there is no Rival on this NPC's roster to unlock them.
    [SerializeField]
    private bool                _noRivalsOnTeamReq      = false;

    // The number of Friends the player must invite to a race to unlock them.
    [SerializeField]
    private int                 _inviteFriendReq        = 0;

    // How much it costs to put this NPC in a race w/ the player.
    [SerializeField]
    private int                 _salaryPerRace          = 0;

    /// <summary>
    /// Logo shown for the team; may be null if unset in the asset.
    /// </summary>
    [SerializeField]
    private Sprite              _logo                   = null;

    [SerializeField]
    private List<Persona>       _members                = null;

    /// <summary>
    /// Optional; when unset, sponsorId returns null instead of throwing.
    /// </summary>
    [SerializeField]
    private SponsorIdAsset      _sponsor_id             = null;

    /// <summary>
    /// Stored inverted so the default false means the team is used in hotseat; useForHotSeat flips
    /// it back.
    /// </summary>
    [SerializeField]
    private bool                _dont_use_for_hotseat   = false;
    
    #region ITeamInfo interface

    public string                           teamName                { get { return _teamName; }}
    public string                           description             { get { return _description; }}
    public LeagueType                       league                  { get { return _league; }}
    public int                              ranking                 { get { return _ranking; }}
    public int                              incentiveRating         { get { return _incentiveRating; }}
    public int                              unlockFinishPos         { get { return _unlockFinishPos; }}
    public int                              reputationReq           { get { return _reputationReq; }}
    public bool                             noRivalsOnTeamReq       { get { return _noRivalsOnTeamReq; }}
    public int                              inviteFriendReq         { get { return _inviteFriendReq; }}
    public int                              salaryPerRace           { get { return _salaryPerRace; }}
    public Sprite                           logo                    { get { return _logo; }}
    /// <summary>
    /// Null-safe: a missing sponsor asset yields a null SponsorId.
    /// </summary>
    public SponsorId                        sponsorId               { get { return _sponsor_id != null ? _sponsor_id.id : null; }}
    /// <summary>
    /// Returns the serialized list itself, so changes made by callers alter the asset's data.
    /// </summary>
    public List<Persona>                    members                 { get { return _members; }}
    public bool                             useForHotSeat           { get { return !_dont_use_for_hotseat; }}

    #endregion  // ITeamInfo interface

    // IIdResourceType interface

    public TeamId          id                         { get { return _id_asset.id; }}
}
