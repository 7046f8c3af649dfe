namespace DORNEMEX.UpgradeData
{
    /// <summary>
    /// Changes an upgrade makes to the car, as differences from the base level car. Power, drag and
    /// grip come in plain, superspeedway (ss_) and dirt variants; which apply depends on the track.
    /// </summary>
    public interface ICarUpgradeDeltas
    {
        float redline_factor { get; }
        float torque_peak_rpm_factor { get; }
        float power_peak_rpm_factor { get; }
        float power_factor { get; }
        float ss_power_factor { get; }
        float dirt_power_factor { get; }
        float mass_factor { get; }
        float drag_factor { get; }
        float ss_drag_factor { get; }
        float front_downforce { get; }
        float rear_downforce { get; }
        float front_grip { get; }
        float rear_grip { get; }
        float dirt_front_grip { get; }
        float dirt_rear_grip { get; }
        float front_compliance { get; }
        float rear_compliance { get; }
        float brake_force { get; }
        float damage_factor { get; }
        float breakdown_factor { get; }
        float pitcrew_speed { get; }
        float pitcrew_accuracy { get; }
    }
}
