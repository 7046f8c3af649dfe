using System.Collections.Generic;
using DORNEMEX.GameState;
using PhysType;

namespace DORNEMEX.Game
{
    /// <summary>
    /// The player's relations with the other drivers. Each driver has a score from MIN_SCORE to
    /// MAX_SCORE, 0 at the start; incidents on track lower it, pleasant racing and sharing a team
    /// raise it. The score's size gives a level from 0 to 5, a level every LEVEL_STEP points: level
    /// 5 on the positive side is a friend, on the negative side a rival. Reputation is the number
    /// of friends less the number of rivals.
    /// The incidents of the last race, and who became a friend or rival through them, are kept as
    /// the recent lists until ClearIncidents.
    /// </summary>
    public class RelationManager
    {
        public const int MIN_SCORE = -140;
        public const int MAX_SCORE = 140;
        public const int LEVEL_STEP = 20;
        public const int MAX_LEVEL = 5;

        /// <summary>
        /// Score changes for how another driver took an incident with the player.
        /// </summary>
        private const int SEVERE_INCIDENT_SCORE = -40;
        private const int MODERATE_INCIDENT_SCORE = -20;
        private const int MILD_INCIDENT_SCORE = -10;
        private const int ALERT_INCIDENT_SCORE = -5;
        private const int PLEASANT_INTERACTION_SCORE = 25;

        /// <summary>
        /// Incidents on dirt are expected, so they count for half.
        /// </summary>
        private const int DIRT_INCIDENT_DIVISOR = 2;

        /// <summary>
        /// Each race together on a team brings teammates this much closer.
        /// </summary>
        private const int TEAMMATE_SCORE = 5;

        /// <summary>
        /// A new season takes this share (in percent) off every score, so old grudges and
        /// friendships fade.
        /// </summary>
        private const int NEW_SEASON_FADE_PERCENT = 25;

        private class RelationManagerSaveable
        {
            public List<PersonaId> personaIds;
            public List<int> scores;
        }

        private Dictionary<PersonaId, int> m_scores = new Dictionary<PersonaId, int>();
        private List<IncidentPacket> m_recent_incidents = new List<IncidentPacket>();
        private List<PersonaId> m_recent_friends = new List<PersonaId>();
        private List<PersonaId> m_recent_rivals = new List<PersonaId>();

        public RelationManager()
        {
        }

        private static int bound_score(int score)
        {
            return DORNEMEXMath.iBound(score, MIN_SCORE, MAX_SCORE);
        }

        private void set_score(PersonaId persona_id, int score)
        {
            m_scores[persona_id] = score;
        }

        private static bool is_negative_incident(IncidentPacket incident)
        {
            switch (incident.incidentType)
            {
                case AIIncidentType.Alert:
                case AIIncidentType.Mild:
                case AIIncidentType.Moderate:
                case AIIncidentType.Severe:
                    return true;
                default:
                    return false;
            }
        }

        private static int get_incident_score(AIIncidentType incident_type)
        {
            switch (incident_type)
            {
                case AIIncidentType.Severe:
                    return SEVERE_INCIDENT_SCORE;
                case AIIncidentType.Moderate:
                    return MODERATE_INCIDENT_SCORE;
                case AIIncidentType.Mild:
                    return MILD_INCIDENT_SCORE;
                case AIIncidentType.Alert:
                    return ALERT_INCIDENT_SCORE;
                case AIIncidentType.PleasantInteraction:
                    return PLEASANT_INTERACTION_SCORE;
                default:
                    return 0;
            }
        }

        private static bool is_dirt_track(TrackData.TrackType track_type)
        {
            return track_type == TrackData.TrackType.DIRT || (((int)track_type & (int)TrackData.TrackType.DIRT_SHORT) != 0);
        }

        /// <summary>
        /// Scores of 0 and above are on the friend side, below 0 on the rival side.
        /// </summary>
        private static bool is_on_friend_side(int score)
        {
            return score >= 0;
        }

        /// <summary>
        /// Drivers whose score is on the given side and whose level passes the test, in the order
        /// given.
        /// </summary>
        private List<RelationshipPacket> find_relations(List<PersonaId> persona_ids, bool on_rival_side, System.Func<int, bool> level_test)
        {
            List<RelationshipPacket> found = new List<RelationshipPacket>();
            for (int i = 0; i < persona_ids.Count; ++i)
            {
                PersonaId persona_id = persona_ids[i];
                if (PersonaId.IsPlayerPersonaId(persona_id))
                {
                    continue;
                }

                int score = GetRelationshipScore(persona_id);
                int level = ConvertScoreToLevel(score);
                if (is_on_friend_side(score) != on_rival_side && level_test(level))
                {
                    found.Add(new RelationshipPacket(persona_id, score, level));
                }
            }

            return found;
        }

        private static List<PersonaId> get_season_persona_ids(ISeasonProgress season_progress)
        {
            ISPParticipantSeasonInfo[] participants = season_progress.GetAllParticipantSeasonInfo();
            List<PersonaId> persona_ids = new List<PersonaId>(participants.Length);
            for (int i = 0; i < participants.Length; ++i)
            {
                persona_ids.Add(participants[i].personaId);
            }

            return persona_ids;
        }

        /// <summary>
        /// Every driver the player has a relation with.
        /// </summary>
        private List<PersonaId> get_known_persona_ids()
        {
            List<PersonaId> persona_ids = new List<PersonaId>();
            foreach (KeyValuePair<PersonaId, int> entry in m_scores)
            {
                persona_ids.Add(entry.Key);
            }

            return persona_ids;
        }

        private static List<PersonaId> to_persona_ids(List<RelationshipPacket> packets)
        {
            List<PersonaId> persona_ids = new List<PersonaId>(packets.Count);
            for (int i = 0; i < packets.Count; ++i)
            {
                persona_ids.Add(packets[i].personaId);
            }

            return persona_ids;
        }

        /// <summary>
        /// Adds to a driver's score, noting the driver as a recent friend or rival when the change
        /// makes them one.
        /// </summary>
        public void AdjustScore(PersonaId persona_id, int amount)
        {
            bool was_friend = IsPersonaFriend(persona_id);
            bool was_rival = IsPersonaRival(persona_id);
            set_score(persona_id, bound_score(GetRelationshipScore(persona_id) + amount));

            if (!was_friend && IsPersonaFriend(persona_id) && !m_recent_friends.Contains(persona_id))
            {
                m_recent_friends.Add(persona_id);
            }
            if (!was_rival && IsPersonaRival(persona_id) && !m_recent_rivals.Contains(persona_id))
            {
                m_recent_rivals.Add(persona_id);
            }
        }

        public int GetRelationshipScore(PersonaId persona_id)
        {
            int score;
            return m_scores.TryGetValue(persona_id, out score) ? score : 0;
        }

        /// <summary>
        /// The size of a score in levels, 0 to 5, whichever its sign: 0 below 20, 1 from 20, up to
        /// 5 from 100.
        /// </summary>
        public int ConvertScoreToLevel(int score)
        {
            int magnitude = score < 0 ? -score : score;
            return DORNEMEXMath.iMin(magnitude / LEVEL_STEP, MAX_LEVEL);
        }

        public bool IsPersonaFriend(PersonaId persona_id)
        {
            int score = GetRelationshipScore(persona_id);
            return score > 0 && ConvertScoreToLevel(score) >= MAX_LEVEL;
        }

        public bool IsPersonaRival(PersonaId persona_id)
        {
            int score = GetRelationshipScore(persona_id);
            return score < 0 && ConvertScoreToLevel(score) >= MAX_LEVEL;
        }

        /// <summary>
        /// True unless the driver is angry with the player at level 1 or worse.
        /// </summary>
        public bool IsPersonaNeutralOrBetter(PersonaId persona_id)
        {
            int score = GetRelationshipScore(persona_id);
            return is_on_friend_side(score) || ConvertScoreToLevel(score) == 0;
        }

        /// <summary>
        /// Friends less rivals, over every driver.
        /// </summary>
        public int CalcReputation()
        {
            int reputation = 0;
            foreach (KeyValuePair<PersonaId, int> entry in m_scores)
            {
                if (IsPersonaFriend(entry.Key))
                {
                    ++reputation;
                }
                else if (IsPersonaRival(entry.Key))
                {
                    --reputation;
                }
            }

            return reputation;
        }

        /// <summary>
        /// How many of the members are the player's friends.
        /// </summary>
        public int CalcFriendScore(List<Persona> members)
        {
            int friends = 0;
            for (int i = 0; i < members.Count; ++i)
            {
                if (IsPersonaFriend(members[i].id))
                {
                    ++friends;
                }
            }

            return friends;
        }

        public bool HasRivalsInList(List<Persona> members)
        {
            for (int i = 0; i < members.Count; ++i)
            {
                if (IsPersonaRival(members[i].id))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies a race's incidents to the scores and keeps them as the recent incidents.
        /// </summary>
        public void ReportIncidents(List<IncidentPacket> incidents, TrackData.TrackType track_type)
        {
            bool is_dirt = is_dirt_track(track_type);
            for (int i = 0; i < incidents.Count; ++i)
            {
                IncidentPacket incident = incidents[i];
                if (PersonaId.IsPlayerPersonaId(incident.personaId))
                {
                    continue;
                }

                int amount = get_incident_score(incident.incidentType);
                if (is_dirt && amount < 0)
                {
                    amount /= DIRT_INCIDENT_DIVISOR;
                }

                if (amount != 0)
                {
                    AdjustScore(incident.personaId, amount);
                }

                if (incident.incidentType != AIIncidentType.None && incident.incidentType != AIIncidentType.Normal)
                {
                    m_recent_incidents.Add(new IncidentPacket(incident.personaId, incident.incidentType));
                }
            }
        }

        /// <summary>
        /// The team's other drivers grow closer to the player.
        /// </summary>
        public void AdjustTeammateRelations(ITeamDisplay team)
        {
            if (team == null)
            {
                return;
            }

            List<IPersona> members = team.members;
            for (int i = 0; i < members.Count; ++i)
            {
                if (!PersonaId.IsPlayerPersonaId(members[i].id))
                {
                    AdjustScore(members[i].id, TEAMMATE_SCORE);
                }
            }
        }

        /// <summary>
        /// The season's drivers start the new season with their scores a quarter closer to 0.
        /// </summary>
        public void NotifyStartNewSeason(ISeasonProgress season_progress)
        {
            List<PersonaId> persona_ids = get_season_persona_ids(season_progress);
            for (int i = 0; i < persona_ids.Count; ++i)
            {
                int score;
                if (m_scores.TryGetValue(persona_ids[i], out score))
                {
                    set_score(persona_ids[i], score - score * NEW_SEASON_FADE_PERCENT / 100);
                }
            }
        }

        public void ClearIncidents()
        {
            m_recent_incidents.Clear();
            m_recent_friends.Clear();
            m_recent_rivals.Clear();
        }

        /// <summary>
        /// The recent incidents other drivers took badly.
        /// </summary>
        public List<IncidentPacket> GetRecentIncidentList()
        {
            return m_recent_incidents.FindAll(is_negative_incident);
        }

        public List<IncidentPacket> GetRecentPleasantList()
        {
            return m_recent_incidents.FindAll((IncidentPacket p) => { return p.incidentType == AIIncidentType.PleasantInteraction; });
        }

        public List<PersonaId> GetRecentFriendsList()
        {
            return new List<PersonaId>(m_recent_friends);
        }

        public List<PersonaId> GetRecentRivalsList()
        {
            return new List<PersonaId>(m_recent_rivals);
        }

        public int GetRecentIncidentCount()
        {
            return GetRecentIncidentList().Count;
        }

        public bool HadRecentIncidentOfSeverity(AIIncidentType severity)
        {
            return m_recent_incidents.Exists((IncidentPacket p) => { return p.incidentType == severity; });
        }

        /// <summary>
        /// The last recent interaction with the driver; None when there was none.
        /// </summary>
        public AIIncidentType GetInteractionWith(PersonaId persona_id)
        {
            IncidentPacket last = m_recent_incidents.FindLast((IncidentPacket p) => { return p.personaId == persona_id; });
            return last != null ? last.incidentType : AIIncidentType.None;
        }

        /// <summary>
        /// The season's drivers angry with the player at anger_level or worse.
        /// </summary>
        public List<PersonaId> GetRivalsByAngerLevel(int anger_level, ISeasonProgress season_progress)
        {
            return to_persona_ids(find_relations(get_season_persona_ids(season_progress), true, (int level) => { return level >= anger_level; }));
        }

        /// <summary>
        /// The season's drivers angry with the player at exactly anger_level.
        /// </summary>
        public List<RelationshipPacket> GetRivalsAtAngerLevel(int anger_level, ISeasonProgress season_progress)
        {
            return find_relations(get_season_persona_ids(season_progress), true, (int level) => { return level == anger_level; });
        }

        public List<PersonaId> GetRivalsByAngerLevelInAnyLeague(int anger_level)
        {
            return to_persona_ids(find_relations(get_known_persona_ids(), true, (int level) => { return level >= anger_level; }));
        }

        /// <summary>
        /// The season's drivers on the friend side at friend_level or better; level 0 takes in the
        /// neutral drivers too.
        /// </summary>
        public List<RelationshipPacket> GetFriendsByFriendLevel(int friend_level, ISeasonProgress season_progress)
        {
            return find_relations(get_season_persona_ids(season_progress), false, (int level) => { return level >= friend_level; });
        }

        public List<RelationshipPacket> GetFriendsAtFriendLevel(int friend_level, ISeasonProgress season_progress)
        {
            return find_relations(get_season_persona_ids(season_progress), false, (int level) => { return level == friend_level; });
        }

        public List<RelationshipPacket> GetFriendsByFriendLevelInAnyLeague(int friend_level)
        {
            return find_relations(get_known_persona_ids(), false, (int level) => { return level >= friend_level; });
        }

        /// <summary>
        /// How many drivers the player has a relation with sit at exactly the level on the given
        /// side.
        /// </summary>
        public int GetDriverCountAtLevelInAllLeagues(bool on_rival_side, int level)
        {
            return find_relations(get_known_persona_ids(), on_rival_side, (int l) => { return l == level; }).Count;
        }

        public object GetRelationManagerSaveData()
        {
            RelationManagerSaveable saveable = new RelationManagerSaveable();
            saveable.personaIds = new List<PersonaId>();
            saveable.scores = new List<int>();
            foreach (KeyValuePair<PersonaId, int> entry in m_scores)
            {
                saveable.personaIds.Add(entry.Key);
                saveable.scores.Add(entry.Value);
            }

            return saveable;
        }

        /// <summary>
        /// Restores the scores; the recent lists start empty.
        /// </summary>
        public bool NotifyRelationManagerLoad(object data)
        {
            RelationManagerSaveable saveable = data as RelationManagerSaveable;
            if (saveable == null || saveable.personaIds == null || saveable.scores == null || saveable.personaIds.Count != saveable.scores.Count)
            {
                return false;
            }

            m_scores = new Dictionary<PersonaId, int>();
            for (int i = 0; i < saveable.personaIds.Count; ++i)
            {
                set_score(saveable.personaIds[i], bound_score(saveable.scores[i]));
            }

            ClearIncidents();
            return true;
        }
    }
}
