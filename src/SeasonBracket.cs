using System;
using UnityEngine;

/// <summary>
/// Editor-authored season bracket.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Season Bracket.asset", menuName = "DORNEMEX/Seasons/Season Bracket")]
public class SeasonBracket : ScriptableObject, ISeasonBracket
{
    [SerializeField]
    private bool    _isChase;

    /// <summary>
    /// Drivers that race for the title in this bracket; only playoff brackets use it.
    /// </summary>
    [SerializeField]
    private int     _numParticipants;

    public bool isChase { get { return _isChase; } }
    public int numParticipants { get { return _numParticipants; } }
}
