/*
 * Supplies the setups that Asparagus picks for XFINITY. CommonSetups builds both setups from one
 * final-drive value, and the AI reuses the advanced setup.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    public class AsparagusSprint305TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups {
        NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup() {
            return CommonSetups.GetCommonDefault(FINAL_DRIVE);
        }
        NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup() {
            return CommonSetups.GetCommonAdvanced(FINAL_DRIVE);
        }
        NHostData.GarageSetup ID2DCarSetups.GetAISetup() {
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        /// <summary>
        /// Passed to both CommonSetups builders, so a change here moves the default, advanced and
        /// AI setups together.
        /// </summary>
        private const float FINAL_DRIVE = 5.0f;
    }
}
