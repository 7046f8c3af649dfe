/*
 * A cut scene hook that the caller turns on with Activate and off with Deactivate.
 */
namespace DORNEMEX
{
	public interface ICutSceneActivator
	{
		void Activate();
		void Deactivate();
	}
}
