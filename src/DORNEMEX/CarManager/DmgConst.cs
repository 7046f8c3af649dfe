/*
 * Splits CarBlendShape indices into two half-open ranges, collision and animated.
 */
namespace DORNEMEX.CarManager {

	public static class DmgConst{
		
		/// <summary>
		/// Collision range is [0, 8): REAR_RIGHT (0) up to FRONT (7) inclusive.
		/// </summary>
		public const int COLLISION_SHAPE_MIN  = (int)CarBlendShape.REAR_RIGHT;
		public const int COLLISION_SHAPE_MAX  = (int)CarBlendShape.FRONT+1;
		
		/// <summary>
		/// Animated range is [8, 15): SUSP_FRONT_LEFT (8) through HEAD_TURN (14). Reordering
		/// CarBlendShape moves both ranges.
		/// </summary>
		public const int ANIM_SHAPE_MIN  = (int)CarBlendShape.FRONT+1;
		public const int ANIM_SHAPE_MAX  = (int)CarBlendShape.COUNT;
	}
}
