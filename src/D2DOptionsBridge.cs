/*
 * Fills an options provider with starting values for four player slots and four controller slots.
 * The values come from saved per-player settings, from global settings, and from whether a
 * player's controls include a wheel. Return values are ignored, so with COptionsProvider each call
 * stores its value only when the key is new and leaves an existing value in place. Slots 2 and 3
 * read player 0's settings and wheel check, so they get the same values as slot 0.
 */
using NHostData;
using DORNEMEX;
using DORNEMEX.GameState;
using PhysType;

public static class D2DOptionsBridge
{
    /// <summary>
    /// Reads the current input setup, so a slot's options follow the hardware connected when this
    /// runs.
    /// </summary>
    private static bool should_use_wheel_settings(int player_idx)
    {
        InputSys.ControlsPerPlayer pc = InputSys.Global().GetPlayerControls(player_idx);
        return pc.HasWheel();
    }

    /// <summary>
    /// All three conditions must hold; for example, a wheel with the shifter type selected but
    /// automatic transmission on gives false.
    /// </summary>
    private static bool should_use_free_shift(int player_idx, Settings.PerPlayerSettings sd)
    {
        return should_use_wheel_settings(player_idx) 
            && sd.wheelShiftType == Settings.ShiftType.SHIFTER 
            && (sd.automaticTransmission == false);
    }

    /// <summary>
    /// Adds a fourth condition to free shift, so auto_clutch turns on when any one of the four
    /// fails.
    /// </summary>
    private static bool should_use_clutch(int player_idx, Settings.PerPlayerSettings sd)
    {
        return should_use_free_shift(player_idx, sd) && sd.wheelClutchOn;
    }

    public static void AddInitialOptions(IOptionsProvider p)
    {
        // Always true here, so arc_stability_help starts enabled on every slot.
        bool real_g25_values = true;
        PlayerState ps = GSProxy.playerState;
        Settings.Data sdata = ps.GetSettingsData();

        for (int i = 0; i < 4; ++i)
        {
            // Example: i = 2 and i = 3 both give pidx = 0.
            int pidx = (i < 2) ? i : 0;
            Settings.PerPlayerSettings pdata = ps.GetPerPlayerSettingsData(pidx);

            p.GetPlayerBool(i, "arc_stability_help", real_g25_values);
            p.GetPlayerBool(i, "arcade_braking_help", false);
            p.GetPlayerBool(i, "auto_clutch", !should_use_clutch(pidx, pdata));
            p.GetPlayerBool(i, "auto_shifting", pdata.automaticTransmission);
            p.GetPlayerBool(i, "hardcore_mode", false);
            // AB_HIGH sets both ABS flags, AB_OFF sets neither, and any other level sets only
            // abs_enable.
            p.GetPlayerBool(i, "abs_enable", pdata.absBraking != PhysType.ABSBraking.AB_OFF);
            p.GetPlayerBool(i, "abs_high", pdata.absBraking == PhysType.ABSBraking.AB_HIGH);
            // Both collision flags come from the global sdata, so every slot gets the same pair;
            // at most one is true, and neither is true for any other aid value.
            p.GetPlayerBool(i, "collision_yc_normal",
                sdata.playerCollisionRecoveryAid == PhysType.PlayerCollisionRecoveryAid.PCRA_NORMAL);
            p.GetPlayerBool(i, "collision_yc_more",
                sdata.playerCollisionRecoveryAid == PhysType.PlayerCollisionRecoveryAid.PCRA_MORE);
        }

        for (int i = 0; i < 4; ++i)
        {
            int pidx = (i < 2) ? i : 0;
            Settings.PerPlayerSettings pdata = ps.GetPerPlayerSettingsData(pidx);

            // Chooses the pedal timings below: a wheel gets zero for all of them.
            bool wheel = should_use_wheel_settings(pidx);

            // FFB jolt
            p.GetControllerReal(i, "ff_jolt", 1);

            // shifting
            p.GetControllerBool(i, "free_shift", should_use_free_shift(pidx,pdata));

            // pedals
            p.GetControllerReal(i, "brake_dead_spot", 0f);
            p.GetControllerReal(i, "brake_overshoot", 0f);
            p.GetControllerReal(i, "throttle_dead_spot", 0f);
            p.GetControllerReal(i, "throttle_overshoot", 0f);

            p.GetControllerReal(i, "steer_dead_spot", 0f);
            p.GetControllerReal(i, "steer_overshoot", 0f);
            p.GetControllerReal(i, "steer_smoothing_f", 0f);

            // wheel
            p.GetControllerReal(i, "low_speed_steering", 1f);

            p.GetControllerReal(i, "nonlinear_steering", wheel ? 0f : 0f);
            p.GetControllerReal(i, "helpout_interval_t", 3);
            p.GetControllerReal(i, "helpout_max_speed", 222.22223f);

            p.GetControllerReal(i, "speed_sens_steering", 0.5f);
            p.GetControllerReal(i, "speed_sens_steering_min_speed", 22.222223f);
            p.GetControllerReal(i, "speed_sens_steering_max_speed", 66.666664f);

            p.GetControllerReal(i, "ss_nonlinear_a", 0.7f);
            p.GetControllerReal(i, "ss_speed_a", 35f);
            p.GetControllerReal(i, "ss_nonlinear_b", 1f);
            p.GetControllerReal(i, "ss_speed_b", 200f);

            // Without a wheel, the throttle uses 0.3 to 0.6 rising and 0.075 to 0.15 falling, and
            // the brake uses 0.3 to 0.4 both ways; with a wheel all eight are 0.
            float nl_throttle_min = wheel ? 0f : 0.3f;
            float nl_throttle_max = wheel ? 0f : 0.6f;
            float nl_throttle_dec_min = wheel ? 0f : 0.075f;
            float nl_throttle_dec_max = wheel ? 0f : 0.15f;
            float nl_brake_min = wheel ? 0f : 0.3f;
            float nl_brake_max = wheel ? 0f : 0.4f;
            float nl_brake_dec_min = wheel ? 0f : 0.3f;
            float nl_brake_dec_max = wheel ? 0f : 0.4f;

            // The rates come from the saved per-player settings, so slots 2 and 3 take player 0's
            // rates.
            p.GetControllerReal(i, "throttle_rate_f", pdata.throttleRate);
            p.GetControllerReal(i, "brake_rate_f", pdata.brakeRate);
            p.GetControllerReal(i, "throttle_inc_max_time", nl_throttle_max);
            p.GetControllerReal(i, "throttle_inc_min_time", nl_throttle_min);
            p.GetControllerReal(i, "throttle_inc_speed_0", 20f);
            p.GetControllerReal(i, "throttle_inc_speed_1", 150f);

            p.GetControllerReal(i, "throttle_dec_max_time", nl_throttle_dec_max);
            p.GetControllerReal(i, "throttle_dec_min_time", nl_throttle_dec_min);
            p.GetControllerReal(i, "throttle_dec_speed_0", 20f);
            p.GetControllerReal(i, "throttle_dec_speed_1", 150f);

            p.GetControllerReal(i, "brake_inc_max_time", nl_brake_max);
            p.GetControllerReal(i, "brake_inc_min_time", nl_brake_min);
            p.GetControllerReal(i, "brake_inc_speed_0", 0f);
            p.GetControllerReal(i, "brake_inc_speed_1", 40f);

            p.GetControllerReal(i, "brake_dec_max_time", nl_brake_dec_max);
            p.GetControllerReal(i, "brake_dec_min_time", nl_brake_dec_min);
            p.GetControllerReal(i, "brake_dec_speed_0", 0f);
            p.GetControllerReal(i, "brake_dec_speed_1", 40f);
        }
    }
}
