namespace DORNEMEX
{
    /// <summary>
    /// Size or track-type grouping for a set of events.
    /// </summary>
    public enum EventSetType
    {
        SINGLE_TRACK,
        SIX_TRACK,
        TWELVE_TRACK,
        TWENTYTHREE_TRACK,
        SHORT_TRACK,
        SPEEDWAY,
        SUPERSPEEDWAY,
        ROADCOURSE,
    }

    /// <summary>
    /// Grouping of events (races) together to form a single set (also known as a slate)
    /// This is to provide competition organization.  It is a small list of events that are run simultaneously, this is how competition is ordered in the structured mode.
    /// </summary>
    public interface IEventSet
    {
        EventSetId id { get; }
        EventSetType eventSet { get; }
        string setName { get; }
        string description { get; }
        IEventList eventList { get; }
        /// <summary>
        /// When true, only one event from the set should be offered.
        /// </summary>
        bool ShouldLockToSingleEvent();
    }
}
