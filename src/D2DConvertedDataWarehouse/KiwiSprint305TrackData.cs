/*
 * Garage setups for the XFINITY entry at Kiwi. Both default and advanced come from CommonSetups
 * with one final-drive constant.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class KiwiSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		/// <summary>
		/// The only per-class value. At 5.3, it is passed to both CommonSetups builders.
		/// </summary>
		const float	FINAL_DRIVE = 5.3f;

		// ID2DLeagueSpecificTrackData:
		// --------------------------------------------------------------------------------------------------------------------

		public				KiwiSprint305TrackData()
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
			// The AI gets the advanced setup. The cast reaches the explicit interface method.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}

}
