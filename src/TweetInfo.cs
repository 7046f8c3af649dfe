/*
 * Holds one conditional message's data as Unity serializes it and exposes each field read-only
 * through ITweetInfo; SetId is the only member that changes it. TweetManager reads these
 * properties: can_post and conditions_hold test the condition fields against the career,
 * choose_sender and make_display use the persona, type, video and texts, and get_tweet looks a
 * message up by using its id as an index into the tweet list.
 */
using System;
using UnityEngine;
using DORNEMEX;
using PhysType;

/// <summary>
/// One conditional message (tweet, mentor or agent note, incident or news item), held inline in
/// the TweetResourceList. Every field but the texts is a condition the career must meet before it
/// can be posted; the id is the message's place in the list, given when the list loads.
/// </summary>
[Serializable]
public class TweetInfo : ITweetInfo
{
    /// <summary>
    /// Carries no SerializeField, so Unity does not store it; it stays 0 until SetId runs, and
    /// TweetManager's get_tweet needs it to equal the message's index in the list.
    /// </summary>
    private int m_id;

    /// <summary>
    /// TweetManager sorts the messages that can post in one check by this value, highest first,
    /// before giving each a sender and display.
    /// </summary>
    [SerializeField] private int                       _priority;
    /// <summary>
    /// A negative value, or the message's own id, means no prerequisite; otherwise can_post waits
    /// until that message has been seen, either permanently or since the last race.
    /// </summary>
    [SerializeField] private int                       _prerequisiteId;
    /// <summary>
    /// Repeatable messages are recorded as seen only until SetLastEvent receives a different event,
    /// after which they can post again.
    /// </summary>
    [SerializeField] private bool                      _isRepeatable;
    /// <summary>
    /// Picks the display type: NEWS gives a CareerNewsDisplayInfo, AGENT an AgentDisplayInfo, and
    /// any other type a TweetDisplayInfo; it also decides which TweetManager check returns the
    /// message.
    /// </summary>
    [SerializeField] private ConditionalMessageType    _messageType;
    [SerializeField] private NewsMessageStyle          _newsMessageStyle;
    [SerializeField] private AgentPersona              _agentPersona;
    /// <summary>
    /// When set, the message cannot post while TweetManager holds no last event.
    /// </summary>
    [SerializeField] private bool                      _postRace;
    /// <summary>
    /// A league that LeagueManager does not accept as valid stands for the player's current league.
    /// </summary>
    [SerializeField] private LeagueType                _league;
    [SerializeField] private bool                      _racingInLeague;
    [SerializeField] private HotSeatMessageRequirement _isHotSeat;
    [SerializeField] private int                       _seasonCount;
    [SerializeField] private bool                      _isSeasonFinished;
    [SerializeField] private bool                      _isPostSeason;
    /// <summary>
    /// Compared with the player's place counting from 1: a value of 5 lets the message post only
    /// when the player is fifth or further back.
    /// </summary>
    [SerializeField] private int                       _seasonStanding;
    /// <summary>
    /// A value of 5 lets the message post only when the player is fifth or better.
    /// </summary>
    [SerializeField] private int                       _maxSeasonStanding;
    [SerializeField] private int                       _fansRequired;
    [SerializeField] private int                       _careerEarnings;
    /// <summary>
    /// A win means the last finish index is 0. The top-5, top-10 and top-20 flags below test the
    /// 0-based last finish, so gotTop5 accepts indices 0 to 4.
    /// </summary>
    [SerializeField] private WinMessageRequirement     _didWin;
    [SerializeField] private bool                      _gotTop5;
    [SerializeField] private bool                      _gotTop10;
    [SerializeField] private bool                      _gotTop20;
    [SerializeField] private int                       _numberOfWins;
    /// <summary>
    /// Counts only races with a finish of 0 or more in the league's current season.
    /// </summary>
    [SerializeField] private int                       _numberOfRaces;
    [SerializeField] private int                       _winsInARow;
    [SerializeField] private int                       _lifetimeWins;
    [SerializeField] private int                       _incidentCount;
    /// <summary>
    /// Ignored when None; otherwise incidentComparison chooses exact, equal-or-worse or
    /// equal-or-milder matching along Alert, Mild, Moderate, Severe.
    /// </summary>
    [SerializeField] private AIIncidentType            _incidentSeverity;
    [SerializeField] private IncidentComparison        _incidentComparison;
    [SerializeField] private bool                      _recentRival;
    [SerializeField] private bool                      _recentFriend;
    /// <summary>
    /// Read only when rivalCount is above 0; friendLevel is likewise read only when friendCount is
    /// above 0.
    /// </summary>
    [SerializeField] private int                       _rivalLevel;
    [SerializeField] private int                       _rivalCount;
    [SerializeField] private int                       _friendLevel;
    [SerializeField] private int                       _friendCount;
    /// <summary>
    /// Example: 15 lets the message post when the last place is 15th or worse, or when there is no
    /// finish yet; goodFinishFactor 3 needs a finish in the top 3.
    /// </summary>
    [SerializeField] private int                       _badFinishFactor;
    [SerializeField] private int                       _goodFinishFactor;
    /// <summary>
    /// Example: 3 needs the last three races with a finish to have ended 11th or lower; with fewer
    /// such races the message cannot post.
    /// </summary>
    [SerializeField] private int                       _slumpFactor;
    [SerializeField] private int                       _streakFactor;
    /// <summary>
    /// In seconds. Example: 0.5 needs a win by at most 0.5 s; closeLossFactor needs a second place
    /// within that gap of the winner.
    /// </summary>
    [SerializeField] private float                     _closeWinFactor;
    [SerializeField] private float                     _closeLossFactor;
    [SerializeField] private bool                      _gainedMomentum;
    [SerializeField] private bool                      _isInChase;
    [SerializeField] private bool                      _joinedNewTeam;
    /// <summary>
    /// Checked only when it is non-null and its value is non-empty; the team the player joined in
    /// the league must then have this id.
    /// </summary>
    [SerializeField] private TeamId                    _teamId;
    [SerializeField] private int                       _teamRanking;
    /// <summary>
    /// When valid, this persona is the sender; otherwise incident messages take the driver of the
    /// last recent incident, and tweets take a non-player driver of the league.
    /// </summary>
    [SerializeField] private PersonaId                 _personaId;
    /// <summary>
    /// A non-empty name makes TweetManager's CheckForVideo return true for this message.
    /// </summary>
    [SerializeField] private string                    _videoName;
    /// <summary>
    /// When valid, GetDisplayOverridePersona returns the persona found under this id in any league.
    /// </summary>
    [SerializeField] private PersonaId                 _override_display_persona_do_not_use;

    /// <summary>
    /// Alternative texts; one is picked when the message is posted.
    /// </summary>
    [SerializeField] private string[] _messages;

    public int id { get { return m_id; } }

    public int                       priority                            { get { return _priority; } }
    public int                       prerequisiteId                      { get { return _prerequisiteId; } }
    public bool                      isRepeatable                        { get { return _isRepeatable; } }
    public ConditionalMessageType    messageType                         { get { return _messageType; } }
    public NewsMessageStyle          newsMessageStyle                    { get { return _newsMessageStyle; } }
    public AgentPersona              agentPersona                        { get { return _agentPersona; } }
    public bool                      postRace                            { get { return _postRace; } }
    public LeagueType                league                              { get { return _league; } }
    public bool                      racingInLeague                      { get { return _racingInLeague; } }
    public HotSeatMessageRequirement isHotSeat                           { get { return _isHotSeat; } }
    public int                       seasonCount                         { get { return _seasonCount; } }
    public bool                      isSeasonFinished                    { get { return _isSeasonFinished; } }
    public bool                      isPostSeason                        { get { return _isPostSeason; } }
    public int                       seasonStanding                      { get { return _seasonStanding; } }
    public int                       maxSeasonStanding                   { get { return _maxSeasonStanding; } }
    public int                       fansRequired                        { get { return _fansRequired; } }
    public int                       careerEarnings                      { get { return _careerEarnings; } }
    public WinMessageRequirement     didWin                              { get { return _didWin; } }
    public bool                      gotTop5                             { get { return _gotTop5; } }
    public bool                      gotTop10                            { get { return _gotTop10; } }
    public bool                      gotTop20                            { get { return _gotTop20; } }
    public int                       numberOfWins                        { get { return _numberOfWins; } }
    public int                       numberOfRaces                       { get { return _numberOfRaces; } }
    public int                       winsInARow                          { get { return _winsInARow; } }
    public int                       lifetimeWins                        { get { return _lifetimeWins; } }
    public int                       incidentCount                       { get { return _incidentCount; } }
    public AIIncidentType            incidentSeverity                    { get { return _incidentSeverity; } }
    public IncidentComparison        incidentComparison                  { get { return _incidentComparison; } }
    public bool                      recentRival                         { get { return _recentRival; } }
    public bool                      recentFriend                        { get { return _recentFriend; } }
    public int                       rivalLevel                          { get { return _rivalLevel; } }
    public int                       rivalCount                          { get { return _rivalCount; } }
    public int                       friendLevel                         { get { return _friendLevel; } }
    public int                       friendCount                         { get { return _friendCount; } }
    public int                       badFinishFactor                     { get { return _badFinishFactor; } }
    public int                       goodFinishFactor                    { get { return _goodFinishFactor; } }
    public int                       slumpFactor                         { get { return _slumpFactor; } }
    public int                       streakFactor                        { get { return _streakFactor; } }
    public float                     closeWinFactor                      { get { return _closeWinFactor; } }
    public float                     closeLossFactor                     { get { return _closeLossFactor; } }
    public bool                      gainedMomentum                      { get { return _gainedMomentum; } }
    public bool                      isInChase                           { get { return _isInChase; } }
    public bool                      joinedNewTeam                       { get { return _joinedNewTeam; } }
    public TeamId                    teamId                              { get { return _teamId; } }
    public int                       teamRanking                         { get { return _teamRanking; } }
    public PersonaId                 personaId                           { get { return _personaId; } }
    public string                    videoName                           { get { return _videoName; } }
    public PersonaId                 override_display_persona_do_not_use { get { return _override_display_persona_do_not_use; } }

    public int messageArraySize { get { return _messages.Length; } }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so three texts give 0, 1 or 2;
    /// make_display keeps this index in the tweet display.
    /// </summary>
    public int GetRandomMessageIndex()
    {
        return UnityEngine.Random.Range(0, _messages.Length);
    }

    public string GetMessage(int index)
    {
        return _messages[index];
    }

    /// <summary>
    /// Called when the list loads; TweetManager compares this id with the prerequisite, posted and
    /// viewed ids.
    /// </summary>
    public void SetId(int tweetId)
    {
        m_id = tweetId;
    }
}
