/*
 * Supplies the per-league data for one converted track. Apricot tunes AI and physics for a league,
 * picks a league-specific setup object and returns a skill table, while the two setup classes
 * build fixed garage setups. GetLeagueSpecificTrackData returns a new object for CUP, XFINITY or
 * TRUCK and null for any other league. Each setup class gives a default setup, an advanced setup,
 * and an AI setup that is the advanced one. No state is kept between calls, and every setup is
 * built from literals when it is asked for.
 */
namespace D2DConvertedDataWarehouse
{
  /// <summary>
  /// Setups used for XFINITY on this track. They differ from ApricotSprint410TrackData only in
  /// rear_end_ratio, which is 5 here and 4.7 there; every other literal in both builders matches.
  /// </summary>
  public class ApricotSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
  {
    /// <summary>
    /// Builds a new setup from literals on every call, so a caller can change the result without
    /// affecting later calls. Compared with GetAdvancedSetup, it keeps both spoilers at 0.5 with
    /// rear spoiler_z at -5. It also leaves the left-rear offset at 0 and the right-rear offset at
    /// 0.5, uses right-rear rebound 0.4444444, and sets wedge 0.49 and nose_weight 0.392.
    /// </summary>
    NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup()
    {
      NHostData.GarageSetup garageSetup = new NHostData.GarageSetup();
      garageSetup.front.swaybar = 0.0f;
      garageSetup.front.toe = 0.475f;
      garageSetup.front.height = 0.03125f;
      garageSetup.front.spoiler = 0.5f;
      garageSetup.front.spoiler_z = 0.0f;
      garageSetup.rear.swaybar = 0.0f;
      garageSetup.rear.toe = 0.475f;
      garageSetup.rear.height = 0.15f;
      garageSetup.rear.spoiler = 0.5f;
      garageSetup.rear.spoiler_z = -5f;
      // Left wheels get spring 0.5000001 with bump 0.4444444 and rebound 0.5555556. Right wheels
      // get the larger spring 0.7000002, with bump and rebound swapped.
      garageSetup.wheel_lf.spring = 0.5000001f;
      garageSetup.wheel_lf.preload = 0.0f;
      garageSetup.wheel_lf.bump = 0.4444444f;
      garageSetup.wheel_lf.rebound = 0.5555556f;
      garageSetup.wheel_lf.camber = 0.5f;
      // Pressure differs at every corner: 10 and 12 at the left and right front, 4 and 9 at the
      // rear. The right side is higher on both axles.
      garageSetup.wheel_lf.tire_pressure = 10f;
      garageSetup.wheel_lf.offset_x = 0.0f;
      garageSetup.wheel_rf.spring = 0.7000002f;
      garageSetup.wheel_rf.preload = 0.0f;
      garageSetup.wheel_rf.bump = 0.5555556f;
      garageSetup.wheel_rf.rebound = 0.4444444f;
      garageSetup.wheel_rf.camber = 0.5f;
      garageSetup.wheel_rf.tire_pressure = 12f;
      garageSetup.wheel_rf.offset_x = 0.0f;
      garageSetup.wheel_lr.spring = 0.5000001f;
      garageSetup.wheel_lr.preload = 0.0f;
      garageSetup.wheel_lr.bump = 0.4444444f;
      garageSetup.wheel_lr.rebound = 0.5555556f;
      garageSetup.wheel_lr.camber = 0.5f;
      garageSetup.wheel_lr.tire_pressure = 4f;
      garageSetup.wheel_lr.offset_x = 0.0f;
      garageSetup.wheel_rr.spring = 0.7000002f;
      garageSetup.wheel_rr.preload = 0.0f;
      garageSetup.wheel_rr.bump = 0.5555556f;
      garageSetup.wheel_rr.rebound = 0.4444444f;
      garageSetup.wheel_rr.camber = 0.5f;
      garageSetup.wheel_rr.tire_pressure = 9f;
      garageSetup.wheel_rr.offset_x = 0.5f;
      garageSetup.wheel_lock = 0.5142857f;
      garageSetup.brake_bias = 0.45f;
      garageSetup.gearbox_0 = 1f;
      garageSetup.gearbox_1 = 1f;
      garageSetup.gearbox_2 = 1.4f;
      garageSetup.gearbox_3 = 1f;
      garageSetup.gearbox_4 = 0.6f;
      garageSetup.gearbox_5 = 0.2f;
      garageSetup.gearbox_6 = 0.5f;
      garageSetup.rear_end_ratio = 5f;
      garageSetup.wedge = 0.49f;
      garageSetup.left_weight = 0.52f;
      garageSetup.nose_weight = 0.392f;
      garageSetup.trim = 0.25f;
      garageSetup.trackbar_l = 0.0f;
      garageSetup.trackbar_r = 2f;
      return garageSetup;
    }

    /// <summary>
    /// Has the same layout as the default, with eight changes. Both spoilers and rear spoiler_z are
    /// 0, left-rear offset_x is 0.5, right-rear offset_x is 1, and right-rear rebound drops to
    /// 0.3888889. Wedge is 0.485 and nose_weight is 0.385. GetAISetup returns this setup too, so a
    /// change here also changes what the AI drives with.
    /// </summary>
    NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup()
    {
      NHostData.GarageSetup garageSetup = new NHostData.GarageSetup();
      garageSetup.front.swaybar = 0.0f;
      garageSetup.front.toe = 0.475f;
      garageSetup.front.height = 0.03125f;
      garageSetup.front.spoiler = 0.0f;
      garageSetup.front.spoiler_z = 0.0f;
      garageSetup.rear.swaybar = 0.0f;
      garageSetup.rear.toe = 0.475f;
      garageSetup.rear.height = 0.15f;
      garageSetup.rear.spoiler = 0.0f;
      garageSetup.rear.spoiler_z = 0.0f;
      garageSetup.wheel_lf.spring = 0.5000001f;
      garageSetup.wheel_lf.preload = 0.0f;
      garageSetup.wheel_lf.bump = 0.4444444f;
      garageSetup.wheel_lf.rebound = 0.5555556f;
      garageSetup.wheel_lf.camber = 0.5f;
      garageSetup.wheel_lf.tire_pressure = 10f;
      garageSetup.wheel_lf.offset_x = 0.0f;
      garageSetup.wheel_rf.spring = 0.7000002f;
      garageSetup.wheel_rf.preload = 0.0f;
      garageSetup.wheel_rf.bump = 0.5555556f;
      garageSetup.wheel_rf.rebound = 0.4444444f;
      garageSetup.wheel_rf.camber = 0.5f;
      garageSetup.wheel_rf.tire_pressure = 12f;
      garageSetup.wheel_rf.offset_x = 0.0f;
      garageSetup.wheel_lr.spring = 0.5000001f;
      garageSetup.wheel_lr.preload = 0.0f;
      garageSetup.wheel_lr.bump = 0.4444444f;
      garageSetup.wheel_lr.rebound = 0.5555556f;
      garageSetup.wheel_lr.camber = 0.5f;
      garageSetup.wheel_lr.tire_pressure = 4f;
      garageSetup.wheel_lr.offset_x = 0.5f;
      garageSetup.wheel_rr.spring = 0.7000002f;
      garageSetup.wheel_rr.preload = 0.0f;
      garageSetup.wheel_rr.bump = 0.5555556f;
      garageSetup.wheel_rr.rebound = 0.3888889f;
      garageSetup.wheel_rr.camber = 0.5f;
      garageSetup.wheel_rr.tire_pressure = 9f;
      garageSetup.wheel_rr.offset_x = 1f;
      garageSetup.wheel_lock = 0.5142857f;
      garageSetup.brake_bias = 0.45f;
      garageSetup.gearbox_0 = 1f;
      garageSetup.gearbox_1 = 1f;
      garageSetup.gearbox_2 = 1.4f;
      garageSetup.gearbox_3 = 1f;
      garageSetup.gearbox_4 = 0.6f;
      garageSetup.gearbox_5 = 0.2f;
      garageSetup.gearbox_6 = 0.5f;
      garageSetup.rear_end_ratio = 5f;
      garageSetup.wedge = 0.485f;
      garageSetup.left_weight = 0.52f;
      garageSetup.nose_weight = 0.385f;
      garageSetup.trim = 0.25f;
      garageSetup.trackbar_l = 0.0f;
      garageSetup.trackbar_r = 2f;
      return garageSetup;
    }

    /// <summary>
    /// The cast is needed because GetAdvancedSetup is an explicit interface implementation and
    /// cannot be called on this directly. The AI therefore gets a freshly built advanced setup.
    /// </summary>
    NHostData.GarageSetup ID2DCarSetups.GetAISetup()
    {
      return ((ID2DCarSetups) this).GetAdvancedSetup();
    }
  }

  /// <summary>
  /// Setups used for CUP on this track. The default and advanced builders differ in the same eight
  /// fields as in the XFINITY class, and both use rear_end_ratio 4.7.
  /// </summary>
  public class ApricotSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
  {
    NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup()
    {
      NHostData.GarageSetup garageSetup = new NHostData.GarageSetup();
      garageSetup.front.swaybar = 0.0f;
      garageSetup.front.toe = 0.475f;
      garageSetup.front.height = 0.03125f;
      garageSetup.front.spoiler = 0.5f;
      garageSetup.front.spoiler_z = 0.0f;
      garageSetup.rear.swaybar = 0.0f;
      garageSetup.rear.toe = 0.475f;
      garageSetup.rear.height = 0.15f;
      garageSetup.rear.spoiler = 0.5f;
      garageSetup.rear.spoiler_z = -5f;
      garageSetup.wheel_lf.spring = 0.5000001f;
      garageSetup.wheel_lf.preload = 0.0f;
      garageSetup.wheel_lf.bump = 0.4444444f;
      garageSetup.wheel_lf.rebound = 0.5555556f;
      garageSetup.wheel_lf.camber = 0.5f;
      garageSetup.wheel_lf.tire_pressure = 10f;
      garageSetup.wheel_lf.offset_x = 0.0f;
      garageSetup.wheel_rf.spring = 0.7000002f;
      garageSetup.wheel_rf.preload = 0.0f;
      garageSetup.wheel_rf.bump = 0.5555556f;
      garageSetup.wheel_rf.rebound = 0.4444444f;
      garageSetup.wheel_rf.camber = 0.5f;
      garageSetup.wheel_rf.tire_pressure = 12f;
      garageSetup.wheel_rf.offset_x = 0.0f;
      garageSetup.wheel_lr.spring = 0.5000001f;
      garageSetup.wheel_lr.preload = 0.0f;
      garageSetup.wheel_lr.bump = 0.4444444f;
      garageSetup.wheel_lr.rebound = 0.5555556f;
      garageSetup.wheel_lr.camber = 0.5f;
      garageSetup.wheel_lr.tire_pressure = 4f;
      garageSetup.wheel_lr.offset_x = 0.0f;
      garageSetup.wheel_rr.spring = 0.7000002f;
      garageSetup.wheel_rr.preload = 0.0f;
      garageSetup.wheel_rr.bump = 0.5555556f;
      garageSetup.wheel_rr.rebound = 0.4444444f;
      garageSetup.wheel_rr.camber = 0.5f;
      garageSetup.wheel_rr.tire_pressure = 9f;
      garageSetup.wheel_rr.offset_x = 0.5f;
      garageSetup.wheel_lock = 0.5142857f;
      garageSetup.brake_bias = 0.45f;
      garageSetup.gearbox_0 = 1f;
      garageSetup.gearbox_1 = 1f;
      garageSetup.gearbox_2 = 1.4f;
      garageSetup.gearbox_3 = 1f;
      garageSetup.gearbox_4 = 0.6f;
      garageSetup.gearbox_5 = 0.2f;
      garageSetup.gearbox_6 = 0.5f;
      // This is 5 in the XFINITY setups, and it is the only literal that separates them from
      // these.
      garageSetup.rear_end_ratio = 4.7f;
      garageSetup.wedge = 0.49f;
      garageSetup.left_weight = 0.52f;
      garageSetup.nose_weight = 0.392f;
      garageSetup.trim = 0.25f;
      garageSetup.trackbar_l = 0.0f;
      garageSetup.trackbar_r = 2f;
      return garageSetup;
    }

    NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup()
    {
      NHostData.GarageSetup garageSetup = new NHostData.GarageSetup();
      garageSetup.front.swaybar = 0.0f;
      garageSetup.front.toe = 0.475f;
      garageSetup.front.height = 0.03125f;
      garageSetup.front.spoiler = 0.0f;
      garageSetup.front.spoiler_z = 0.0f;
      garageSetup.rear.swaybar = 0.0f;
      garageSetup.rear.toe = 0.475f;
      garageSetup.rear.height = 0.15f;
      garageSetup.rear.spoiler = 0.0f;
      garageSetup.rear.spoiler_z = 0.0f;
      garageSetup.wheel_lf.spring = 0.5000001f;
      garageSetup.wheel_lf.preload = 0.0f;
      garageSetup.wheel_lf.bump = 0.4444444f;
      garageSetup.wheel_lf.rebound = 0.5555556f;
      garageSetup.wheel_lf.camber = 0.5f;
      garageSetup.wheel_lf.tire_pressure = 10f;
      garageSetup.wheel_lf.offset_x = 0.0f;
      garageSetup.wheel_rf.spring = 0.7000002f;
      garageSetup.wheel_rf.preload = 0.0f;
      garageSetup.wheel_rf.bump = 0.5555556f;
      garageSetup.wheel_rf.rebound = 0.4444444f;
      garageSetup.wheel_rf.camber = 0.5f;
      garageSetup.wheel_rf.tire_pressure = 12f;
      garageSetup.wheel_rf.offset_x = 0.0f;
      garageSetup.wheel_lr.spring = 0.5000001f;
      garageSetup.wheel_lr.preload = 0.0f;
      garageSetup.wheel_lr.bump = 0.4444444f;
      garageSetup.wheel_lr.rebound = 0.5555556f;
      garageSetup.wheel_lr.camber = 0.5f;
      garageSetup.wheel_lr.tire_pressure = 4f;
      garageSetup.wheel_lr.offset_x = 0.5f;
      garageSetup.wheel_rr.spring = 0.7000002f;
      garageSetup.wheel_rr.preload = 0.0f;
      garageSetup.wheel_rr.bump = 0.5555556f;
      garageSetup.wheel_rr.rebound = 0.3888889f;
      garageSetup.wheel_rr.camber = 0.5f;
      garageSetup.wheel_rr.tire_pressure = 9f;
      garageSetup.wheel_rr.offset_x = 1f;
      garageSetup.wheel_lock = 0.5142857f;
      garageSetup.brake_bias = 0.45f;
      garageSetup.gearbox_0 = 1f;
      garageSetup.gearbox_1 = 1f;
      garageSetup.gearbox_2 = 1.4f;
      garageSetup.gearbox_3 = 1f;
      garageSetup.gearbox_4 = 0.6f;
      garageSetup.gearbox_5 = 0.2f;
      garageSetup.gearbox_6 = 0.5f;
      garageSetup.rear_end_ratio = 4.7f;
      garageSetup.wedge = 0.485f;
      garageSetup.left_weight = 0.52f;
      garageSetup.nose_weight = 0.385f;
      garageSetup.trim = 0.25f;
      garageSetup.trackbar_l = 0.0f;
      garageSetup.trackbar_r = 2f;
      return garageSetup;
    }

    /// <summary>
    /// Uses the same delegation as the XFINITY class, so the AI drives the advanced setup.
    /// </summary>
    NHostData.GarageSetup ID2DCarSetups.GetAISetup()
    {
      return ((ID2DCarSetups) this).GetAdvancedSetup();
    }
  }

  /// <summary>
  /// Holds no fields, so each hook depends only on its arguments.
  /// </summary>
  internal class Apricot : ID2DConvertedTrackData
  {
    /// <summary>
    /// Ignores the league type, so AI tuning is the same for every league. The shared sprint preset
    /// is applied first. Where it touches the same settings, the lookahead, move-out/push-out and
    /// high-line values set after it are the ones left in place.
    /// </summary>
    void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
    {
      dst.SetSharedAITuning_Sprint();
      dst.SetAITuning_Lookahead(0.6f, 1.2f);
      dst.SetAITuning_MoveoutAndPushout(1f, 0.5f);
      dst.SetAITuning_HighLine(4f);
    }

    /// <summary>
    /// Shared tuning and aids/compounds for the given league are applied first. The switch then
    /// sets a spotter time to beat of 18 for CUP, XFINITY and TRUCK alike. Any other league type
    /// matches no case and gets no spotter time here.
    /// </summary>
    void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
    {
      dst.SetSharedPhysicsTuning(lt);
      dst.SetAidsAndCompounds(lt);
      switch (lt)
      {
        case DORNEMEX.LeagueType.CUP:
          dst.SetSpotterTimeToBeat(18f);
          break;
        case DORNEMEX.LeagueType.XFINITY:
          dst.SetSpotterTimeToBeat(18f);
          break;
        case DORNEMEX.LeagueType.TRUCK:
          dst.SetSpotterTimeToBeat(18f);
          break;
      }
    }

    /// <summary>
    /// Maps a league to a new setup object: CUP gets the 410 setups, XFINITY the 305 setups and
    /// TRUCK ApricotSprintMidgetTrackData. Any other league yields null, which callers need to
    /// handle.
    /// </summary>
    ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
    {
      switch (lt)
      {
        case DORNEMEX.LeagueType.CUP:
          return (ID2DLeagueSpecificTrackData) new ApricotSprint410TrackData();
        case DORNEMEX.LeagueType.XFINITY:
          return (ID2DLeagueSpecificTrackData) new ApricotSprint305TrackData();
        case DORNEMEX.LeagueType.TRUCK:
          return (ID2DLeagueSpecificTrackData) new ApricotSprintMidgetTrackData();
        default:
          return (ID2DLeagueSpecificTrackData) null;
      }
    }

    /// <summary>
    /// Ignores the league, so every league gets a table derived from the given skill with normal
    /// difficulty and range modifiers.
    /// </summary>
    SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
    {
      return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
    }
  }
}
