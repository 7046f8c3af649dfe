// Stands in for the native physics engine's interop types: the NHostData types the game's code
// uses.
namespace NHostData
{
    /// <summary>
    /// The upgrade factors the host hands the engine for one car. Each factor is added to by the
    /// game's upgrade deltas; a default car starts from the values the car data provider gives.
    /// </summary>
    public struct CarUpgrades
    {
        public float redline_factor;
        public float torque_peak_rpm_factor;
        public float power_peak_rpm_factor;
        public float power_factor;
        public float mass_factor;
        public float drag_factor;
        public float front_downforce;
        public float rear_downforce;
        public float front_grip;
        public float rear_grip;
        public float front_compliance;
        public float rear_compliance;
        public float brake_force;
        public float damage_factor;
        public float breakdown_factor;
        public float pitcrew_speed;
        public float pitcrew_accuracy;
    }
}
