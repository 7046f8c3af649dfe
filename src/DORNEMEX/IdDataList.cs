using System.Collections.Generic;

namespace DORNEMEX
{
    /// <summary>
    /// Runtime view of an IdResourceList: items by position, as in the asset, and by typed id
    /// through a lookup built once in the constructor.
    /// </summary>
    public class IdDataList<TResList, TRes, TIface, TId> : DataList<TResList, TRes, TIface>, IDataList<TIface, TId>
        where TResList : IdResourceList<TRes, TIface, TId>
        where TRes : TIface
        where TIface : IIdResourceType<TId>
    {
        private Dictionary<TId, TIface> m_by_id;

        /// <summary>
        /// Throws if two items of the list share an id.
        /// </summary>
        public IdDataList(TResList rl) : base(rl)
        {
            m_by_id = new Dictionary<TId, TIface>(rl.Count);
            for (int i = 0; i < rl.Count; ++i)
            {
                TIface item = rl[i];
                m_by_id.Add(item.id, item);
            }
        }

        /// <summary>
        /// Returns null (the default) when no item has the id.
        /// </summary>
        public TIface GetById(TId id)
        {
            TIface item;
            if (id == null || !m_by_id.TryGetValue(id, out item))
            {
                return default(TIface);
            }

            return item;
        }

        public bool ContainsId(TId id)
        {
            return id != null && m_by_id.ContainsKey(id);
        }
    }
}
