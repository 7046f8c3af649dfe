namespace DORNEMEX.GameState
{
    /// <summary>
    /// Remembers which event the player last picked at each track.
    /// </summary>
    public interface ISelectedEventMemory
    {
        int GetSelectedEventIdx(TrackId track_id);
        void SetSelectedEventIdx(TrackId track_id, int event_idx);
    }
}
