using UnityEngine;

/// <summary>
/// Asset wrapper so a typed id can be picked and shared in the editor; data assets reference it
/// instead of holding the id themselves.
/// </summary>
public class BaseIdAsset<TVal, TId> : ScriptableObject where TId : BaseIdType<TVal, TId>
{
    [SerializeField]
    private TId m_id;

    public TId id { get { return m_id; } }
}
