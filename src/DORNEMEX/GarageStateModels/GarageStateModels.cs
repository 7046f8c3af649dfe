// The game's DORNEMEX.GarageStateModels namespace. BackwardCompatTrackClasses.cs imports it, but no
// type of it is in the first commit or used by it, so it is only declared here.
namespace DORNEMEX.GarageStateModels
{
}
