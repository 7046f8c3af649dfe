/*
 * A read-only list of exposed items that can be reached by index, by id or by enumeration.
 */
using System.Collections;


namespace DORNEMEX
{
	public interface IDataList<TExposed, TId> : IEnumerable
	{
		int Count
		{
			get;
		}
		TExposed this[int i] { get; }

		TExposed GetById(TId id);

		bool ContainsId(TId id);
		
		IEnumerator GetEnumerator();
	}
}
