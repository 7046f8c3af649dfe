/*
 * Builds this track's Midget car setups by assigning every value directly instead of delegating to
 * the common setup helpers. GetDefaultSetup and GetAdvancedSetup fill a new GarageSetup with
 * identical literals, and GetAISetup returns the advanced result. The resulting setups match this
 * track's 305 and 410 classes apart from the 3.8 final drive, which is the same final drive that
 * the Watermelon 410 class passes to its helper.
 */
using DORNEMEX;
using NHostData;


namespace D2DConvertedDataWarehouse
{
    public class YamSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        #region CarSetups
        /// <summary>
        /// Both setup methods copy this into rear_end_ratio, so it is the single place to change
        /// the gearing of all three setups.
        /// </summary>
        private const float FINAL_DRIVE = 3.8f;

        /// <summary>
        /// Each call returns a freshly constructed GarageSetup that is independent of any earlier
        /// result.
        /// </summary>
        GarageSetup ID2DCarSetups.GetDefaultSetup()
        {
            GarageSetup setup = new GarageSetup();

            setup.front.swaybar = 0;
            setup.front.toe = 0.475f;
            setup.front.height = 0.03125f;
            setup.front.spoiler = 0;
            setup.front.spoiler_z = 0;
            setup.front.stagger = 0;

            // The rear block copies the front except for height (0.15 against 0.03125) and
            // spoiler_z (-8 against 0).
            setup.rear.swaybar = 0;
            setup.rear.toe = 0.475f;
            setup.rear.height = 0.15f;
            setup.rear.spoiler = 0;
            setup.rear.spoiler_z = -8;
            setup.rear.stagger = 0;

            setup.wheel_lf.spring = 0.5000001f;
            setup.wheel_lf.preload = 0;
            // Left wheels take bump 0.7777778 and rebound 0.8888889, and right wheels take the
            // reverse. Spring, preload, camber and offset_x are uniform across all four wheels.
            setup.wheel_lf.bump = 0.7777778f;
            setup.wheel_lf.rebound = 0.8888889f;
            setup.wheel_lf.camber = 0.5f;
            // The right side runs 2 more than the left on each axle (12 against 10 at the front, 9
            // against 7 at the rear), and each front tire runs 3 more than the rear tire on its
            // side.
            setup.wheel_lf.tire_pressure = 10.0f;
            setup.wheel_lf.offset_x = 0;

            setup.wheel_rf.spring = 0.5000001f;
            setup.wheel_rf.preload = 0;
            setup.wheel_rf.bump = 0.8888889f;
            setup.wheel_rf.rebound = 0.7777778f;
            setup.wheel_rf.camber = 0.5f;
            setup.wheel_rf.tire_pressure = 12.0f;
            setup.wheel_rf.offset_x = 0.0f;

            setup.wheel_lr.spring = 0.5000001f;
            setup.wheel_lr.preload = 0;
            setup.wheel_lr.bump = 0.7777778f;
            setup.wheel_lr.rebound = 0.8888889f;
            setup.wheel_lr.camber = 0.5f;
            setup.wheel_lr.tire_pressure = 7.0f;
            setup.wheel_lr.offset_x = 0.0f;

            setup.wheel_rr.spring = 0.5000001f;
            setup.wheel_rr.preload = 0;
            setup.wheel_rr.bump = 0.8888889f;
            setup.wheel_rr.rebound = 0.7777778f;
            setup.wheel_rr.camber = 0.5f;
            setup.wheel_rr.tire_pressure = 9.0f;
            setup.wheel_rr.offset_x = 0.0f;

            setup.wheel_lock = 0.5142857f;
            setup.brake_bias = 0.45f;

            // Three of the seven gearbox values are 1 (gearbox_0, 1 and 3), and the others are
            // 1.4, 0.6, 0.2 and 0.5 in field order.
            setup.gearbox_0 = 1;
            setup.gearbox_1 = 1;
            setup.gearbox_2 = 1.4f;
            setup.gearbox_3 = 1;
            setup.gearbox_4 = 0.6f;
            setup.gearbox_5 = 0.2f;
            setup.gearbox_6 = 0.5f;

            setup.rear_end_ratio = FINAL_DRIVE;

            setup.wedge = 0.5f;
            setup.left_weight = 0.52f;
            setup.nose_weight = 0.385f;
            setup.trim = 0.25f;

            // Of the two trackbars, only the right one is set away from 0.
            setup.trackbar_l = 0;
            setup.trackbar_r = 2;

            return setup;
        }

        /// <summary>
        /// Every assignment repeats GetDefaultSetup, so the two methods must be edited together to
        /// keep the default, advanced and AI setups equal.
        /// </summary>
        GarageSetup ID2DCarSetups.GetAdvancedSetup()
        {
            GarageSetup setup = new GarageSetup();

            setup.front.swaybar = 0;
            setup.front.toe = 0.475f;
            setup.front.height = 0.03125f;
            setup.front.spoiler = 0;
            setup.front.spoiler_z = 0;
            setup.front.stagger = 0;

            setup.rear.swaybar = 0;
            setup.rear.toe = 0.475f;
            setup.rear.height = 0.15f;
            setup.rear.spoiler = 0;
            setup.rear.spoiler_z = -8;
            setup.rear.stagger = 0;

            setup.wheel_lf.spring = 0.5000001f;
            setup.wheel_lf.preload = 0;
            setup.wheel_lf.bump = 0.7777778f;
            setup.wheel_lf.rebound = 0.8888889f;
            setup.wheel_lf.camber = 0.5f;
            setup.wheel_lf.tire_pressure = 10.0f;
            setup.wheel_lf.offset_x = 0;

            setup.wheel_rf.spring = 0.5000001f;
            setup.wheel_rf.preload = 0;
            setup.wheel_rf.bump = 0.8888889f;
            setup.wheel_rf.rebound = 0.7777778f;
            setup.wheel_rf.camber = 0.5f;
            setup.wheel_rf.tire_pressure = 12.0f;
            setup.wheel_rf.offset_x = 0.0f;

            setup.wheel_lr.spring = 0.5000001f;
            setup.wheel_lr.preload = 0;
            setup.wheel_lr.bump = 0.7777778f;
            setup.wheel_lr.rebound = 0.8888889f;
            setup.wheel_lr.camber = 0.5f;
            setup.wheel_lr.tire_pressure = 7.0f;
            setup.wheel_lr.offset_x = 0.0f;

            setup.wheel_rr.spring = 0.5000001f;
            setup.wheel_rr.preload = 0;
            setup.wheel_rr.bump = 0.8888889f;
            setup.wheel_rr.rebound = 0.7777778f;
            setup.wheel_rr.camber = 0.5f;
            setup.wheel_rr.tire_pressure = 9.0f;
            setup.wheel_rr.offset_x = 0.0f;

            setup.wheel_lock = 0.5142857f;
            setup.brake_bias = 0.45f;

            setup.gearbox_0 = 1;
            setup.gearbox_1 = 1;
            setup.gearbox_2 = 1.4f;
            setup.gearbox_3 = 1;
            setup.gearbox_4 = 0.6f;
            setup.gearbox_5 = 0.2f;
            setup.gearbox_6 = 0.5f;

            setup.rear_end_ratio = FINAL_DRIVE;

            setup.wedge = 0.5f;
            setup.left_weight = 0.52f;
            setup.nose_weight = 0.385f;
            setup.trim = 0.25f;

            setup.trackbar_l = 0;
            setup.trackbar_r = 2;

            return setup;
        }
        /// <summary>
        /// GetAdvancedSetup is an explicit interface member, so it is called through a cast of
        /// this; the AI therefore drives the same values as the advanced setup.
        /// </summary>
        GarageSetup ID2DCarSetups.GetAISetup() {
			return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        #endregion
    }
}
