/*
 * Lets a type load its downloadable content through an enumerator that the caller steps to the
 * end.
 */
using System.Collections;

namespace DORNEMEX
{
	public interface IDLCLoadable
	{
		IEnumerator LoadDLC();
	}
}
