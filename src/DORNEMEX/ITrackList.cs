namespace DORNEMEX
{
    /// <summary>
    /// Tracks, by position or by TrackId.
    /// </summary>
    public interface ITrackList : IDataList<ITrackInfo, TrackId>
    {
    }
}
