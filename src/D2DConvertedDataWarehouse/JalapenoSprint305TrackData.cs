/*
 * Garage setups for the XFINITY entry at Jalapeno. Both default and advanced come from
 * CommonSetups with a 5.2 final drive.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class JalapenoSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		const float	FINAL_DRIVE = 5.2f;

		public				JalapenoSprint305TrackData()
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
			// The AI reuses the advanced setup. The cast is needed because these methods are
			// explicit interface implementations.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}

}
