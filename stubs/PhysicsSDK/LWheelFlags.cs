// Stands in for the native physics engine's interop types: the bits of a wheel packet's
// wheel_flags (PhysType.LWheelPacket.wheel_flags is of this type).
namespace PhysType
{
    /// <summary>
    /// What the physics engine reports about one wheel. kOnGround is set only while the tire is
    /// clipped into the ground; kTouchingTerrain whenever it touches the terrain.
    /// </summary>
    [System.Flags]
    public enum LWheelFlags
    {
        kNone = 0,
        kInDirt = 1 << 0,
        kOnGround = 1 << 1,
        kTouchingTerrain = 1 << 2,
        kSkidding = 1 << 3,
        kFullLock = 1 << 4
    }
}
