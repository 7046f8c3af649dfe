using System;

/// <summary>
/// Type-safe string id for car upgrades. The career hands out a few upgrades by fixed id, so the
/// league's upgrade list has to hold upgrades with these ids.
/// </summary>
[Serializable]
public class UpgradeId : BaseIdType<string, UpgradeId>
{
    /// <summary>
    /// Class C upgrade given for each kind of track the career event runs on.
    /// </summary>
    public static readonly UpgradeId CAREER_CLASS_C_SHORT_UPGRADE_ID          = new UpgradeId("CAREER_CLASS_C_SHORT");
    public static readonly UpgradeId CAREER_CLASS_C_SPEEDWAY_UPGRADE_ID       = new UpgradeId("CAREER_CLASS_C_SPEEDWAY");
    public static readonly UpgradeId CAREER_CLASS_C_SUPER_SPEEDWAY_UPGRADE_ID = new UpgradeId("CAREER_CLASS_C_SUPER_SPEEDWAY");
    public static readonly UpgradeId CAREER_CLASS_C_ROAD_UPGRADE_ID           = new UpgradeId("CAREER_CLASS_C_ROAD");
    public static readonly UpgradeId CAREER_CLASS_C_BANKED_UPGRADE_ID         = new UpgradeId("CAREER_CLASS_C_BANKED");
    public static readonly UpgradeId CAREER_CLASS_C_FLAT_UPGRADE_ID           = new UpgradeId("CAREER_CLASS_C_FLAT");

    /// <summary>
    /// Added on top of the event upgrade when the player has momentum.
    /// </summary>
    public static readonly UpgradeId MOMENTUM_UPGRADE_ID                      = new UpgradeId("MOMENTUM");

    // Serialization constructor
    public UpgradeId() {}

    // Private constructor because this class handles instantiating the pre-built Ids
    private UpgradeId(string val) : base(val) {}
}
