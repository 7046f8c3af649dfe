using System;
using DORNEMEX.GameState;

/// <summary>
/// The player's driving aids: six aids, each a level from 0 (off) to 1 (full), set by a preset or,
/// with CUSTOM, one by one in the settings. ApplyDrivingAids hands each player's levels to the
/// physics.
/// </summary>
public static class VSDrivingAids
{
    public enum DrivingAid
    {
        DrivingAssist,
        StabilityHelp,
        SteeringHelp,
        OffThrottleOversteer,
        BrakeOversteer,
        WallAvoidance,
        Num
    }

    public enum Preset
    {
        BEGINNER,
        INTERMEDIATE,
        EXPERT,
        CUSTOM,
        Num
    }

    private static readonly string[] AID_NAMES =
    {
        "Driving Assist",
        "Stability Help",
        "Steering Help",
        "Off Throttle Oversteer",
        "Brake Oversteer",
        "Wall Avoidance"
    };

    private static readonly string[] PRESET_NAMES = { "Beginner", "Intermediate", "Expert", "Custom" };

    /// <summary>
    /// Every aid's level under each preset but CUSTOM.
    /// </summary>
    private static readonly float[] PRESET_LEVELS = { 1.0f, 0.5f, 0.0f };

    public static void ForEachDrivingAid(Action<DrivingAid> f)
    {
        for (DrivingAid d = 0; d < DrivingAid.Num; ++d)
        {
            f(d);
        }
    }

    public static string GetDrivingAidFriendlyName(DrivingAid d)
    {
        return AID_NAMES[(int)d];
    }

    public static string GetPresetFriendlyName(Preset p)
    {
        return PRESET_NAMES[(int)p];
    }

    private static Settings.Data settings()
    {
        return GSProxy.playerState.GetSettingsData();
    }

    public static Preset GetSelectedPreset()
    {
        return settings().drivingAidPreset;
    }

    /// <summary>
    /// A preset's level for the aid; CUSTOM's is the player's own, full when never set.
    /// </summary>
    public static float GetDrivingAid(Preset p, DrivingAid d)
    {
        if (p != Preset.CUSTOM)
        {
            return PRESET_LEVELS[(int)p];
        }
        float[] custom = settings().customDrivingAids;
        return (custom != null && (int)d < custom.Length) ? custom[(int)d] : PRESET_LEVELS[(int)Preset.BEGINNER];
    }

    /// <summary>
    /// Competition races are driven without aids.
    /// </summary>
    public static bool IsDrivingAidDisabledByPolicy(DrivingAid d)
    {
        return DORNEMEX.CompetitionMode.IsCompetitionModeEnabled();
    }

    /// <summary>
    /// Expert drivers race with every aid off: the expert preset, or custom levels all at zero.
    /// </summary>
    public static bool AreDrivingAidsExpert(Settings.Data sd)
    {
        if (sd.drivingAidPreset == Preset.EXPERT)
        {
            return true;
        }
        if (sd.drivingAidPreset != Preset.CUSTOM || sd.customDrivingAids == null)
        {
            return false;
        }
        foreach (float level in sd.customDrivingAids)
        {
            if (level > 0f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Gives the physics every player's aid levels, all off where policy disables them.
    /// </summary>
    public static void ApplyDrivingAids()
    {
        JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
        Preset p = GetSelectedPreset();
        for (int player = 0; player < gm.GetPlayerCount(); ++player)
        {
            int car = gm.GetPlayerCar(player);
            ForEachDrivingAid(d => PhysDLL.PlayerCarSetDrivingAid(car, (int)d, IsDrivingAidDisabledByPolicy(d) ? 0f : GetDrivingAid(p, d)));
        }
    }
}
