/*
 * Read-only wrapper over a ResourceList whose count, indexer and enumeration all forward to it.
 * Entries are returned as TExposed, which TBase must implement.
 */
using System.Collections;

namespace DORNEMEX {
	public class DataList<TResourceList,TBase,TExposed> : IEnumerable where TResourceList : ResourceList<TBase,TExposed> where TBase : TExposed {
		protected TResourceList m_rl;

		public DataList( TResourceList rl ) {
			m_rl = rl;
		}

		public virtual int Count { get { return m_rl.Count; } }

		public virtual TExposed this[int i] { get {
				return m_rl[i]; 
			}
		}

		public virtual IEnumerator GetEnumerator() {
			return m_rl.GetEnumerator();
		}
	}
}
