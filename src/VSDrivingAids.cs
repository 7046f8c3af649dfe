using System;
using DORNEMEX.GameState;

/// <summary>
/// The driving aids and their presets. Each aid has a level from 0 (off) to 1 (full) in steps of
/// 0.05. The fixed presets hold set levels; CUSTOM holds the levels the player chose, kept in the
/// player's settings.
/// </summary>
public static class VSDrivingAids
{
    public enum Preset
    {
        BEGINNER,
        INTERMEDIATE,
        EXPERT,
        CUSTOM,
        Num
    }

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

    private static readonly string[] PRESET_NAMES =
    {
        "Beginner",
        "Intermediate",
        "Expert",
        "Custom",
    };

    private static readonly string[] DRIVING_AID_NAMES =
    {
        "Driving Assist",
        "Stability Help",
        "Steering Help",
        "Off Throttle Oversteer",
        "Brake Oversteer",
        "Wall Avoidance",
    };

    /// <summary>
    /// The levels of the fixed presets, one row a preset (in Preset order, CUSTOM excluded) and
    /// one column an aid (in DrivingAid order).
    /// </summary>
    private static readonly float[,] PRESET_LEVELS =
    {
        { 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f },
        { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f },
        { 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f },
    };

    public static string GetPresetFriendlyName(Preset preset)
    {
        return PRESET_NAMES[(int)preset];
    }

    public static string GetDrivingAidFriendlyName(DrivingAid d)
    {
        return DRIVING_AID_NAMES[(int)d];
    }

    public static void ForEachDrivingAid(Action<DrivingAid> a)
    {
        for (DrivingAid d = 0; d < DrivingAid.Num; ++d)
        {
            a(d);
        }
    }

    /// <summary>
    /// The PC game offers every aid.
    /// </summary>
    public static bool IsDrivingAidDisabledByPolicy(DrivingAid d)
    {
        return false;
    }

    public static Preset GetSelectedPreset()
    {
        return GSProxy.playerState.GetSettingsData().drivingAidPreset;
    }

    /// <summary>
    /// The level of an aid in a preset; for CUSTOM, the level in the player's settings.
    /// </summary>
    public static float GetDrivingAid(Preset preset, DrivingAid d)
    {
        if (preset == Preset.CUSTOM)
        {
            return GSProxy.playerState.GetSettingsData().customDrivingAids[(int)d];
        }
        return PRESET_LEVELS[(int)preset, (int)d];
    }

    /// <summary>
    /// True when the settings race with every aid off, as leaderboards count an expert run.
    /// </summary>
    public static bool AreDrivingAidsExpert(Settings.Data sd)
    {
        for (DrivingAid d = 0; d < DrivingAid.Num; ++d)
        {
            float level = sd.drivingAidPreset == Preset.CUSTOM ? sd.customDrivingAids[(int)d] : PRESET_LEVELS[(int)sd.drivingAidPreset, (int)d];
            if (level > 0f)
            {
                return false;
            }
        }
        return true;
    }
}
