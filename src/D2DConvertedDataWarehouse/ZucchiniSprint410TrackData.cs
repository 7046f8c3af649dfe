/*
 * Builds this track's 410 car setups from the banked-stable common default and advanced helpers
 * with a 4.2 final drive. Default and advanced use separate helpers, and the AI setup reuses the
 * advanced one.
 */
using NHostData;
using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    public class ZucchiniSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        #region CarSetups
        private const float FINAL_DRIVE = 4.2f;
        GarageSetup ID2DCarSetups.GetDefaultSetup() {
            return CommonSetups.GetCommonDefault_BankedStable( FINAL_DRIVE );
        }
        GarageSetup ID2DCarSetups.GetAdvancedSetup() {
            return CommonSetups.GetCommonAdvanced_BankedStable( FINAL_DRIVE );
        }
        GarageSetup ID2DCarSetups.GetAISetup() {
			// The cast is required because GetAdvancedSetup is implemented explicitly on the
			// interface.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        #endregion
    }
}
