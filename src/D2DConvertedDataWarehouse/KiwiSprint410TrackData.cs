/*
 * Garage setups for the CUP entry at Kiwi. CommonSetups builds default and advanced from a single
 * final-drive value.
 */
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class KiwiSprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		/// <summary>
		/// At 4.5, this is the lowest final drive among the sprint setup classes here, and it feeds
		/// both CommonSetups calls.
		/// </summary>
		const float FINAL_DRIVE = 4.5f;

		// ID2DLeagueSpecificTrackData:
		// --------------------------------------------------------------------------------------------------------------------

		public KiwiSprint410TrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced(FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// The AI gets the advanced setup, which is reached through an interface cast because
			// the methods are explicit.
			return ((ID2DCarSetups)this).GetAdvancedSetup();
		}
	}
}
