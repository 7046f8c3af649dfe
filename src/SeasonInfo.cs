using System;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX;

/// <summary>
/// Editor-authored season: its events in date order, grouped into brackets by each event's
/// bracket index, and the goal of the season.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Season Info.asset", menuName = "DORNEMEX/Seasons/Season Info")]
public class SeasonInfo : ScriptableObject, ISeasonInfo
{
    [SerializeField]
    private SeasonId            _id;

    [SerializeField]
    private string              _seasonName;

    [SerializeField]
    private Sprite              _seasonLogo;

    [SerializeField]
    private bool                _hasChase;

    [SerializeField]
    private int                 _sortOrder;

    [SerializeField]
    private int                 _targetFinishPosition;

    [SerializeField]
    private int                 _numberOfTargetFinishes;

    [SerializeField]
    private TrophyInfo          _trophy;

    [SerializeField]
    private LeagueType          _leagueType;

    [SerializeField]
    private List<SeasonBracket> _seasonBracketList = new List<SeasonBracket>();

    [SerializeField]
    private List<SeasonEvent>   _seasonEventList = new List<SeasonEvent>();

    /// <summary>
    /// The brackets typed by interface, built in OnEnable from the serialized list; not serialized.
    /// </summary>
    private List<ISeasonBracket> m_bracket_list;

    private void OnEnable()
    {
        m_bracket_list = new List<ISeasonBracket>(_seasonBracketList.Count);
        for (int i = 0; i < _seasonBracketList.Count; ++i)
        {
            m_bracket_list.Add(_seasonBracketList[i]);
        }
    }

    public SeasonId id { get { return _id; } }
    public string seasonName { get { return _seasonName; } }
    public Sprite seasonLogo { get { return _seasonLogo; } }
    public bool hasChase { get { return _hasChase; } }
    public int sortOrder { get { return _sortOrder; } }
    public int targetFinishPosition { get { return _targetFinishPosition; } }
    public int numberOfTargetFinishes { get { return _numberOfTargetFinishes; } }
    public ITrophyInfo trophy { get { return _trophy; } }
    public LeagueType leagueType { get { return _leagueType; } }
    public List<ISeasonBracket> seasonBracketList { get { return m_bracket_list; } }

    /// <summary>
    /// Returns the serialized list itself.
    /// </summary>
    public List<SeasonEvent> seasonEventList { get { return _seasonEventList; } }

    public int[] GetEventIndicesForBracketIdx(int bracket_idx)
    {
        List<int> indices = new List<int>();
        for (int i = 0; i < _seasonEventList.Count; ++i)
        {
            if (_seasonEventList[i].seasonBracketIdx == bracket_idx)
            {
                indices.Add(i);
            }
        }

        return indices.ToArray();
    }

    /// <summary>
    /// -1 when the season has no playoff bracket.
    /// </summary>
    public int FindFirstPlayoffBracketIdx()
    {
        return _seasonBracketList.FindIndex(b => b.isChase);
    }

    /// <summary>
    /// -1 when the season has no playoff bracket.
    /// </summary>
    public int FindLastPlayoffBracketIdx()
    {
        return _seasonBracketList.FindLastIndex(b => b.isChase);
    }

    /// <summary>
    /// The playoff bracket raced by exactly that many drivers; -1 when there is none.
    /// </summary>
    public int FindPlayoffBracketIdxByParticipants(int num_participants)
    {
        return _seasonBracketList.FindIndex(b => b.isChase && b.numParticipants == num_participants);
    }
}
