/*
 * Holds compile-time float constants grouped as throttle and brake minimum and maximum increase
 * and decrease times and speeds, plus one deceleration factor; in each min/max pair the minimum
 * does not exceed the maximum.
 */
using PhysType;
using DORNEMEX;

public static class DORNEMEXOptionsConsts
{
   public const float DECELERATE_F = 0.25f;
   public const float THROTTLE_INC_MIN_TIME = 0.30f;
   public const float THROTTLE_INC_MAX_TIME = 0.60F;
   public const float THROTTLE_DEC_MIN_TIME = 0.075f;
   public const float THROTTLE_DEC_MAX_TIME = 0.15F;
   public const float THROTTLE_MIN_SPEED = 20f;
   public const float THROTTLE_MAX_SPEED = 150f;
   public const float BRAKE_INC_MIN_TIME = 0.30f;
   public const float BRAKE_INC_MAX_TIME = 0.40F;
   public const float BRAKE_DEC_MIN_TIME = 0.30f;
   public const float BRAKE_DEC_MAX_TIME = 0.40F;
   public const float BRAKE_MIN_SPEED = 0f;
   public const float BRAKE_MAX_SPEED = 40f;
}
