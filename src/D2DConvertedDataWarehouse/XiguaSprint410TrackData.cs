/*
 * Builds this track's 410 car setups with a 4.6 final drive. The default comes from the common
 * default helper and the advanced from the AdvancedPlus helper, which differs from the helper the
 * 305 and Midget classes use; the AI uses the advanced result.
 */
using NHostData;
using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    public class XiguaSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        #region CarSetups
        private const float FINAL_DRIVE = 4.6f;
        GarageSetup ID2DCarSetups.GetDefaultSetup() {
            return CommonSetups.GetCommonDefault( FINAL_DRIVE );
        }
        GarageSetup ID2DCarSetups.GetAdvancedSetup() {
            return CommonSetups.GetCommonAdvancedPlus( FINAL_DRIVE );
        }
        GarageSetup ID2DCarSetups.GetAISetup() {
			// The cast reaches the explicit interface member, so AI cars get the AdvancedPlus
			// setup.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        #endregion
    }
}
