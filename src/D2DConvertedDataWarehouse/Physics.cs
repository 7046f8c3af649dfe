/*
 * Holds a flat set of public physics tuning fields that track classes fill in. MakeDefault builds
 * a baseline instance, and the Set* methods each overwrite a group of fields. Several groups
 * overlap, for example sim_lite_grip and magic_grip_height, so the order of calls decides the
 * result: whichever call runs last wins. None of the methods check or clamp values, and a league
 * or enum value not listed in a switch leaves the affected fields as they were.
 */
using System;
using DORNEMEX;

namespace D2DConvertedDataWarehouse
{
    public class Physics
    {
        /// <summary>
        /// Written only by SetQualifyStart_Player and MakeDefault; SetQualifyStart_Player always
        /// sets the first field to true and qualify_start_lat to 0.
        /// </summary>
        public Boolean first_qualify_lapcross_is_ignored;
        public float qualify_start_speed_f;
        public float qualify_start_lat;
        public float qualify_start_normalized_lon;
        public string engine_name;
        public string lite_engine_name;
        public string body_name;
        
        /// <summary>
        /// set_arcade_aids and set_arcade_aids_zero together overwrite every field in this group
        /// except arcade_power, which only MakeDefault sets.
        /// </summary>
        public float arcade_brake_oversteer;
        public float arcade_drag;
        public float arcade_grip;
        public float arcade_grip_min;
        public float arcade_off_sludge;
        public float arcade_off_throttle;
        public float arcade_on_throttle;
        public float arcade_oversteer_bias;
        public float arcade_power;
        public float arcade_sludge;
        public float arcade_total_yaw_force;
        public float arcade_antiwall_effect_f;
        public float arcade_antiwall_slowdown_f;
        public float arcade_brake_help_f;
        public float arcade_line_help_f;

        /// <summary>
        /// The compound_l and compound_r setters write a side's front and rear pair at once.
        /// set_compounds_standard does not touch these; it writes grip_* and stiff_* instead.
        /// </summary>
        public float compound_lf;
        public float compound_lr;
        public float compound_rf;
        public float compound_rr;

        /// <summary>
        /// dirt_fluct_factor is chosen by SetSurfaceBumpiness. The grass factors and grip_factor
        /// are set only in MakeDefault.
        /// </summary>
        public float dirt_fluct_factor;
        public float grass_drag_factor;
        public float grass_grip_factor;
        public float grass_fluct_factor;
        public float grip_factor;

        public float grip_lf;
        public float grip_lr;
        public float grip_rf;
        public float grip_rr;

        public float heat_lf;
        public float heat_rf;
        public float heat_lr;
        public float heat_rr;

        public float lcamber;
        public float magic_grip_height;
        public float rcamber;

        public float sim_lite_fuel_factor;
        public float sim_lite_grip;
        public float sim_lite_lateral_grip;
        public float sim_lite_power_factor;
        public float spotter_num_turns;
        /// <summary>
        /// SetSpotterTimeToBeat stores its argument plus 3. MakeDefault uses 1000.
        /// </summary>
        public float spotter_time_to_beat;

        public float stiff_lf;
        public float stiff_lr;
        public float stiff_rf;
        public float stiff_rr;

        public float wear_factor;

        /// <summary>
        /// Each SurfaceBumpiness member selects one dirt_fluct_factor value, and each
        /// QualifyStartType member selects one pair of qualify speed and longitudinal position.
        /// </summary>
        public enum SurfaceBumpiness { HIGH, MEDIUM, LOW }
        public enum QualifyStartType { LINE_TIGHT, FAST, SLOW }

        /// <summary>
        /// Holds a PhysDLLTrackType cast to int. SetTrackType writes it, GetTrackType casts it
        /// back, and IsRoadCourse compares the raw number.
        /// </summary>
        public int unified_track_type;

        /// <summary>
        /// Drafting values; of the shown code, only MakeDefault writes them.
        /// </summary>
        public float min_draft_lon_speed_mph;
        public float max_draft_lon_speed_mph;
        public float min_draft_lon_carlen;
        public float max_draft_lon_carlen;
        public float draft_influence;
        public float min_draft_width_carwid;
        public float max_draft_width_carwid;

        public float intermediate_yaw_control;
        public float intermediate_yaw_control_min;
        public float iyc_peak_drift_angle;

        public float normal_tire_pressure_l;
        public float normal_tire_pressure_r;

        /// <summary>
        /// set_ai_hangout writes the same seven hangout values that MakeDefault uses, so calling it
        /// restores them if a track changed them. The lite_hangout fields are set only in
        /// MakeDefault.
        /// </summary>
        public float hangout_base_angle;
        public float hangout_gain;
        public float hangout_force_factor;
        public float hangout_lookahead_t;
        public float hangout_min_speed_mph;
        public float hangout_min_grip;
        public float hangout_max_grip;
        public bool lite_hangout_effect_enabled;
        public float lite_hangout_enable_t;
        public float lite_hangout_disable_t;

        public float static_camber_grip_falloff_start;
        public float static_camber_grip_falloff_stop;
        public float static_camber_grip_falloff_f;

        /// <summary>
        /// MakeDefault sets all four of these to -1.
        /// </summary>
        public float blackbox_recorded_laps_per_fuel;
        public float blackbox_recorded_laps_per_set_of_tires;
        public float blackbox_desired_laps_per_fuel;
        public float blackbox_desired_laps_per_set_of_tires;

        public float min_wear_grip;
        public float tirewear_average_blend_f;
        public float max_tirewear_drag;
        public int tirewear_curve;

        /// <summary>
        /// set_intercar_aids writes all of these except max_total_yaw_force_apron, which keeps the
        /// value from MakeDefault.
        /// </summary>
        public float antitorque_f;
        public float max_total_yaw_force_apron;
        public float max_total_yaw_force_intercar;
        public bool antitorque_only_on_rear_half_of_car;
        public float postcontact_stability_control_duration;

        /// <summary>
        /// Leaves every field at its language default (0, false or null); MakeDefault builds the
        /// populated baseline.
        /// </summary>
        public Physics() { }

        #region Method: Set*
        /// <summary>
        /// All three leagues run the same three helpers. The aid helper runs before the zeroing
        /// one, but they write disjoint fields, so their order does not change the result.
        /// </summary>
        public void SetAidsAndCompounds(LeagueType lt)
        {
            switch (lt)
            {
                case LeagueType.CUP:
                    set_arcade_aids();
                    set_arcade_aids_zero();
                    set_compounds_standard();
                    break;
                case LeagueType.XFINITY:
                    set_arcade_aids();
                    set_arcade_aids_zero();
                    set_compounds_standard();
                    break;
                case LeagueType.TRUCK:
                    set_arcade_aids();
                    set_arcade_aids_zero();
                    set_compounds_standard();
                    break;
            }
        }

        /// <summary>
        /// Cuts arcade grip to .4 and total yaw force from MakeDefault's 1.0 to .0125, and turns
        /// intermediate yaw control up from 0 to 1.
        /// </summary>
        private void set_arcade_aids()
        {
            arcade_grip = .4f;
            arcade_grip_min = .4f;
            arcade_total_yaw_force = .0125f;
            arcade_sludge = .1f;
            arcade_off_sludge = .1f;

            arcade_antiwall_effect_f = 0.6f;
            arcade_antiwall_slowdown_f = 0.95f;
            arcade_brake_help_f = 1.0f;

            intermediate_yaw_control = 1.0f;
            intermediate_yaw_control_min = 1.0f;
        }

        /// <summary>
        /// Zeroes the remaining throttle, oversteer, line-help and drag aids; for example,
        /// arcade_drag drops from MakeDefault's 10 to 0.
        /// </summary>
        private void set_arcade_aids_zero()
        {
            arcade_off_throttle = 0.0f;
            arcade_brake_oversteer = 0.0f;
            arcade_line_help_f = 0.0f;
            arcade_on_throttle = 0.0f;
            arcade_oversteer_bias = 0.0f;
            arcade_drag = 0.0f;
        }

        /// <summary>
        /// Sets all four grip values to .95 and all four stiffness values to 1.0; the compound_*
        /// fields are left unchanged.
        /// </summary>
        private void set_compounds_standard()
        {
            grip_lf = 0.9500f;
            grip_rf = 0.9500f;
            grip_lr = 0.9500f;
            grip_rr = 0.9500f;
            stiff_lf = 1.0f;
            stiff_rf = 1.0f;
            stiff_lr = 1.0f;
            stiff_rr = 1.0f;
        }

        /// <summary>
        /// set_ai_grip_sprint sets sim_lite_grip to 1.4 and magic_grip_height to .175, so any
        /// SetAIPhysHelp_* call or direct track override of these must come after this method. The
        /// final SetTrackType also replaces any track type set earlier.
        /// </summary>
        public void SetSharedPhysicsTuning(LeagueType lt)
        {
            set_rear_camber();
            set_never_pit_wear_sprint();
            set_ai_grip_sprint();
            set_normal_tire_pressure_sprint();
            set_ai_hangout(lt);
            set_intercar_aids(lt);
            SetTrackType(PhysDLLTrackType.TT_DEFAULT);
        }

        /// <summary>
        /// Changes only sim_lite_grip, from the 1.4 left by the shared tuning to 2.0, and leaves
        /// magic_grip_height at .175; any other league value leaves it untouched.
        /// </summary>
        public void SetAIPhysHelp_SlowLapTimes(LeagueType lt)
        {
            switch (lt)
            {
                case LeagueType.CUP:
                    sim_lite_grip = 2.0f;
                    break;
                case LeagueType.XFINITY:
                    sim_lite_grip = 2.0f;
                    break;
                case LeagueType.TRUCK:
                    sim_lite_grip = 2.0f;
                    break;
            }
        }

        /// <summary>
        /// Applies to every league and overwrites both grip fields set by set_ai_grip_sprint,
        /// giving 2.0 and .3.
        /// </summary>
        public void SetAIPhysHelp_RoadCourses()
        {
            sim_lite_grip = 2.0f;
            magic_grip_height = .3f;
        }

        /// <summary>
        /// Example: FAST gives a speed factor of 0.7 at longitudinal position 0.93 and a lateral
        /// offset of 0, where MakeDefault uses 0.6, 0.93 and -5. An unlisted type changes only the
        /// two fixed fields.
        /// </summary>
        public void SetQualifyStart_Player(QualifyStartType t)
        {
            first_qualify_lapcross_is_ignored = true;
            qualify_start_lat = 0.0f;
            switch (t)
            {
                case QualifyStartType.LINE_TIGHT:
                    qualify_start_speed_f = 0.6f;
                    qualify_start_normalized_lon = 0.975f;
                    break;
                case QualifyStartType.FAST:
                    qualify_start_speed_f = 0.7f;
                    qualify_start_normalized_lon = 0.93f;
                    break;
                case QualifyStartType.SLOW:
                    qualify_start_speed_f = 0.5f;
                    qualify_start_normalized_lon = 0.95f;
                    break;
            }
        }

        /// <summary>
        /// lt is not used, so every league receives the same seven values.
        /// </summary>
        private void set_ai_hangout(LeagueType lt)
        {
            hangout_base_angle = 30.0f;
            hangout_gain = 0.7f;
            hangout_force_factor = 0.2f;
            hangout_lookahead_t = 0.7f;
            hangout_min_speed_mph = 50.0f;
            hangout_min_grip = 0.1f;
            hangout_max_grip = 0.5f;
        }

        private void set_intercar_aids(LeagueType lt)
        {
            // TRUCK gets 0.5625, three quarters of the 0.75 that the other leagues get; both are
            // below the 1.0 that MakeDefault copies from arcade_total_yaw_force.
            max_total_yaw_force_intercar = (lt == LeagueType.TRUCK) ? 0.5625f : 0.75f;
            antitorque_f = 1;
            antitorque_only_on_rear_half_of_car = false;
            postcontact_stability_control_duration = 0.05f;
        }

        /// <summary>
        /// Zeroes both camber values, replacing MakeDefault's 1.8 and -1.8.
        /// </summary>
        private void set_rear_camber()
        {
            lcamber = 0.0f;
            rcamber = 0.0f;
        }

        private void set_normal_tire_pressure_sprint()
        {
            // Left and right differ, 8.099999 against 9.9, while MakeDefault uses 25 for both.
            normal_tire_pressure_l = 8.099999f;
            normal_tire_pressure_r = 9.9f;
        }

        /// <summary>
        /// Compared with MakeDefault's 1.0 for each, this raises the fuel factor to 1.27 and scales
        /// the wear factor down to 0.05.
        /// </summary>
        private void set_never_pit_wear_sprint()
        {
            sim_lite_fuel_factor = 1.27f;

            wear_factor = 0.05f;
        }

        /// <summary>
        /// Writes the grip fields that SetAIPhysHelp_* and track classes later overwrite.
        /// </summary>
        private void set_ai_grip_sprint()
        {
            magic_grip_height = .175f;
            sim_lite_grip = 1.4f;
            sim_lite_lateral_grip = 2.0f;
        }

        /// <summary>
        /// All three levels are above MakeDefault's 0.1: LOW gives 1, MEDIUM 1.5 and HIGH 2.
        /// </summary>
        public void SetSurfaceBumpiness(SurfaceBumpiness s)
        {
            switch (s)
            {
                case SurfaceBumpiness.HIGH:
                    dirt_fluct_factor = 2.0f;
                    break;
                case SurfaceBumpiness.MEDIUM:
                    dirt_fluct_factor = 1.5f;
                    break;
                case SurfaceBumpiness.LOW:
                    dirt_fluct_factor = 1f;
                    break;
            }
        }


        public void SetSpotterTimeToBeat(float ghostcar_speed)
        {
            // Example: 12.0 is stored as 15.0.
            spotter_time_to_beat = ghostcar_speed + 3.0f;
        }

        public void SetTrackType(PhysDLLTrackType tt)
        {
            unified_track_type = (int)tt;
        }

        #endregion Method: Set*

        /// <summary>
        /// Write-only; there is no getter, so read compound_lf or compound_lr directly. Assigning
        /// 0.9 sets both to 0.9.
        /// </summary>
        public float compound_l
        {
            set
            {
                compound_lf = compound_lr = value;
            }
        }

        public float compound_r
        {
            set
            {
                compound_rf = compound_rr = value;
            }
        }

        /// <summary>
        /// Casts back whatever integer unified_track_type holds, even one written directly to the
        /// field.
        /// </summary>
        public PhysDLLTrackType GetTrackType()
        {
            return (PhysDLLTrackType)this.unified_track_type;
        }

        public bool IsRoadCourse()
        {
            // Compares the stored integer with 1 instead of going through GetTrackType.
            return unified_track_type == 1;
        }

        #region Method: MakeDefault
        /// <summary>
        /// Creates a new instance on each call and fills it field by field. Fields copied from
        /// other fields must come after their sources.
        /// </summary>
        public static Physics MakeDefault()
        {
            Physics retval = new Physics();

            retval.first_qualify_lapcross_is_ignored = true;
            retval.qualify_start_speed_f = 0.6f;
            retval.qualify_start_lat = -5.0f;
            retval.qualify_start_normalized_lon = 0.930f;
            retval.engine_name = "Engine";
            retval.lite_engine_name = "Engine";
            retval.body_name = "Chassis";
            retval.arcade_brake_oversteer = 1.0f;
            retval.arcade_drag = 10.0f;
            retval.arcade_grip = 1.0f;
            retval.arcade_grip_min = 0.0f;
            retval.arcade_off_sludge = 1.0f;
            retval.arcade_off_throttle = 0.85f;
            retval.arcade_on_throttle = 0.0f;
            retval.arcade_oversteer_bias = 0.300f;
            retval.arcade_power = 1.0f;
            retval.arcade_sludge = 1.0f;
            retval.arcade_total_yaw_force = 1.0f;
            retval.arcade_antiwall_effect_f = 1.0f;
            retval.arcade_antiwall_slowdown_f = 10.0f;
            retval.arcade_brake_help_f = 1.0f;
            retval.arcade_line_help_f = 1.0f;
            retval.compound_lf = 1.0f;
            retval.compound_lr = 1.0f;
            retval.compound_rf = 1.0f;
            retval.compound_rr = 1.0f;
            retval.dirt_fluct_factor = 0.100f;
            retval.grass_drag_factor = 0.400f;
            retval.grass_grip_factor = 0.750f;
            retval.grass_fluct_factor = 3.0f;
            retval.grip_factor = 1.0f;
            retval.grip_lf = 1.0f;
            retval.grip_lr = 1.0f;
            retval.grip_rf = 1.0f;
            retval.grip_rr = 1.0f;
            retval.heat_lf = 1.0f;
            retval.heat_rf = 1.0f;
            retval.heat_lr = 1.0f;
            retval.heat_rr = 1.0f;
            retval.lcamber = 1.800f;
            retval.magic_grip_height = 0.5f;
            retval.rcamber = -1.800f;
            retval.sim_lite_fuel_factor = 1.0f;
            retval.sim_lite_grip = 1.0f;
            retval.sim_lite_lateral_grip = 1.0f;
            retval.sim_lite_power_factor = 1.0f;
            retval.spotter_num_turns = 4.0f;
            retval.spotter_time_to_beat = 1000.0f;
            retval.stiff_lf = 1.0f;
            retval.stiff_lr = 1.0f;
            retval.stiff_rf = 1.0f;
            retval.stiff_rr = 1.0f;
            retval.wear_factor = 1.0f;
            retval.SetTrackType(PhysDLLTrackType.TT_DEFAULT);
            retval.min_draft_lon_speed_mph = 0.0f;
            retval.max_draft_lon_speed_mph = 200.0f;
            retval.min_draft_lon_carlen = 0.0f;
            retval.max_draft_lon_carlen = 18.85f;
            retval.draft_influence = 0.1575f;
            retval.min_draft_width_carwid = 0.763f;
            retval.max_draft_width_carwid = 0.992f;
            retval.intermediate_yaw_control = 0.0f;
            retval.intermediate_yaw_control_min = 0.0f;
            retval.iyc_peak_drift_angle = 45.0f;
            retval.normal_tire_pressure_l = 25.0f;
            retval.normal_tire_pressure_r = 25.0f;
            retval.lite_hangout_effect_enabled = true;
            retval.hangout_base_angle = 30.0f;
            retval.hangout_gain = 0.7f;
            retval.hangout_force_factor = 0.2f;
            retval.hangout_lookahead_t = 0.7f;
            retval.hangout_min_speed_mph = 50.0f;
            retval.hangout_min_grip = 0.1f;
            retval.hangout_max_grip = 0.5f;
            retval.lite_hangout_enable_t = 0.0f;
            retval.lite_hangout_disable_t = 0.7f;
            retval.static_camber_grip_falloff_start = 5.0f;
            retval.static_camber_grip_falloff_stop = 7.0f;
            retval.static_camber_grip_falloff_f = 1.0f;
            retval.blackbox_recorded_laps_per_fuel = -1.0f;
            retval.blackbox_desired_laps_per_fuel = -1.0f;
            retval.blackbox_recorded_laps_per_set_of_tires = -1.0f;
            retval.blackbox_desired_laps_per_set_of_tires = -1.0f;
            retval.min_wear_grip = 1.0f;
            retval.tirewear_average_blend_f = 0.8f;
            retval.max_tirewear_drag = 0.0f;
            retval.tirewear_curve = 1;
            retval.antitorque_f = 0.65f;
            // These two copy arcade_total_yaw_force as it is at this point (1.0). They are
            // separate values, so a later set_arcade_aids lowering arcade_total_yaw_force to .0125
            // does not change them.
            retval.max_total_yaw_force_apron = retval.arcade_total_yaw_force;
            retval.max_total_yaw_force_intercar = retval.arcade_total_yaw_force;
            retval.antitorque_only_on_rear_half_of_car = true;
            retval.postcontact_stability_control_duration = 2.0f;


            return retval;
        }
        #endregion METHOD: MakeDefault
    }
}
