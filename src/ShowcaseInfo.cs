using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor-authored showcase: the event it runs at and the sponsors that watch it in the current
/// and the next series. Sponsor ids are plain ids, looked up in the sponsor lists of those leagues.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Showcase Info.asset", menuName = "DORNEMEX/Career/Showcase Info")]
public class ShowcaseInfo : ScriptableObject, IShowcaseInfo
{
    [SerializeField]
    private ShowcaseId          _id;

    [SerializeField]
    private EventIdAsset        _event_id_asset;

    [SerializeField]
    private List<SponsorId>     _current_series_sponsor_ids;

    [SerializeField]
    private List<SponsorId>     _next_series_sponsor_ids;

    public ShowcaseId id { get { return _id; } }

    /// <summary>
    /// Reads the id from the linked asset; a missing asset makes this throw.
    /// </summary>
    public EventId eventId { get { return _event_id_asset.id; } }

    public List<SponsorId> currentSeriesSponsorIds { get { return _current_series_sponsor_ids; } }
    public List<SponsorId> nextSeriesSponsorIds { get { return _next_series_sponsor_ids; } }
}
