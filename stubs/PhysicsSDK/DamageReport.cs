// Stands in for the native physics engine's interop types: the damage report the engine gives for
// one car after a race.
namespace NHostData
{
    /// <summary>
    /// How badly each part of the car was hurt, each from 0 (none) to 1 (wrecked).
    /// </summary>
    public struct DamageReport
    {
        public float damage_aero;
        public float damage_chassis;
        public float damage_engine;
        public float damage_radiator;
    }
}
