using System;
using DORNEMEX;

/*
 * Type-safe Id to encapsulate hash derived from string backing.
 */

/// <summary>
/// Id of a car's look. Besides the appearances in the data, a few ids are reserved: the career
/// car, the pace car, one local custom (paint kit) appearance per league, and the custom cars of
/// net players, which the net game model supplies.
/// </summary>
[Serializable]
public class CarAppearanceId : BaseIdType<string, CarAppearanceId>
{
    private const string LOCAL_CUSTOM_PREFIX = "LOCAL_CUSTOM_";
    private const string NET_CUSTOM_PREFIX = "NET_CUSTOM_";

    /// <summary>
    /// The player's car in career mode, painted from the career paint kit.
    /// </summary>
    public static readonly CarAppearanceId CAREER_ID = new CarAppearanceId("CAREER");

    public static readonly CarAppearanceId PACE_CAR_ID = new CarAppearanceId("PACE_CAR");

    /// <summary>
    /// Stands for "no appearance".
    /// </summary>
    public static readonly CarAppearanceId INVALID_ID = new CarAppearanceId("INVALID");

    /// <summary>
    /// Indexed by LeagueType.
    /// </summary>
    private static readonly CarAppearanceId[] s_local_custom_ids = make_local_custom_ids();

    // Serialization constructor
    public CarAppearanceId() {}

    // Private constructor because this class handles instantiating the pre-built Ids
    private CarAppearanceId(string val) : base(val) {}

    private static CarAppearanceId[] make_local_custom_ids()
    {
        CarAppearanceId[] ids = new CarAppearanceId[(int)LeagueType.MAX];
        for (int i = 0; i < ids.Length; ++i)
        {
            ids[i] = new CarAppearanceId(LOCAL_CUSTOM_PREFIX + ((LeagueType)i).ToString());
        }

        return ids;
    }

    private static bool has_prefix(CarAppearanceId id, string prefix)
    {
        return !ReferenceEquals(id, null) && id.value != null && id.value.StartsWith(prefix, StringComparison.Ordinal);
    }

    /// <summary>
    /// The player's own paint kit car for the league.
    /// </summary>
    public static CarAppearanceId GetLocalCustomAppearanceId(LeagueType league)
    {
        return s_local_custom_ids[(int)league];
    }

    public static bool IsLocalCustomAppearanceId(CarAppearanceId id)
    {
        return has_prefix(id, LOCAL_CUSTOM_PREFIX);
    }

    /// <summary>
    /// The custom car a net player brings; net_idx tells the net players apart.
    /// </summary>
    public static CarAppearanceId GetNetCustomAppearanceId(int net_idx)
    {
        return new CarAppearanceId(NET_CUSTOM_PREFIX + net_idx);
    }

    public static bool IsNetCustomAppearanceId(CarAppearanceId id)
    {
        return has_prefix(id, NET_CUSTOM_PREFIX);
    }
}
