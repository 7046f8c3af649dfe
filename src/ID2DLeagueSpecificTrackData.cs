/// <summary>
/// A track's data for one league's car class. Every implementation also supplies that class's
/// garage setups through ID2DCarSetups.
/// </summary>
public interface ID2DLeagueSpecificTrackData
{
}
