/*
 * Three cache states for a car's appearance: unloaded, invalid or valid.
 */
namespace DORNEMEX
{
	public enum CarAppearanceCachedState
	{
		Unloaded,
		Invalid,
		Valid,
	};
}
