/*
 * Holds two complete hand-written garage setups for one car and track pairing, rather than
 * building them from CommonSetups around a final-drive value, and exposes them only through the
 * explicit ID2DCarSetups methods. Each call builds a fresh GarageSetup, so a caller that edits the
 * result does not change what later calls return. The AI setup is the advanced setup, so any edit
 * to GetAdvancedSetup also changes AI cars. Default and advanced share most values and differ only
 * in the spoilers, the rear offset_x values, right-rear rebound, wedge and nose_weight.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    public class ApricotSprintMidgetTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups {
        /// <summary>
        /// On the left wheels bump is 0.4444444 and rebound is 0.5555556. The right wheels swap
        /// those two values and use a 0.7000002 spring against 0.5000001 on the left.
        /// </summary>
        NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup() {
            // The nested braces under front, rear and each wheel name assign into the member
            // objects GarageSetup already holds instead of creating new ones. Any member not
            // listed here keeps whatever value GarageSetup starts it with.
            return new NHostData.GarageSetup {
                front = {
                    swaybar = 0f,
                    toe = 0.475f,
                    height = 0.03125f,
                    spoiler = 0.5f,
                    spoiler_z = 0f,
                },
                rear = {
                    swaybar = 0f,
                    toe = 0.475f,
                    height = 0.15f,
                    spoiler = 0.5f,
                    spoiler_z = -5f,
                },
                wheel_lf = {
                    spring = 0.5000001f,
                    preload = 0f,
                    bump = 0.4444444f,
                    rebound = 0.5555556f,
                    camber = 0.5f,
                    tire_pressure = 10f,
                    offset_x = 0f,
                },
                wheel_rf = {
                    spring = 0.7000002f,
                    preload = 0f,
                    bump = 0.5555556f,
                    rebound = 0.4444444f,
                    camber = 0.5f,
                    tire_pressure = 12f,
                    offset_x = 0f,
                },
                wheel_lr = {
                    spring = 0.5000001f,
                    preload = 0f,
                    bump = 0.4444444f,
                    rebound = 0.5555556f,
                    camber = 0.5f,
                    tire_pressure = 4f,
                    offset_x = 0f,
                },
                wheel_rr = {
                    spring = 0.7000002f,
                    preload = 0f,
                    bump = 0.5555556f,
                    rebound = 0.4444444f,
                    camber = 0.5f,
                    tire_pressure = 9f,
                    offset_x = 0.5f,
                },
                wheel_lock = 0.5142857f,
                brake_bias = 0.45f,
                gearbox_0 = 1f,
                gearbox_1 = 1f,
                gearbox_2 = 1.4f,
                gearbox_3 = 1f,
                gearbox_4 = 0.6f,
                gearbox_5 = 0.2f,
                gearbox_6 = 0.5f,
                rear_end_ratio = 4.6f,
                wedge = 0.49f,
                left_weight = 0.52f,
                nose_weight = 0.392f,
                trim = 0.25f,
                trackbar_l = 0f,
                trackbar_r = 2f,
            };
        }
        /// <summary>
        /// Compared with the default, this setup sets both spoilers and the rear spoiler_z to 0 and
        /// moves offset_x to 0.5 on the left rear and 1 on the right rear. It also lowers
        /// right-rear rebound from 0.4444444 to 0.3888889, wedge from 0.49 to 0.485 and nose_weight
        /// from 0.392 to 0.385.
        /// </summary>
        NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup() {
            return new NHostData.GarageSetup {
                front = {
                    swaybar = 0f,
                    toe = 0.475f,
                    height = 0.03125f,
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
                    spring = 0.5000001f,
                    preload = 0f,
                    bump = 0.4444444f,
                    rebound = 0.5555556f,
                    camber = 0.5f,
                    tire_pressure = 10f,
                    offset_x = 0f,
                },
                wheel_rf = {
                    spring = 0.7000002f,
                    preload = 0f,
                    bump = 0.5555556f,
                    rebound = 0.4444444f,
                    camber = 0.5f,
                    tire_pressure = 12f,
                    offset_x = 0f,
                },
                wheel_lr = {
                    spring = 0.5000001f,
                    preload = 0f,
                    bump = 0.4444444f,
                    rebound = 0.5555556f,
                    camber = 0.5f,
                    tire_pressure = 4f,
                    offset_x = 0.5f,
                },
                wheel_rr = {
                    spring = 0.7000002f,
                    preload = 0f,
                    bump = 0.5555556f,
                    rebound = 0.3888889f,
                    camber = 0.5f,
                    tire_pressure = 9f,
                    offset_x = 1f,
                },
                wheel_lock = 0.5142857f,
                brake_bias = 0.45f,
                gearbox_0 = 1f,
                gearbox_1 = 1f,
                gearbox_2 = 1.4f,
                gearbox_3 = 1f,
                gearbox_4 = 0.6f,
                gearbox_5 = 0.2f,
                gearbox_6 = 0.5f,
                rear_end_ratio = 4.6f,
                wedge = 0.485f,
                left_weight = 0.52f,
                nose_weight = 0.385f,
                trim = 0.25f,
                trackbar_l = 0f,
                trackbar_r = 2f,
            };
        }
        /// <summary>
        /// The setup methods are explicit interface implementations, so they can be reached only
        /// through an ID2DCarSetups reference. Casting this is what lets the AI setup reuse
        /// GetAdvancedSetup.
        /// </summary>
        NHostData.GarageSetup ID2DCarSetups.GetAISetup() {
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
    }
}
