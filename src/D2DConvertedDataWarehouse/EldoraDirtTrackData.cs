/*
 * Builds three hand-filled garage setups for the dirt entry rather than going through
 * CommonSetups. Each call creates a new GarageSetup, fills the front and rear axles, the four
 * wheels, the gearbox ratios and the weight settings, and returns it, so a caller's changes never
 * carry into the next call. The three setups share their gearing, toe and spoiler values and
 * differ mainly in brake bias, weights, trackbar and tire pressures.
 */
namespace D2DConvertedDataWarehouse
{
  public class EldoraDirtTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
  {
    #region ID2DCarSetups interface
    /// <summary>
    /// Runs 8 tire pressure on the left wheels and 11 on the right, with stiffer front springs
    /// (0.6875 left, 0.5625 right) than rear (0.2 left, 0.25 right).
    /// </summary>
    NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup()
    {
      NHostData.GarageSetup he;
      he = new NHostData.GarageSetup();
      he.front.swaybar = 0.09f;
      he.front.toe = 0.475f;
      he.front.height = 0.03125f;
      // Every returned setup has front spoiler 0, rear spoiler 1 and toe 0.475 on both axles.
      he.front.spoiler = 0f;
      he.rear.swaybar = 0f;
      he.rear.toe = 0.475f;
      he.rear.height = 0.225f;
      he.rear.spoiler = 1f;
      he.wheel_lf.spring = 0.6875f;
      he.wheel_lf.bump = 0.2083333f;
      he.wheel_lf.rebound = 0.2083333f;
      he.wheel_lf.camber = 0.85f;
      he.wheel_lf.tire_pressure = 8f;
      he.wheel_rf.spring = 0.5625f;
      he.wheel_rf.bump = 0.5833333f;
      he.wheel_rf.rebound = 0.2083333f;
      he.wheel_rf.camber = 0.1f;
      he.wheel_rf.tire_pressure = 11f;
      he.wheel_lr.spring = 0.2f;
      he.wheel_lr.bump = 0.2083333f;
      he.wheel_lr.rebound = 0.5833333f;
      he.wheel_lr.camber = 0.7f;
      he.wheel_lr.tire_pressure = 8f;
      he.wheel_rr.spring = 0.25f;
      he.wheel_rr.bump = 0.4166667f;
      he.wheel_rr.rebound = 0.2083333f;
      he.wheel_rr.camber = 0.7f;
      he.wheel_rr.tire_pressure = 11f;
      // These gearbox values and the rear_end_ratio of 4.86 also appear in the advanced and AI
      // setups, so a gearing change has to be made in all three places to keep them alike.
      he.wheel_lock = 0.6857143f;
      he.brake_bias = 0.6f;
      he.gearbox_0 = 2f;
      he.gearbox_1 = 1f;
      he.gearbox_2 = 1.4f;
      he.gearbox_3 = 1f;
      he.gearbox_4 = 0.6f;
      he.gearbox_5 = 0.2f;
      he.gearbox_6 = 0.5f;
      he.rear_end_ratio = 4.86f;
      // The wedge, left_weight and nose_weight values here are 0.49, 0.5 and 0.495; the advanced
      // setup lowers wedge and nose_weight to 0.48.
      he.wedge = 0.49f;
      he.left_weight = 0.5f;
      he.nose_weight = 0.495f;
      he.trim = 0f;
      he.trackbar_l = 3.5f;
      he.trackbar_r = 5.5f;
      return he;
    }
    /// <summary>
    /// Matches the default setup field by field except for brake_bias (0.45 against 0.6), wedge and
    /// nose_weight (both 0.48 against 0.49 and 0.495), and trackbar_l and trackbar_r (5 and 7
    /// against 3.5 and 5.5).
    /// </summary>
    NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup()
    {
      NHostData.GarageSetup he;
      he = new NHostData.GarageSetup();
      he.front.swaybar = 0.09f;
      he.front.toe = 0.475f;
      he.front.height = 0.03125f;
      he.front.spoiler = 0f;
      he.rear.swaybar = 0f;
      he.rear.toe = 0.475f;
      he.rear.height = 0.225f;
      he.rear.spoiler = 1f;
      he.wheel_lf.spring = 0.6875f;
      he.wheel_lf.bump = 0.2083333f;
      he.wheel_lf.rebound = 0.2083333f;
      he.wheel_lf.camber = 0.85f;
      he.wheel_lf.tire_pressure = 8f;
      he.wheel_rf.spring = 0.5625f;
      he.wheel_rf.bump = 0.5833333f;
      he.wheel_rf.rebound = 0.2083333f;
      he.wheel_rf.camber = 0.1f;
      he.wheel_rf.tire_pressure = 11f;
      he.wheel_lr.spring = 0.2f;
      he.wheel_lr.bump = 0.2083333f;
      he.wheel_lr.rebound = 0.5833333f;
      he.wheel_lr.camber = 0.7f;
      he.wheel_lr.tire_pressure = 8f;
      he.wheel_rr.spring = 0.25f;
      he.wheel_rr.bump = 0.4166667f;
      he.wheel_rr.rebound = 0.2083333f;
      he.wheel_rr.camber = 0.7f;
      he.wheel_rr.tire_pressure = 11f;
      he.wheel_lock = 0.6857143f;
      he.brake_bias = 0.45f;
      he.gearbox_0 = 2f;
      he.gearbox_1 = 1f;
      he.gearbox_2 = 1.4f;
      he.gearbox_3 = 1f;
      he.gearbox_4 = 0.6f;
      he.gearbox_5 = 0.2f;
      he.gearbox_6 = 0.5f;
      he.rear_end_ratio = 4.86f;
      he.wedge = 0.48f;
      he.left_weight = 0.5f;
      he.nose_weight = 0.48f;
      he.trim = 0f;
      he.trackbar_l = 5f;
      he.trackbar_r = 7f;
      return he;
    }
    /// <summary>
    /// Unlike the Sprint track data classes, the AI setup here does not reuse the advanced setup
    /// but is filled in its own right.
    /// </summary>
    NHostData.GarageSetup ID2DCarSetups.GetAISetup()
    {
      NHostData.GarageSetup he;
      he = new NHostData.GarageSetup();
      he.front.swaybar = 0.5861819f;
      he.front.toe = 0.525f;
      he.front.height = 0f;
      he.front.spoiler = 0f;
      he.rear.swaybar = 0f;
      he.rear.toe = 0.5f;
      he.rear.height = 0f;
      he.rear.spoiler = 1f;
      he.wheel_lf.spring = 0.0625f;
      he.wheel_lf.bump = 0.20833333f;
      he.wheel_lf.rebound = 0.29166666f;
      he.wheel_lf.camber = 0.575f;
      he.wheel_lf.tire_pressure = 26f;
      he.wheel_rf.spring = 0.125f;
      he.wheel_rf.bump = 0.20833333f;
      he.wheel_rf.rebound = 0.29166666f;
      he.wheel_rf.camber = 0.375f;
      he.wheel_rf.tire_pressure = 28f;
      he.wheel_lr.spring = 0.625f;
      he.wheel_lr.bump = 0.20833333f;
      he.wheel_lr.rebound = 0.29166666f;
      he.wheel_lr.camber = 0.5f;
      he.wheel_lr.tire_pressure = 27f;
      he.wheel_rr.spring = 0.625f;
      he.wheel_rr.bump = 0.20833333f;
      he.wheel_rr.rebound = 0.29166666f;
      he.wheel_rr.camber = 0.333333f;
      he.wheel_rr.tire_pressure = 28f;
      he.wheel_lock = 0.27f;
      he.brake_bias = 0.55f;
      he.gearbox_0 = 2.4f;
      he.gearbox_1 = 1.9f;
      he.gearbox_2 = 1.4f;
      he.gearbox_3 = 1f;
      he.gearbox_4 = 0.6f;
      he.gearbox_5 = 0.2f;
      he.gearbox_6 = 0.5f;
      he.rear_end_ratio = 6.2f;
      he.wedge = 0.5f;
      he.left_weight = 0.542f;
      he.nose_weight = 0.502f;
      he.trim = 0.1f;
      he.trackbar_l = 0f;
      he.trackbar_r = 5f;
      // The returned setup carries the values assigned from here on. Compared with the advanced
      // setup, it has rear swaybar 0.31, tire pressures of 22, 22, 28 and 30 for LF, RF, LR and
      // RR, wheel_lock 0.5142857, brake_bias 0.55, and trackbar_l 0 with trackbar_r 3.5.
      he.front.swaybar = 0.09f;
      he.front.toe = 0.475f;
      he.front.height = 0f;
      he.front.spoiler = 0f;
      he.rear.swaybar = 0.31f;
      he.rear.toe = 0.475f;
      he.rear.height = 0f;
      he.rear.spoiler = 1f;
      // Spring rates here are 0.1875 at both fronts, 0.1 at left rear and 0.3 at right rear, and
      // several bump and rebound values are 0.2961 or 0.625.
      he.wheel_lf.spring = 0.1875f;
      he.wheel_lf.bump = 0.2961f;
      he.wheel_lf.rebound = 0.625f;
      he.wheel_lf.camber = 0.8f;
      he.wheel_lf.tire_pressure = 22f;
      he.wheel_rf.spring = 0.1875f;
      he.wheel_rf.bump = 0.2961f;
      he.wheel_rf.rebound = 0.2961f;
      he.wheel_rf.camber = 0.1f;
      he.wheel_rf.tire_pressure = 22f;
      he.wheel_lr.spring = 0.1f;
      he.wheel_lr.bump = 0.2961f;
      he.wheel_lr.rebound = 0.625f;
      he.wheel_lr.camber = 0.7f;
      he.wheel_lr.tire_pressure = 28f;
      he.wheel_rr.spring = 0.3f;
      he.wheel_rr.bump = 0.625f;
      he.wheel_rr.rebound = 0.2961f;
      he.wheel_rr.camber = 0.7f;
      he.wheel_rr.tire_pressure = 30f;
      he.wheel_lock = 0.5142857f;
      he.brake_bias = 0.55f;
      he.gearbox_0 = 2f;
      he.gearbox_1 = 1f;
      he.gearbox_2 = 1.4f;
      he.gearbox_3 = 1f;
      he.gearbox_4 = 0.6f;
      he.gearbox_5 = 0.2f;
      he.gearbox_6 = 0.5f;
      he.rear_end_ratio = 4.86f;
      // Weights, trim and gearing in this part match the advanced setup exactly, so the AI car
      // differs from it only in the chassis and wheel values above.
      he.wedge = 0.48f;
      he.left_weight = 0.5f;
      he.nose_weight = 0.48f;
      he.trim = 0f;
      he.trackbar_l = 0f;
      he.trackbar_r = 3.5f;
      return he;
    }
    #endregion
  }
} // end of namespace D2DConvertedDataWarehouse
