namespace DORNEMEX.TrackData
{
    /// <summary>
    /// How steep a track's turns are banked; MULTIPLE for tracks whose turns differ.
    /// </summary>
    public enum TrackBankingType
    {
        LOW,
        MID,
        HIGH,
        MULTIPLE
    }
}
