/*
 * Holds one upgrade's deltas as public float fields that Unity's serializer fills from the asset
 * and the inspector edits, and hands them out read-only as ICarUpgradeDeltas, each getter
 * returning its same-named field unchanged.
 */
namespace DORNEMEX.UpgradeData
{
    /// <summary>
    /// The serialized deltas of an upgrade asset; all zero changes nothing.
    /// </summary>
    [System.Serializable]
    public class CarUpgradeDeltas : ICarUpgradeDeltas
    {
        /// <summary>
        /// Unity saves these by field name, so renaming one loses the value stored in existing
        /// assets; a field absent from the data loads as 0. The 22 fields run in the interface's
        /// property order.
        /// </summary>
        public float redline_factor;
        public float torque_peak_rpm_factor;
        public float power_peak_rpm_factor;
        public float power_factor;
        /// <summary>
        /// The plain, ss_ and dirt power deltas are separate fields that an asset sets one by one;
        /// none is worked out from another.
        /// </summary>
        public float ss_power_factor;
        public float dirt_power_factor;
        public float mass_factor;
        public float drag_factor;
        public float ss_drag_factor;
        public float front_downforce;
        public float rear_downforce;
        public float front_grip;
        public float rear_grip;
        /// <summary>
        /// Grip keeps front and rear apart, with a dirt pair beside the plain pair.
        /// </summary>
        public float dirt_front_grip;
        public float dirt_rear_grip;
        public float front_compliance;
        public float rear_compliance;
        public float brake_force;
        public float damage_factor;
        public float breakdown_factor;
        public float pitcrew_speed;
        public float pitcrew_accuracy;

        /// <summary>
        /// Explicit implementation lets each getter share its field's name, which a public property
        /// could not; code holding the concrete class reads the fields and may write them, code
        /// holding the interface only reads.
        /// </summary>
        float ICarUpgradeDeltas.redline_factor         { get { return redline_factor; } }
        float ICarUpgradeDeltas.torque_peak_rpm_factor { get { return torque_peak_rpm_factor; } }
        float ICarUpgradeDeltas.power_peak_rpm_factor  { get { return power_peak_rpm_factor; } }
        float ICarUpgradeDeltas.power_factor           { get { return power_factor; } }
        float ICarUpgradeDeltas.ss_power_factor        { get { return ss_power_factor; } }
        float ICarUpgradeDeltas.dirt_power_factor      { get { return dirt_power_factor; } }
        float ICarUpgradeDeltas.mass_factor            { get { return mass_factor; } }
        float ICarUpgradeDeltas.drag_factor            { get { return drag_factor; } }
        float ICarUpgradeDeltas.ss_drag_factor         { get { return ss_drag_factor; } }
        float ICarUpgradeDeltas.front_downforce        { get { return front_downforce; } }
        float ICarUpgradeDeltas.rear_downforce         { get { return rear_downforce; } }
        float ICarUpgradeDeltas.front_grip             { get { return front_grip; } }
        float ICarUpgradeDeltas.rear_grip              { get { return rear_grip; } }
        float ICarUpgradeDeltas.dirt_front_grip        { get { return dirt_front_grip; } }
        float ICarUpgradeDeltas.dirt_rear_grip         { get { return dirt_rear_grip; } }
        float ICarUpgradeDeltas.front_compliance       { get { return front_compliance; } }
        float ICarUpgradeDeltas.rear_compliance        { get { return rear_compliance; } }
        float ICarUpgradeDeltas.brake_force            { get { return brake_force; } }
        float ICarUpgradeDeltas.damage_factor          { get { return damage_factor; } }
        float ICarUpgradeDeltas.breakdown_factor       { get { return breakdown_factor; } }
        float ICarUpgradeDeltas.pitcrew_speed          { get { return pitcrew_speed; } }
        float ICarUpgradeDeltas.pitcrew_accuracy       { get { return pitcrew_accuracy; } }
    }
}
