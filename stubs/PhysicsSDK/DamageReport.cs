// Stands in for the native physics engine's interop types: the damage a car took in a race, each
// system from 0 (none) to 1 (ruined).
namespace NHostData
{
    public struct DamageReport
    {
        public float damage_aero;
        public float damage_chassis;
        public float damage_engine;
        public float damage_radiator;
    }
}
