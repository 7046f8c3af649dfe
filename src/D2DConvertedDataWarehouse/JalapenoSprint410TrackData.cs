/*
 * Garage setups for the CUP entry at Jalapeno. The default and advanced setups are both built by
 * CommonSetups around a 4.9 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class JalapenoSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 4.9f;

		public				JalapenoSprint410TrackData()
		{
		}

		GarageSetup			ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(FINAL_DRIVE);
		}

		GarageSetup			ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced(FINAL_DRIVE);
		}

		GarageSetup			ID2DCarSetups.GetAISetup()
		{
			// Calls through the interface, since the explicit implementation is not reachable on
			// this directly, so the AI gets the advanced setup.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}
}
