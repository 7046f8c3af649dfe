/// <summary>
/// A part of a season: the regular season, or a playoff (chase) round with the number of drivers
/// still in it.
/// </summary>
public interface ISeasonBracket
{
	bool isChase { get; }
	int numParticipants { get; }
}
