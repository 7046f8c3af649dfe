using DORNEMEX;
using TrackData = DORNEMEX.TrackData;

namespace D2DConvertedDataWarehouse {
  public class AI {
    public bool can_pit;
    public bool enable_pitstall_departure_jets;
    public bool enable_threewide_nothrottle;
    public float bump_aftershock;
    public float bump_force;
    public float bump_aftershock_spin_f;
    /// <summary>
    /// Written by MakeDefault (10), set_ai_shared_params_sprint (2) and
    /// SetAITuning_AllowThreeWide_Sprint (3), so the final value depends on call order.
    /// </summary>
    public float checks;
    public float cl_forcible_min_dist;
    public float cl_desired_dist;
    public float cl_max_point_dist;
    public float contact_extra_left_lanes;
    public float crash_aftershock;
    public float crash_force;
    public float curvature_min_skill_f;
    public float curvature_skill_f;
    public float fastlane_caution;
    public float fastlane_factor;
    public float force_lane1_entry;
    public float force_lane1_exit;
    public float fuel_per_lap;
    public float hog_f;
    public float hog_yellow_factor;
    public float hog_dnf_factor;
    public float laps_per_tank;
    public bool leftman_never_forces;
    public float leftwall;
    public float magic_grip;
    public float max_lookahead;
    public float max_speedfactor_blendpits;
    public float max_speedfactor_when_checking;
    public float merge_dt;
    public float merge_t;
    public float min_lookahead;
    public float min_lookahead_m;
    public float moveout_factor;
    public float moveout_timer_f;
    public float nearcar_speedf_at_min_curvature;
    public float ontrack_pitting_lat_offset;
    public float passout_greenflag_fadein_duration;
    public float pass_hys_max;
    public float pass_hys_min;
    public float pointless_pass_dist;
    /// <summary>
    /// Set to 2, 5 or 10 by SetAIStrandedResetTimer; MakeDefault starts it at 5, the same as the
    /// Normal choice.
    /// </summary>
    public float stranded_patience_t;
    public float pit_min_lookahead;
    public float pit_offset1;
    public float pit_offset2;
    public float pit_over;
    public float pit_side;
    public float pit_side_2;
    public float pit_speed;
    public float pit_turnin;
    public float pitentry_max_speed_mph;
    public float pitexit_max_speed_mph;
    public float pitfork_edge_time;
    public float pitfork_max_time;
    public float pitlane_cnt1;
    public float pitlane_cnt2;
    public float postpits_dontmind_t;
    public float prohibit_lane0_lon;
    public float push_lat_sens;
    public float push_sensitivity;
    public float pushout_factor;
    public float rightwall;
    public float tirewear_25_lap;
    public float tirewear_25_speed;
    public float tire_wear_speed_factor;
    public float wall_approach_lat_grip_f;
    public float yellow_moveout_f;
    public float ym_restart_intercar;
    public float ym_restart_offset;
    public float zone_margin_factor;
    public bool highline_enabled;
    public bool highline_decide_on_back_straight;
    public float highline_inhibited_after_greenflag_t;
    public float highline_skill_f;
    /// <summary>
    /// Held in meters. Both MakeDefault and SetAITuning_HighLine multiply a foot count by 0.3048,
    /// e.g. the default 4 ft becomes 1.2192.
    /// </summary>
    public float highline_wall_margin;
    public float pit_lane1_max_nlon;
    public float pit_lane2_max_nlon;
    public float pit_lane3_max_nlon;
    public float pit_lane_width_f;
    public float pit_lane_entry_lat;
    public float pit_lane_exit_lat;
    public bool enable_draftbuddy;
    public bool only_bump_buddies;
    public float draftbuddy_max_bump_speed_mph;
    public float pit_skill_variance;
    /// <summary>
    /// Road, speedway and short tracks give 0.2 to 1.2, superspeedway narrows the top to 0.8, and
    /// the three dirt types raise the bottom to 0.4. Any other TrackType value falls to default and
    /// returns a zeroed range (min 0, max 0), so callers get no exception for an unlisted type.
    /// </summary>
    public static AI.BumpForceFactorRange GetBumpForceFactorRange(TrackData.TrackType t) {
    switch (t) {
      case TrackData.TrackType.ROAD:
        return (new BumpForceFactorRange(0.2f,1.2f));
      case TrackData.TrackType.SUPERSPEEDWAY:
        return (new BumpForceFactorRange(0.2f,0.8f));
      case TrackData.TrackType.SPEEDWAY:
        return (new BumpForceFactorRange(0.2f,1.2f));
      case TrackData.TrackType.SHORT:
        return (new BumpForceFactorRange(0.2f,1.2f));
      case TrackData.TrackType.DIRT_SHORT:
        return (new BumpForceFactorRange(0.4f,1.2f));
      case TrackData.TrackType.DIRT_LONG:
        return (new BumpForceFactorRange(0.4f,1.2f));
      case TrackData.TrackType.DIRT_ROAD:
        return (new BumpForceFactorRange(0.4f,1.2f));
      default:
        return (new BumpForceFactorRange());}
    }
    /// <summary>
    /// Plain value pair. The parameterless default leaves both fields at 0, which is what the
    /// default branch above returns.
    /// </summary>
    public struct BumpForceFactorRange {
      public float min;
      public float max;
      public BumpForceFactorRange(float min,float max){
        this.min=min;
        this.max=max;
      }
    }

    /// <summary>
    /// An enum value outside Short/Normal/Long matches no case and leaves stranded_patience_t
    /// unchanged.
    /// </summary>
    public void SetAIStrandedResetTimer(AI.StrandedResetTimer t) {
      switch (t) {
        case AI.StrandedResetTimer.Short:
          this.stranded_patience_t=2;
          break;
        case AI.StrandedResetTimer.Normal:
          this.stranded_patience_t=5;
          break;
        case AI.StrandedResetTimer.Long:
          this.stranded_patience_t=10;
          break;}
    }

    public enum StrandedResetTimer : int {
      Short=0,
      Normal=1,
      Long=2
    }

    /// <summary>
    /// The two helpers write disjoint fields, so their relative order does not matter. Any setter
    /// that touches checks must run after this one, or its value is replaced by 2.
    /// </summary>
    public void SetSharedAITuning_Sprint() {
      this.set_ai_shared_params_sprint();
      this.set_never_pit_fuel_sprint();
    }

    public void SetCenterlineParams_Roadcourse() {
      this.cl_forcible_min_dist= 0.0f;
      this.cl_desired_dist= 0.0f;
      // 15 ft converted to meters: 15 * 0.3048 = 4.572. The two distances are zeroed alongside it.
      this.cl_max_point_dist= 15 * 0.3048f;
    }

    /// <summary>
    /// Overwrites only the listed fields and leaves the rest of the instance, e.g. from
    /// MakeDefault, as it was.
    /// </summary>
    private void set_ai_shared_params_sprint() {
      this.checks=2;
      this.passout_greenflag_fadein_duration=3;
      this.nearcar_speedf_at_min_curvature=0.9f;
      this.merge_t=3;
      this.merge_dt=0.1f;
      this.ym_restart_intercar=10;
      this.ym_restart_offset=1;
      this.pass_hys_min=1;
      this.pass_hys_max=3;
      this.magic_grip=1.01f;
      this.wall_approach_lat_grip_f=1.8f;
      this.tirewear_25_lap= 250.0f;
      this.bump_aftershock= 2.0f;
      this.bump_aftershock_spin_f= 2.0f;
      this.crash_aftershock= 1.0f;
      this.pit_speed= 30;
    }

    private void set_never_pit_fuel_sprint() {
      // With can_pit false, this sprint setup keeps cars on track for the whole run.
      this.fuel_per_lap= 0.07333334f;
      this.can_pit=false;
    }

    /// <summary>
    /// Raises checks from the sprint value 2 to 3, so call it after SetSharedAITuning_Sprint.
    /// Calling it before would be undone.
    /// </summary>
    public void SetAITuning_AllowThreeWide_Sprint() {
      this.checks= 3;
      this.enable_threewide_nothrottle= false;
    }

    /// <summary>
    /// Stores both bounds as given with no ordering check, so a caller can pass min greater than
    /// max. MakeDefault's pair is 0.3 and 0.7.
    /// </summary>
    public void SetAITuning_Lookahead(float min,float max) {
      this.min_lookahead=min;
      this.max_lookahead=max;
    }

    public void SetAITuning_MoveoutAndPushout(float m,float p) {
      this.moveout_factor=m;
      this.pushout_factor=p;
    }

    /// <summary>
    /// Besides the margin, fixes the other highline fields: enabled, decided on the back straight,
    /// 8 s after green (the default is 25), skill factor 1. Example: wall_margin 4 gives 1.2192 m.
    /// </summary>
    public void SetAITuning_HighLine(float wall_margin) {
      var m=0.3048f;
      this.highline_enabled=true;
      this.highline_decide_on_back_straight=true;
      this.highline_inhibited_after_greenflag_t=8;
      this.highline_skill_f=1;
      this.highline_wall_margin= wall_margin * m;
    }

    /// <summary>
    /// Only raises contact_extra_left_lanes from the default 0 to 4. Nothing else changes.
    /// </summary>
    public void AddExtraInfieldCrashAvoidanceLanes() {
      this.contact_extra_left_lanes=4;
    }

    /// <summary>
    /// Returns a fresh instance on each call, so later setter calls on it do not affect other
    /// instances. force_lane1_exit evaluates to 1e7 and pit_lane1_max_nlon to 10 * 100000 = 1e6.
    /// cl_max_point_dist here is a bare 10, whereas SetCenterlineParams_Roadcourse stores 4.572
    /// from 15 ft.
    /// </summary>
    public static AI MakeDefault() {
      var m=0.3048f;
      return (new AI(){
      can_pit=true,
      enable_pitstall_departure_jets=false,
      enable_threewide_nothrottle=true,
      bump_aftershock=2,
      bump_aftershock_spin_f=2,
      bump_force=1000,
      checks=10,
      cl_forcible_min_dist=3,
      cl_desired_dist=3,
      cl_max_point_dist=10,
      contact_extra_left_lanes=0,
      crash_aftershock=1,
      crash_force=7000,
      curvature_min_skill_f=1,
      curvature_skill_f=1,
      fastlane_caution=0.4f,
      fastlane_factor=1,
      force_lane1_entry=(-50),
      force_lane1_exit=((1))* 10000000.0f,
      fuel_per_lap=(-1),
      hog_f=1,
      hog_dnf_factor=1,
      hog_yellow_factor=1,
      laps_per_tank=((-1)),
      leftman_never_forces=false,
      leftwall=0,
      magic_grip=1,
      max_lookahead=0.7f,
      max_speedfactor_blendpits=1.05f,
      max_speedfactor_when_checking=2,
      merge_dt=0.1f,
      merge_t=3,
      min_lookahead=0.3f,
      min_lookahead_m=2.5f,
      moveout_factor=1,
      moveout_timer_f=1,
      nearcar_speedf_at_min_curvature=0,
      ontrack_pitting_lat_offset=0,
      passout_greenflag_fadein_duration=20,
      pass_hys_max=13,
      pass_hys_min=5,
      pointless_pass_dist=2,
      stranded_patience_t=5,
      pit_min_lookahead=2,
      pit_offset1=0,
      pit_offset2=0,
      pit_over=1.52f,
      pit_side=1,
      pit_side_2=1,
      pit_speed=150,
      pit_turnin=5,
      pitentry_max_speed_mph=1000,
      pitexit_max_speed_mph=1000,
      pitfork_edge_time=5,
      pitfork_max_time=10,
      pitlane_cnt1=2,
      pitlane_cnt2=2,
      postpits_dontmind_t=8,
      prohibit_lane0_lon=(-50),
      push_lat_sens=1.1f,
      push_sensitivity=1,
      pushout_factor=1,
      rightwall=0,
      tirewear_25_lap=((20)),
      tirewear_25_speed=1,
      tire_wear_speed_factor=1,
      wall_approach_lat_grip_f=1,
      yellow_moveout_f=1,
      ym_restart_intercar=2.9f,
      ym_restart_offset=2.6f,
      zone_margin_factor=1,
      pit_lane1_max_nlon= ((1)) * 10.0f * 100000,
      pit_lane2_max_nlon=0,
      pit_lane3_max_nlon=0,
      pit_lane_width_f=1,
      pit_lane_entry_lat=0,
      pit_lane_exit_lat=0,
      highline_enabled=false,
      highline_decide_on_back_straight=false,
      highline_inhibited_after_greenflag_t=25,
      highline_skill_f=1,
      highline_wall_margin=4 * m,
      enable_draftbuddy=false,
      only_bump_buddies=false,
      draftbuddy_max_bump_speed_mph=15,
      pit_skill_variance=0});
    }
  }
}
