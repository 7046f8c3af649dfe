/*
 * Byte indices of the car blend shapes. The eight collision zones run 0–7, then suspension,
 * steering and head shapes follow, and COUNT comes to 15.
 */
namespace DORNEMEX.CarManager {

	public enum CarBlendShape  : byte {
        REAR_RIGHT, //0
        REAR_LEFT,
        REAR,
        LEFT,
        RIGHT,
		FRONT_RIGHT,
		FRONT_LEFT,
		FRONT,
        /// <summary>
        /// Index 8, the first shape after FRONT (7); DmgConst starts the animated range here.
        /// </summary>
        SUSP_FRONT_LEFT,
        SUSP_FRONT_RIGHT,
        SUSP_REAR_LEFT,
        SUSP_REAR_RIGHT,
        STEER,
        HEAD_BOB,
        HEAD_TURN,
        COUNT  //must be last
    }
}
