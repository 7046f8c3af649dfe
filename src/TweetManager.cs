using System.Collections.Generic;
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using PhysType;

/// <summary>
/// Posts the career's conditional messages (tweets, incident tweets, mentor and agent messages,
/// news) from the game data's tweet list. A message is posted when every condition it sets holds
/// for the career as it stands; a condition left at its default (0, false, None, no id) is not
/// checked. Post-race messages need the event just raced (SetLastEvent). A posted message waits
/// until the player has seen it; seen messages are not posted again, except repeatable ones, which
/// come back after a later race. A message naming a prerequisite waits until that one was seen.
/// </summary>
public class TweetManager
{
    private class PostedMessage
    {
        public int tweetId;
        public PersonaId persona;
        public object display;
    }

    private class TweetManagerSaveable
    {
        public List<int> viewedTweets;
    }

    private List<int> m_viewed_tweets = new List<int>();

    /// <summary>
    /// Repeatable messages seen since the last race; they wait for the next one.
    /// </summary>
    private List<int> m_viewed_since_last_event = new List<int>();
    private List<PostedMessage> m_posted = new List<PostedMessage>();
    private EventId m_last_event;

    public TweetManager()
    {
    }

    #region conditions
    private static ICareerProgress get_career_progress()
    {
        return GSProxy.gameState.GetCareerProgress();
    }

    private static ITweetInfo get_tweet(int tweet_id)
    {
        TweetList tweet_list = GSProxy.gameState.GetGameDataProvider().tweetList;
        return (tweet_id >= 0 && tweet_id < tweet_list.Count) ? tweet_list[tweet_id] : null;
    }

    /// <summary>
    /// The message's own league, or the current one for a message about any league.
    /// </summary>
    private static LeagueType get_tweet_league(ITweetInfo tweet)
    {
        return LeagueManager.IsValidLeague(tweet.league) ? tweet.league : InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
    }

    /// <summary>
    /// The player's finishes in the league's season so far, in event order (-1 for no finish).
    /// </summary>
    private static List<int> get_season_finishes(ISeasonProgress season_progress, ISeasonProgressPlayerViewModel player_vm)
    {
        int events_run = season_progress.IsSeasonFinished() ? season_progress.GetSeasonInfo().seasonEventList.Count : season_progress.GetCurrentEventIdx();
        List<int> finishes = new List<int>();
        for (int i = 0; i < events_run; ++i)
        {
            finishes.Add(player_vm.GetFinishPos(i));
        }

        return finishes;
    }

    /// <summary>
    /// True when each of the last count races the player ran passes the test; false when there
    /// were fewer.
    /// </summary>
    private static bool last_finishes_pass(List<int> finishes, int count, System.Func<int, bool> test)
    {
        int checked_count = 0;
        for (int i = finishes.Count - 1; i >= 0 && checked_count < count; --i)
        {
            if (finishes[i] < 0)
            {
                continue;
            }
            if (!test(finishes[i]))
            {
                return false;
            }
            ++checked_count;
        }

        return checked_count >= count;
    }

    /// <summary>
    /// Whether a recent incident stood in the given relation to the severity, severity running
    /// Alert, Mild, Moderate, Severe.
    /// </summary>
    private static bool recent_incident_matches(ICareerProgress cp, AIIncidentType severity, IncidentComparison comparison)
    {
        AIIncidentType[] scale = new AIIncidentType[] { AIIncidentType.Alert, AIIncidentType.Mild, AIIncidentType.Moderate, AIIncidentType.Severe };
        int severity_idx = System.Array.IndexOf(scale, severity);
        for (int i = 0; i < scale.Length; ++i)
        {
            bool in_range = comparison == IncidentComparison.EXACTLY ? (scale[i] == severity)
                          : comparison == IncidentComparison.EQUAL_OR_WORSE ? (i >= severity_idx)
                          : (i <= severity_idx);
            if (in_range && cp.HadRecentIncidentofSeverity(scale[i]))
            {
                return true;
            }
        }

        return false;
    }

    private bool conditions_hold(ITweetInfo tweet)
    {
        if (tweet.postRace && m_last_event == null)
        {
            return false;
        }

        ICareerProgress cp = get_career_progress();
        ICareerPlayerState cps = cp.GetCareerPlayerState();
        LeagueType league = get_tweet_league(tweet);
        if (!LeagueManager.IsValidLeague(league))
        {
            return false;
        }

        ISeasonProgress season_progress = cp.GetSeasonProgressByLeague(league);
        ISeasonProgressPlayerViewModel player_vm = cp.GetSeasonProgressPlayerViewModelByLeague(league);
        ITeamDisplay team = cps.GetJoinedTeamByLeague(league);
        bool is_hot_seat = cps.PlayerIsInHotSeatLeague() && cps.GetHotSeatLeague() == league;

        List<int> finishes = get_season_finishes(season_progress, player_vm);
        int last_finish = finishes.Count > 0 ? finishes[finishes.Count - 1] : -1;
        bool won = last_finish == 0;

        if (tweet.racingInLeague && !cps.PlayerIsInLeague(league)) return false;
        if (tweet.isHotSeat == HotSeatMessageRequirement.IS_A_HOT_SEAT && !is_hot_seat) return false;
        if (tweet.isHotSeat == HotSeatMessageRequirement.IS_NOT_A_HOT_SEAT && is_hot_seat) return false;
        if (tweet.seasonCount > 0 && cp.GetCurrentSeasonCount() < tweet.seasonCount) return false;
        if (tweet.isSeasonFinished && !season_progress.IsSeasonFinished()) return false;
        if (tweet.isPostSeason && cp.GetCurrentState() != CareerProgressState.POST_SEASON) return false;

        // Standings are given as places counting from 1.
        int standing = player_vm.GetBracketPos() + 1;
        if (tweet.seasonStanding > 0 && standing < tweet.seasonStanding) return false;
        if (tweet.maxSeasonStanding > 0 && standing > tweet.maxSeasonStanding) return false;

        if (cps.GetFans() < tweet.fansRequired) return false;
        if (cps.GetLifetimeEarnings() < tweet.careerEarnings) return false;

        if (tweet.didWin == WinMessageRequirement.DID_WIN && !won) return false;
        if (tweet.didWin == WinMessageRequirement.DID_NOT_WIN && won) return false;
        if (tweet.gotTop5 && !(last_finish >= 0 && last_finish < 5)) return false;
        if (tweet.gotTop10 && !(last_finish >= 0 && last_finish < 10)) return false;
        if (tweet.gotTop20 && !(last_finish >= 0 && last_finish < 20)) return false;

        if (player_vm.GetTotalSeasonWins() < tweet.numberOfWins) return false;
        if (finishes.FindAll((int f) => { return f >= 0; }).Count < tweet.numberOfRaces) return false;
        if (player_vm.GetWinStreak() < tweet.winsInARow) return false;
        if (cp.CalcTotalWins() < tweet.lifetimeWins) return false;

        if (cp.GetRecentIncidentCount() < tweet.incidentCount) return false;
        if (tweet.incidentSeverity != AIIncidentType.None && !recent_incident_matches(cp, tweet.incidentSeverity, tweet.incidentComparison)) return false;
        if (tweet.recentRival && cp.GetRecentRivalsList().Count <= 0) return false;
        if (tweet.recentFriend && cp.GetRecentFriendsList().Count <= 0) return false;
        if (tweet.rivalCount > 0 && cp.GetRivalCountByAngerLevelInAnyLeague(tweet.rivalLevel) < tweet.rivalCount) return false;
        if (tweet.friendCount > 0 && cp.GetFriendCountByFriendLevelInAnyLeague(tweet.friendLevel) < tweet.friendCount) return false;

        // Finish factors are places counting from 1: a bad finish is at or behind its factor, a
        // good one at or ahead; a slump is that many races outside the top 10, a streak that many
        // inside it.
        if (tweet.badFinishFactor > 0 && !(last_finish < 0 || last_finish + 1 >= tweet.badFinishFactor)) return false;
        if (tweet.goodFinishFactor > 0 && !(last_finish >= 0 && last_finish + 1 <= tweet.goodFinishFactor)) return false;
        if (tweet.slumpFactor > 0 && !last_finishes_pass(finishes, tweet.slumpFactor, (int f) => { return f >= 10; })) return false;
        if (tweet.streakFactor > 0 && !last_finishes_pass(finishes, tweet.streakFactor, (int f) => { return f < 10; })) return false;

        // A close win is won by no more than the factor in seconds, a close loss lost second
        // place by no more than it.
        if (tweet.closeWinFactor > 0f && !(won && cps.GetRecentPosDownRaceTimeDelta() <= tweet.closeWinFactor)) return false;
        if (tweet.closeLossFactor > 0f && !(last_finish == 1 && cps.GetRecentPosUpRaceTimeDelta() <= tweet.closeLossFactor)) return false;

        if (tweet.gainedMomentum && !cps.JustGainedMomentum()) return false;
        if (tweet.isInChase && !player_vm.IsInChase()) return false;

        if (tweet.joinedNewTeam)
        {
            ITeamDisplay recent_team = cps.GetJoinedTeamByLeagueInRecentSeason(league);
            if (team == null || (recent_team != null && recent_team.id == team.id)) return false;
        }
        if (tweet.teamId != null && !string.IsNullOrEmpty(tweet.teamId.value) && (team == null || team.id != tweet.teamId)) return false;
        if (tweet.teamRanking > 0 && (team == null || team.ranking < tweet.teamRanking)) return false;

        return true;
    }

    private bool can_post(ITweetInfo tweet)
    {
        if (m_posted.Exists((PostedMessage m) => { return m.tweetId == tweet.id; }))
        {
            return false;
        }

        if (tweet.isRepeatable ? m_viewed_since_last_event.Contains(tweet.id) : m_viewed_tweets.Contains(tweet.id))
        {
            return false;
        }

        bool has_prerequisite = tweet.prerequisiteId >= 0 && tweet.prerequisiteId != tweet.id;
        if (has_prerequisite && !m_viewed_tweets.Contains(tweet.prerequisiteId) && !m_viewed_since_last_event.Contains(tweet.prerequisiteId))
        {
            return false;
        }

        return conditions_hold(tweet);
    }

    /// <summary>
    /// Who sends the message: the persona it names; for an incident, the driver of the last
    /// recent incident; for another tweet, a driver of the league on good terms with the player
    /// who has not tweeted yet.
    /// </summary>
    private PersonaId choose_sender(ITweetInfo tweet)
    {
        if (PersonaId.IsValid(tweet.personaId))
        {
            return tweet.personaId;
        }

        ICareerProgress cp = get_career_progress();
        if (tweet.messageType == ConditionalMessageType.INCIDENT)
        {
            List<ResponseDisplay> incidents = cp.GetRecentIncidentList();
            return incidents.Count > 0 ? incidents[incidents.Count - 1].personaId : null;
        }
        if (tweet.messageType != ConditionalMessageType.TWEET)
        {
            return null;
        }

        LeagueType league = get_tweet_league(tweet);
        ISPParticipantSeasonInfo[] participants = cp.GetSeasonProgressByLeague(league).GetAllParticipantSeasonInfo();
        List<PersonaId> candidates = new List<PersonaId>();
        for (int i = 0; i < participants.Length; ++i)
        {
            if (!PersonaId.IsPlayerPersonaId(participants[i].personaId))
            {
                candidates.Add(participants[i].personaId);
            }
        }
        if (candidates.Count <= 0)
        {
            return null;
        }

        List<PersonaId> exclusion = m_posted.ConvertAll((PostedMessage m) => { return m.persona; });
        PersonaId sender = candidates[UnityEngine.Random.Range(0, candidates.Count)];
        return cp.ValidateGenericTweetSender(sender, league, exclusion);
    }

    private object make_display(ITweetInfo tweet, PersonaId sender)
    {
        int message_index = tweet.GetRandomMessageIndex();
        string message = tweet.GetMessage(message_index);
        switch (tweet.messageType)
        {
            case ConditionalMessageType.NEWS:
                return new CareerNewsDisplayInfo
                {
                    league = get_tweet_league(tweet),
                    newsMessageStyle = tweet.newsMessageStyle,
                    headline = message,
                    subHeadline = null,
                    persona = sender,
                    photo = null,
                    eventId = m_last_event
                };
            case ConditionalMessageType.AGENT:
                return new AgentDisplayInfo { tweetId = tweet.id, message = message };
            default:
                return new TweetDisplayInfo
                {
                    tweetId = tweet.id,
                    persona = sender,
                    messageIndex = message_index,
                    type = tweet.messageType,
                    message = message,
                    isInteractable = tweet.messageType == ConditionalMessageType.TWEET || tweet.messageType == ConditionalMessageType.INCIDENT,
                    isNegative = tweet.messageType == ConditionalMessageType.INCIDENT,
                    videoName = tweet.videoName,
                    hasSeenVideo = false
                };
        }
    }

    /// <summary>
    /// Posts every new message of the types that can be posted now (higher priority first), then
    /// returns all posted messages of those types still waiting to be seen.
    /// </summary>
    private List<object> check_for_messages(params ConditionalMessageType[] types)
    {
        TweetList tweet_list = GSProxy.gameState.GetGameDataProvider().tweetList;
        List<ITweetInfo> candidates = new List<ITweetInfo>();
        for (int i = 0; i < tweet_list.Count; ++i)
        {
            ITweetInfo tweet = tweet_list[i];
            if (System.Array.IndexOf(types, tweet.messageType) >= 0 && can_post(tweet))
            {
                candidates.Add(tweet);
            }
        }
        candidates.Sort((ITweetInfo a, ITweetInfo b) => { return b.priority - a.priority; });

        for (int i = 0; i < candidates.Count; ++i)
        {
            PersonaId sender = choose_sender(candidates[i]);
            m_posted.Add(new PostedMessage { tweetId = candidates[i].id, persona = sender, display = make_display(candidates[i], sender) });
        }

        List<object> waiting = new List<object>();
        for (int i = 0; i < m_posted.Count; ++i)
        {
            ITweetInfo tweet = get_tweet(m_posted[i].tweetId);
            if (tweet != null && System.Array.IndexOf(types, tweet.messageType) >= 0)
            {
                waiting.Add(m_posted[i].display);
            }
        }

        return waiting;
    }

    private void notify_viewed(System.Predicate<PostedMessage> match)
    {
        PostedMessage posted = m_posted.Find(match);
        if (posted == null)
        {
            return;
        }

        m_posted.Remove(posted);
        ITweetInfo tweet = get_tweet(posted.tweetId);
        bool is_repeatable = tweet != null && tweet.isRepeatable;
        List<int> viewed = is_repeatable ? m_viewed_since_last_event : m_viewed_tweets;
        if (!viewed.Contains(posted.tweetId))
        {
            viewed.Add(posted.tweetId);
        }
    }
    #endregion

    public List<TweetDisplayInfo> CheckForTweets()
    {
        return check_for_messages(ConditionalMessageType.TWEET, ConditionalMessageType.INCIDENT).ConvertAll((object o) => { return (TweetDisplayInfo)o; });
    }

    public List<TweetDisplayInfo> CheckForMentorMessages()
    {
        return check_for_messages(ConditionalMessageType.MENTOR).ConvertAll((object o) => { return (TweetDisplayInfo)o; });
    }

    public List<CareerNewsDisplayInfo> CheckForNewsMessages()
    {
        return check_for_messages(ConditionalMessageType.NEWS).ConvertAll((object o) => { return (CareerNewsDisplayInfo)o; });
    }

    public List<AgentDisplayInfo> CheckForAgentMessages()
    {
        return check_for_messages(ConditionalMessageType.AGENT).ConvertAll((object o) => { return (AgentDisplayInfo)o; });
    }

    public bool CheckForVideo(int tweet_id)
    {
        ITweetInfo tweet = get_tweet(tweet_id);
        return tweet != null && !string.IsNullOrEmpty(tweet.videoName);
    }

    public void NotifyTweetViewed(TweetDisplayInfo tweet)
    {
        notify_viewed((PostedMessage m) => { return m.tweetId == tweet.tweetId && m.persona == tweet.persona; });
    }

    public void NotifyNewsViewed(CareerNewsDisplayInfo news_message)
    {
        notify_viewed((PostedMessage m) => { return ReferenceEquals(m.display, news_message); });
    }

    public void NotifyAgentViewed(AgentDisplayInfo agent_message)
    {
        notify_viewed((PostedMessage m) => { return m.tweetId == agent_message.tweetId; });
    }

    /// <summary>
    /// The persona a message is shown as coming from in place of its sender; null when it has
    /// none.
    /// </summary>
    public IPersona GetDisplayOverridePersona(int tweet_id)
    {
        ITweetInfo tweet = get_tweet(tweet_id);
        if (tweet == null || !PersonaId.IsValid(tweet.override_display_persona_do_not_use))
        {
            return null;
        }

        return InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(tweet.override_display_persona_do_not_use);
    }

    /// <summary>
    /// The event just raced, for the post-race messages; null once its messages are over. A new
    /// race lets repeatable messages come again.
    /// </summary>
    public void SetLastEvent(EventId event_id)
    {
        if (event_id != null && event_id != m_last_event)
        {
            m_viewed_since_last_event.Clear();
            TweetHelper.SetLastEvent(event_id);
        }

        m_last_event = event_id;
    }

    public object GetSaveData()
    {
        return new TweetManagerSaveable { viewedTweets = new List<int>(m_viewed_tweets) };
    }

    /// <summary>
    /// Anything other than this manager's own save data is refused. Posted messages not yet seen
    /// are posted again when their conditions still hold.
    /// </summary>
    public bool NotifyLoad(object data)
    {
        TweetManagerSaveable saveable = data as TweetManagerSaveable;
        if (saveable == null)
        {
            return false;
        }

        m_viewed_tweets = saveable.viewedTweets != null ? new List<int>(saveable.viewedTweets) : new List<int>();
        m_viewed_since_last_event.Clear();
        m_posted.Clear();
        return true;
    }
}
