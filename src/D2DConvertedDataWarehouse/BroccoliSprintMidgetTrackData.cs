/*
 * Supplies the road-course setups that Broccoli picks for TRUCK. The _RoadCourse CommonSetups
 * builders create them from one final-drive value, and the AI reuses the advanced setup.
 */
using D2DConvertedDataWarehouse;

namespace D2DConvertedDataWarehouse {
    public class BroccoliSprintMidgetTrackData: ID2DLeagueSpecificTrackData, ID2DCarSetups {
        NHostData.GarageSetup ID2DCarSetups.GetDefaultSetup() {
            return CommonSetups.GetCommonDefault_RoadCourse(FINAL_DRIVE);
        }
        NHostData.GarageSetup ID2DCarSetups.GetAdvancedSetup() {
            return CommonSetups.GetCommonAdvanced_RoadCourse(FINAL_DRIVE);
        }
        NHostData.GarageSetup ID2DCarSetups.GetAISetup() {
            return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        /// <summary>
        /// Passed to both _RoadCourse builders, so a change here moves the default, advanced and AI
        /// setups together.
        /// </summary>
        private const float FINAL_DRIVE = 4.3f;
    }
}
