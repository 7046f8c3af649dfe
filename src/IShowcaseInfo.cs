using System.Collections.Generic;

/// <summary>
/// A showcase resource that links an event to lists of current and next-series sponsor ids.
/// </summary>
public interface IShowcaseInfo: IIdResourceType<ShowcaseId>
{
   EventId eventId { get; }
   List<SponsorId> currentSeriesSponsorIds { get; }
   List<SponsorId> nextSeriesSponsorIds { get; }
}
