// The game's DORNEMEX.CompetitionModels namespace. BackwardCompatTrackClasses.cs and
// BackwardCompatTrackSettingsClass.cs import it, but no type of it is in the first commit or used by
// it, so it is only declared here.
namespace DORNEMEX.CompetitionModels
{
}
