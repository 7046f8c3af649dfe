/*
 * Label arrays for the driving settings rows, where a label's position is the enum value it stands
 * for.
 */
namespace DORNEMEX.UI.Screens.Options_DrivingSettings
{
    /// <summary>
    /// Labels of the driving settings rows, each in the order of its PhysType enum.
    /// </summary>
    public static class Options_DrivingSettingsConstants
    {
        public static readonly string[] DRAFT_EFFECT_LABELS = { "Low", "Normal", "High" };

        public static readonly string[] SKILL_RANGE_LABELS = { "Tight", "Normal", "Wide" };

        public static readonly string[] STABILITY_LABELS = { "Low", "Normal", "High" };

        public static readonly string[] RECOVERY_LABELS = { "Low", "Normal", "High" };

        public static readonly string[] STARTING_GRID_SPREAD_LABELS = { "Low", "Normal", "High" };

        /// <summary>
        /// Four labels, one more than most rows, with "None" first.
        /// </summary>
        public static readonly string[] MECHANICAL_FAILURES_LABELS = { "None", "Low", "Normal", "High" };

        public static readonly string[] WEAR_LABELS = { "Low", "Normal", "High" };

        public static readonly string[] FUEL_LABELS = { "Low", "Normal", "High" };

        /// <summary>
        /// Used for PlayerCollisionRecoveryAid, which DrivingSettings holds as aiImpactForces.
        /// </summary>
        public static readonly string[] IMPACT_FORCES_LABELS = { "None", "Normal", "More" };
    }
}
