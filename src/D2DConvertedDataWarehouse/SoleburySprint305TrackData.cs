/*
 * Supplies garage setups for one track and league by passing the fixed FINAL_DRIVE of 4.8 to the
 * shared CommonSetups builders.
 */
using UnityEngine;
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class SoleburySprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		private const float FINAL_DRIVE = 4.8f;

		public SoleburySprint305TrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(SoleburySprint305TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced(SoleburySprint305TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// The explicit interface member is only reachable through the interface, hence the
			// cast; the AI gets the advanced setup.
			ID2DCarSetups d2DLeagueSpecificTrackData = this;
			return d2DLeagueSpecificTrackData.GetAdvancedSetup();
		}
	}
}
