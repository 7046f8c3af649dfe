using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Resource list whose items carry a typed id. The asset keeps its items in editor order, one
    /// entry per resource asset; IdDataList builds the lookup by id from it at run time.
    /// </summary>
    [System.Serializable]
    public class IdResourceList<TRes, TIface, TId> : ResourceList<TRes, TIface>
        where TRes : TIface
        where TIface : IIdResourceType<TId>
    {
    }
}
