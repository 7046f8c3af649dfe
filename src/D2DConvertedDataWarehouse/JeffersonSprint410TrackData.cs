/*
 * Garage setups for the CUP entry at Jefferson. CommonSetups builds both the default and the
 * advanced setup from a 5.1 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class JeffersonSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 5.1f;

		public				JeffersonSprint410TrackData()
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
			// The AI reuses the advanced setup through an interface cast, because the method is an
			// explicit implementation.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}
}
