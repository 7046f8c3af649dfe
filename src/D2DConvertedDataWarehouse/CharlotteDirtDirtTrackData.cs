/*
 * Holds two complete hand-written garage setups for one track, used for every league. Each call
 * returns a fresh GarageSetup, and the AI reuses the advanced setup. Both setups keep rebound at 1
 * on all four wheels and rear_end_ratio at 5.4. They differ in spoilers, rear height, the rear
 * springs, right-rear offset_x and nose_weight.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    public class CharlotteDirtDirtTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups {
        NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup() {
            // The nested braces assign into the front, rear and wheel objects GarageSetup already
            // holds, so members left out keep whatever value GarageSetup starts them with. In this
            // default, only the right front differs from the other three wheels, with a 0.7500003
            // spring and 0.6666667 bump against 0.5000002 and 0.3333333.
            return new NHostData.GarageSetup {
                front = {
                    swaybar = 0f,
                    toe = 0.475f,
                    height = 0.09375f,
                    spoiler = 1f,
                    spoiler_z = 0f,
                },
                rear = {
                    swaybar = 0f,
                    toe = 0.475f,
                    height = 0.1f,
                    spoiler = 1f,
                    spoiler_z = -10f,
                },
                wheel_lf = {
                    spring = 0.5000002f,
                    preload = 0f,
                    bump = 0.3333333f,
                    rebound = 1f,
                    camber = 0.5f,
                    tire_pressure = 10f,
                    offset_x = 0f,
                },
                wheel_rf = {
                    spring = 0.7500003f,
                    preload = 0f,
                    bump = 0.6666667f,
                    rebound = 1f,
                    camber = 0.5f,
                    tire_pressure = 12f,
                    offset_x = 0f,
                },
                wheel_lr = {
                    spring = 0.5000002f,
                    preload = 0f,
                    bump = 0.3333333f,
                    rebound = 1f,
                    camber = 0.5f,
                    tire_pressure = 4f,
                    offset_x = 0f,
                },
                wheel_rr = {
                    spring = 0.5000002f,
                    preload = 0f,
                    bump = 0.3333333f,
                    rebound = 1f,
                    camber = 0.5f,
                    tire_pressure = 9f,
                    offset_x = 0f,
                },
                wheel_lock = 0.5714286f,
                brake_bias = 0.45f,
                gearbox_0 = 1f,
                gearbox_1 = 1f,
                gearbox_2 = 1.4f,
                gearbox_3 = 1f,
                gearbox_4 = 0.6f,
                gearbox_5 = 0.2f,
                gearbox_6 = 0.5f,
                rear_end_ratio = 5.4f,
                wedge = 0.5f,
                left_weight = 0.52f,
                nose_weight = 0.395f,
                trim = 0.2f,
                trackbar_l = 0f,
                trackbar_r = 2f,
            };
        }
        /// <summary>
        /// Compared with the default, this setup sets both spoilers and the rear spoiler_z to 0 and
        /// raises rear height from 0.1 to 0.15. It changes the left-rear spring from 0.5000002 to
        /// 0.5000001, raises the right-rear spring to 0.7000002 and right-rear offset_x to 1, and
        /// lowers nose_weight from 0.395 to 0.385.
        /// </summary>
        NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup() {
            return new NHostData.GarageSetup {
                front = {
                    swaybar = 0f,
                    toe = 0.475f,
                    height = 0.09375f,
                    spoiler = 0f,
                    spoiler_z = 0f,
                },
                rear = {
                    swaybar = 0f,
                    toe = 0.475f,
                    height = 0.15f,
                    spoiler = 0f,
                    spoiler_z = 0f,
                },
                wheel_lf = {
                    spring = 0.5000002f,
                    preload = 0f,
                    bump = 0.3333333f,
                    rebound = 1f,
                    camber = 0.5f,
                    tire_pressure = 10f,
                    offset_x = 0f,
                },
                wheel_rf = {
                    spring = 0.7500003f,
                    preload = 0f,
                    bump = 0.6666667f,
                    rebound = 1f,
                    camber = 0.5f,
                    tire_pressure = 12f,
                    offset_x = 0f,
                },
                wheel_lr = {
                    spring = 0.5000001f,
                    preload = 0f,
                    bump = 0.3333333f,
                    rebound = 1f,
                    camber = 0.5f,
                    tire_pressure = 4f,
                    offset_x = 0f,
                },
                wheel_rr = {
                    spring = 0.7000002f,
                    preload = 0f,
                    bump = 0.3333333f,
                    rebound = 1f,
                    camber = 0.5f,
                    tire_pressure = 9f,
                    offset_x = 1f,
                },
                wheel_lock = 0.5714286f,
                brake_bias = 0.45f,
                gearbox_0 = 1f,
                gearbox_1 = 1f,
                gearbox_2 = 1.4f,
                gearbox_3 = 1f,
                gearbox_4 = 0.6f,
                gearbox_5 = 0.2f,
                gearbox_6 = 0.5f,
                rear_end_ratio = 5.4f,
                wedge = 0.5f,
                left_weight = 0.52f,
                nose_weight = 0.385f,
                trim = 0.2f,
                trackbar_l = 0f,
                trackbar_r = 2f,
            };
        }
        /// <summary>
        /// The cast is needed because GetAdvancedSetup is an explicit interface implementation and
        /// cannot be called by name on the class itself.
        /// </summary>
        NHostData.GarageSetup ID2DCarSetups.GetAISetup() {
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }
}
