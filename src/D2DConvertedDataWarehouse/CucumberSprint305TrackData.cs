/*
 * Supplies the setups that Cucumber picks for XFINITY, built by CommonSetups from one final-drive
 * value. The AI reuses the advanced setup.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    public class CucumberSprint305TrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups {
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
        /// At 6.0, this is the largest final drive among these classes. It feeds both CommonSetups
        /// builders.
        /// </summary>
        private const float FINAL_DRIVE = 6.0f;
    }
}
