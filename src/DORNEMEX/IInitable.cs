/*
 * Lets callers ask whether an object has been initialised yet.
 */
namespace DORNEMEX {
	public interface IInitable {

		bool IsInited();

	}
}
