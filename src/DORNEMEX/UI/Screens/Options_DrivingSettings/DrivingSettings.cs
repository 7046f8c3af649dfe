using UnityEngine;

namespace DORNEMEX.UI.Screens.Options_DrivingSettings
{
    /// <summary>
    /// What the driving settings screen shows: the aid preset and the level of each aid (0 to 1,
    /// indexed by VSDrivingAids.DrivingAid), the AI settings and the draft effect.
    /// </summary>
    public class DrivingSettings
    {
        public VSDrivingAids.Preset drivingAidPreset;
        public float[] drivingAids = new float[(int)VSDrivingAids.DrivingAid.Num];

        public PhysType.AIPackSpread aiPackSpread;
        public PhysType.AIStability aiStability;
        public PhysType.AIRecovery aiRecovery;
        public PhysType.AIStartingGridSpread aiStartingGridSpread;
        public PhysType.AIMechanicalFailures aiMechanicalFailures;
        public PhysType.AIFuelConsumption aiFuelConsumption;
        public PhysType.AITireWear aiTireWear;
        public PhysType.PlayerCollisionRecoveryAid aiImpactForces;
        public bool aiDraftPartnersEnabled;
        public PhysType.DraftInfluenceFactor draftSuperSpeedway;
        public PhysType.DraftInfluenceFactor draftOther;

        /// <summary>
        /// The id of an aid level's choice: the level in percent on the 5% grid, e.g. 0.35 gives
        /// "35". A level off the grid gives "0".
        /// </summary>
        public static string ConvertPercentToPercentStep(float percent)
        {
            for (int i = 0; i < 21; i++)
            {
                if (Mathf.Approximately(i * 0.05f, percent))
                {
                    return (i * 5).ToString();
                }
            }
            return "0";
        }
    }
}
