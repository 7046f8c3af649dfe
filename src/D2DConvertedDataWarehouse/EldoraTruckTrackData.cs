/**
 * -AT CODE GENERATED-
 * EldoraTruckTrackData
**/

using UnityEngine;

using NHostData;

using DORNEMEX;



namespace D2DConvertedDataWarehouse
{
    /// <summary>
    /// Implements ID2DCarSetups with three hand-written setups instead of calling CommonSetups.
    /// Every GarageSetup field it wants is assigned explicitly, and all three methods assign the
    /// same list of fields. A field left out would keep whatever new GarageSetup() gives it.
    /// </summary>
    public class EldoraTruckTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        public EldoraTruckTrackData() { }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// ID2DCarSetups reference. Each call builds a new GarageSetup, so a caller that edits the
        /// result does not change what later calls return.
        /// </summary>
        GarageSetup ID2DCarSetups.GetDefaultSetup()
        {
            GarageSetup DefaultSetup = new GarageSetup();
            // GetAdvancedSetup repeats this method field for field except for four values:
            // front.swaybar, nose_weight, trackbar_l and trackbar_r. Editing any other value here
            // without editing it there makes the two setups differ.
            DefaultSetup.front.swaybar = .5074226f;
            DefaultSetup.front.toe = 0.525f;
            DefaultSetup.front.height = .125f;
            DefaultSetup.front.spoiler = 0f;
            DefaultSetup.rear.swaybar = 0f;
            DefaultSetup.rear.toe = 0.5f;
            DefaultSetup.rear.height = .125f;
            DefaultSetup.rear.spoiler = 1f;
            DefaultSetup.wheel_lf.spring = .0625f;
            DefaultSetup.wheel_lf.bump = .2083333f;
            DefaultSetup.wheel_lf.rebound = .2916667f;
            DefaultSetup.wheel_lf.camber = .575f;
            // The left tires get 10 and the right tires 12 in all three setups of this class, and
            // the rear pair below follows the same split.
            DefaultSetup.wheel_lf.tire_pressure = 10f;
            DefaultSetup.wheel_rf.spring = 0f;
            DefaultSetup.wheel_rf.bump = .2083333f;
            DefaultSetup.wheel_rf.rebound = .2916667f;
            DefaultSetup.wheel_rf.camber = .375f;
            DefaultSetup.wheel_rf.tire_pressure = 12f;
            DefaultSetup.wheel_lr.spring = .3f;
            DefaultSetup.wheel_lr.bump = .2083333f;
            DefaultSetup.wheel_lr.rebound = .2916667f;
            DefaultSetup.wheel_lr.camber = .5f;
            DefaultSetup.wheel_lr.tire_pressure = 10f;
            DefaultSetup.wheel_rr.spring = .375f;
            DefaultSetup.wheel_rr.bump = .2083333f;
            DefaultSetup.wheel_rr.rebound = .2916667f;
            DefaultSetup.wheel_rr.camber = .333333f;
            DefaultSetup.wheel_rr.tire_pressure = 12f;
            DefaultSetup.wheel_lock = .4285714f;
            DefaultSetup.brake_bias = .55f;
            // gearbox_0 through gearbox_6, rear_end_ratio 6.2, wedge, left_weight, trim and
            // brake_bias are identical in all three setups, so a gearing change has to be made in
            // each method.
            DefaultSetup.gearbox_0 = 2.4f;
            DefaultSetup.gearbox_1 = 1.9f;
            DefaultSetup.gearbox_2 = 1.4f;
            DefaultSetup.gearbox_3 = 1f;
            DefaultSetup.gearbox_4 = .6f;
            DefaultSetup.gearbox_5 = .2f;
            DefaultSetup.gearbox_6 = .5f;
            DefaultSetup.rear_end_ratio = 6.2f;
            DefaultSetup.wedge = .5f;
            DefaultSetup.left_weight = .542f;
            DefaultSetup.nose_weight = .502f;
            DefaultSetup.trim = .1f;
            // The default uses 2 and 3 for the track bars. The advanced setup raises both by 2, to
            // 4 and 5, and the AI setup uses 0 and 5.
            DefaultSetup.trackbar_l = 2f;
            DefaultSetup.trackbar_r = 3f;
            return DefaultSetup;
        }

        /// <summary>
        /// Same field list and order as GetDefaultSetup, and only the four values listed there
        /// differ.
        /// </summary>
        GarageSetup ID2DCarSetups.GetAdvancedSetup()
        {
            GarageSetup AdvancedSetup = new GarageSetup();
            // 0.4358063 is below the default's 0.5074226 and the AI's 0.5861819, so this is the
            // softest front swaybar of the three setups.
            AdvancedSetup.front.swaybar = .4358063f;
            AdvancedSetup.front.toe = 0.525f;
            AdvancedSetup.front.height = .125f;
            AdvancedSetup.front.spoiler = 0f;
            AdvancedSetup.rear.swaybar = 0f;
            AdvancedSetup.rear.toe = 0.5f;
            AdvancedSetup.rear.height = .125f;
            AdvancedSetup.rear.spoiler = 1f;
            AdvancedSetup.wheel_lf.spring = .0625f;
            AdvancedSetup.wheel_lf.bump = .2083333f;
            AdvancedSetup.wheel_lf.rebound = .2916667f;
            AdvancedSetup.wheel_lf.camber = .575f;
            AdvancedSetup.wheel_lf.tire_pressure = 10f;
            AdvancedSetup.wheel_rf.spring = 0f;
            AdvancedSetup.wheel_rf.bump = .2083333f;
            AdvancedSetup.wheel_rf.rebound = .2916667f;
            AdvancedSetup.wheel_rf.camber = .375f;
            AdvancedSetup.wheel_rf.tire_pressure = 12f;
            AdvancedSetup.wheel_lr.spring = .3f;
            AdvancedSetup.wheel_lr.bump = .2083333f;
            AdvancedSetup.wheel_lr.rebound = .2916667f;
            AdvancedSetup.wheel_lr.camber = .5f;
            AdvancedSetup.wheel_lr.tire_pressure = 10f;
            AdvancedSetup.wheel_rr.spring = .375f;
            AdvancedSetup.wheel_rr.bump = .2083333f;
            AdvancedSetup.wheel_rr.rebound = .2916667f;
            AdvancedSetup.wheel_rr.camber = .333333f;
            AdvancedSetup.wheel_rr.tire_pressure = 12f;
            AdvancedSetup.wheel_lock = .4285714f;
            AdvancedSetup.brake_bias = .55f;
            AdvancedSetup.gearbox_0 = 2.4f;
            AdvancedSetup.gearbox_1 = 1.9f;
            AdvancedSetup.gearbox_2 = 1.4f;
            AdvancedSetup.gearbox_3 = 1f;
            AdvancedSetup.gearbox_4 = .6f;
            AdvancedSetup.gearbox_5 = .2f;
            AdvancedSetup.gearbox_6 = .5f;
            AdvancedSetup.rear_end_ratio = 6.2f;
            AdvancedSetup.wedge = .5f;
            AdvancedSetup.left_weight = .542f;
            // 0.49 here, against 0.502 in both the default and the AI setups.
            AdvancedSetup.nose_weight = .49f;
            AdvancedSetup.trim = .1f;
            AdvancedSetup.trackbar_l = 4f;
            AdvancedSetup.trackbar_r = 5f;
            return AdvancedSetup;
        }

        /// <summary>
        /// Differs from the default in more places than the advanced setup does: front swaybar,
        /// both ride heights, three of the four springs, wheel_lock and both track bars. Camber,
        /// pressures, gearing and weights stay the same.
        /// </summary>
        GarageSetup ID2DCarSetups.GetAISetup()
        {
            GarageSetup AISetup = new GarageSetup();
            AISetup.front.swaybar = 0.5861819f;
            AISetup.front.toe = 0.525f;
            // Front and rear height are both 0 here, against 0.125 in the two player setups.
            AISetup.front.height = 0f;
            AISetup.front.spoiler = 0f;
            AISetup.rear.swaybar = 0f;
            AISetup.rear.toe = 0.5f;
            AISetup.rear.height = 0f;
            AISetup.rear.spoiler = 1f;
            AISetup.wheel_lf.spring = .0625f;
            AISetup.wheel_lf.bump = .20833333f;
            AISetup.wheel_lf.rebound = .29166666f;
            AISetup.wheel_lf.camber = .575f;
            AISetup.wheel_lf.tire_pressure = 10f;
            // The springs run 0.0625, 0.125, 0.625 and 0.625 for left-front, right-front,
            // left-rear and right-rear. The default uses 0.0625, 0, 0.3 and 0.375.
            AISetup.wheel_rf.spring = .125f;
            AISetup.wheel_rf.bump = .20833333f;
            AISetup.wheel_rf.rebound = .29166666f;
            AISetup.wheel_rf.camber = .375f;
            AISetup.wheel_rf.tire_pressure = 12f;
            AISetup.wheel_lr.spring = .625f;
            AISetup.wheel_lr.bump = .20833333f;
            AISetup.wheel_lr.rebound = .29166666f;
            AISetup.wheel_lr.camber = .5f;
            AISetup.wheel_lr.tire_pressure = 10f;
            AISetup.wheel_rr.spring = .625f;
            AISetup.wheel_rr.bump = .20833333f;
            AISetup.wheel_rr.rebound = .29166666f;
            AISetup.wheel_rr.camber = .333333f;
            AISetup.wheel_rr.tire_pressure = 12f;
            // 0.27 here, against 0.4285714 in the default and advanced setups.
            AISetup.wheel_lock = .27f;
            AISetup.brake_bias = .55f;
            AISetup.gearbox_0 = 2.4f;
            AISetup.gearbox_1 = 1.9f;
            AISetup.gearbox_2 = 1.4f;
            AISetup.gearbox_3 = 1f;
            AISetup.gearbox_4 = .6f;
            AISetup.gearbox_5 = .2f;
            AISetup.gearbox_6 = .5f;
            AISetup.rear_end_ratio = 6.2f;
            AISetup.wedge = .5f;
            AISetup.left_weight = .542f;
            AISetup.nose_weight = .502f;
            AISetup.trim = .1f;
            // The AI uses 0 on the left and 5 on the right, the widest left-right gap of the three
            // setups.
            AISetup.trackbar_l = 0f;
            AISetup.trackbar_r = 5f;
            return AISetup;
        }


    }
}
