/*
 * Serializable trophy asset exposing an id, a name, a size, a stand-visibility flag and a sprite
 * through read-only properties. It also declares the TrophyId type, whose only public constructor
 * is the parameterless one.
 */
using System;
using UnityEngine;

using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.TrophyData;

[Serializable]
public class TrophyInfo : ScriptableObject, ITrophyInfo {

    [SerializeField]
    private TrophyId    _id;

    [SerializeField]
    private string      _trophyName;

    [SerializeField]
    private TrophySize  _size;

    /// <summary>
    /// Defaults to false, so the stand is shown unless this is set.
    /// </summary>
    [SerializeField]
    private bool        _hideStand = false;

    [SerializeField]
    private Sprite      _trophySprite;

    public TrophyId     id              { get { return _id; }}
    public string       trophyName      { get { return _trophyName; }}
    public TrophySize   size            { get { return _size; }}
    public bool         hideStand       { get { return _hideStand; }}
    public Sprite       trophySprite    { get { return _trophySprite; }}
}

[Serializable]
public class TrophyId : BaseIdType<string, TrophyId>
{
    // Serialization constructor
    public TrophyId() {}

    /// <summary>
    /// Private, so outside code cannot build ids from strings; instances come from the public
    /// parameterless constructor or serialization.
    /// </summary>
    private TrophyId(string val) : base(val) {}
}
