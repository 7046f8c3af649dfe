/*
 * Holds one car upgrade authored as an editor asset and exposes its serialized fields read-only
 * through the IUpgradeInfo properties. No code here writes the fields, so each property returns
 * exactly what the asset stores.
 */
using System;
using UnityEngine;
using DORNEMEX.UpgradeData;

/// <summary>
/// Editor-authored car upgrade: price, display text, an optional prerequisite upgrade and the
/// changes it makes to the car.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Upgrade.asset", menuName = "DORNEMEX/Upgrades/Upgrade")]
public class UpgradeInfo : ScriptableObject, IUpgradeInfo
{
    [SerializeField]
    private UpgradeId           _id;

    [SerializeField]
    private UpgradeType         _type;

    [SerializeField]
    private int                 _sortValue;

    [SerializeField]
    private int                 _price;

    [SerializeField]
    private string              _upgradeName;

    [SerializeField]
    private string              _shortName;

    [SerializeField]
    private string              _displayBenefit;

    [SerializeField]
    private string              _displayDescription;

    /// <summary>
    /// Left empty when the upgrade has no prerequisite.
    /// </summary>
    [SerializeField]
    private UpgradeId           _prerequisite;

    [SerializeField]
    private CarUpgradeDeltas    _upgradeDeltas;

    public UpgradeId id { get { return _id; } }
    public UpgradeType type { get { return _type; } }
    public int sortValue { get { return _sortValue; } }
    public int price { get { return _price; } }
    public string upgradeName { get { return _upgradeName; } }
    public string shortName { get { return _shortName; } }
    public string displayBenefit { get { return _displayBenefit; } }
    public string displayDescription { get { return _displayDescription; } }
    /// <summary>
    /// A missing id object and an id with an empty value both count as no prerequisite, so callers
    /// should test this rather than compare prerequisite with null.
    /// </summary>
    public bool hasPrerequisite { get { return _prerequisite != null && !string.IsNullOrEmpty(_prerequisite.value); } }
    /// <summary>
    /// Returned as stored, so it may be null or hold an empty value whenever hasPrerequisite is
    /// false.
    /// </summary>
    public UpgradeId prerequisite { get { return _prerequisite; } }
    /// <summary>
    /// Handed out through the interface, so callers see the changes without the concrete serialized
    /// type.
    /// </summary>
    public ICarUpgradeDeltas upgradeDeltas { get { return _upgradeDeltas; } }
}
