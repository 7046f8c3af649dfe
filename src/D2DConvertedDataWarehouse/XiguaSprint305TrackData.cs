/*
 * Builds this track's 305 car setups from the common default and common advanced helpers, both
 * with a 5.2 final drive. Unlike the high-banked tracks, the default and advanced setups come from
 * different helpers, and the AI uses the advanced one.
 */
using NHostData;
using DORNEMEX;


namespace D2DConvertedDataWarehouse
{
    public class XiguaSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
    {
        #region CarSetups
        private const float FINAL_DRIVE = 5.2f;
        GarageSetup ID2DCarSetups.GetDefaultSetup() {
            return CommonSetups.GetCommonDefault( FINAL_DRIVE );
        }

        GarageSetup ID2DCarSetups.GetAdvancedSetup() {
            return CommonSetups.GetCommonAdvanced( FINAL_DRIVE );
        }

       /// <summary>
       /// The cast is required to call the explicitly implemented GetAdvancedSetup on this.
       /// </summary>
       GarageSetup ID2DCarSetups.GetAISetup() {
			return ((ID2DCarSetups)this).GetAdvancedSetup();
        }
        #endregion
    }
}
