/*
 * Garage setups for the TRUCK entry at Jefferson. Default and advanced both come from CommonSetups
 * with a 5.3 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class JeffersonSprintMidgetTrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 5.3f;

		public				JeffersonSprintMidgetTrackData()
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
			// The AI uses the advanced setup. The cast is required because these methods are
			// explicit interface implementations.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}
}
