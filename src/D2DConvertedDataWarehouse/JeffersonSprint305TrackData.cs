/*
 * Garage setups for the XFINITY entry at Jefferson. Default and advanced both come from
 * CommonSetups with a 5.7 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class JeffersonSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 5.7f;

		public				JeffersonSprint305TrackData()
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
			// The AI gets the advanced setup. The cast is needed to reach the explicit interface
			// method.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}

}
