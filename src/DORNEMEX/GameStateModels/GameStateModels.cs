// The game's DORNEMEX.GameStateModels namespace. BackwardCompatTrackClasses.cs and
// BackwardCompatTrackSettingsClass.cs import it, but no type of it is in the first commit or used by
// it, so it is only declared here.
namespace DORNEMEX.GameStateModels
{
}
