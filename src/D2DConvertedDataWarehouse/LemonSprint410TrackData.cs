/*
 * Garage setups for the CUP entry at Lemon. Default and advanced both come from CommonSetups with
 * a 5.0 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class LemonSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 5.0f;

		public				LemonSprint410TrackData()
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
			// The AI gets the advanced setup, which is reached through an interface cast because
			// the method is explicit.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}
}
