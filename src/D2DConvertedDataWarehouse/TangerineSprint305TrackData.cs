/*
 * Supplies garage setups for one track and league by passing FINAL_DRIVE to the high-banked
 * variants of the CommonSetups builders.
 */
using UnityEngine;
using NHostData;

namespace D2DConvertedDataWarehouse
{
	public class TangerineSprint305TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		private const float FINAL_DRIVE = 4.7f;

		public TangerineSprint305TrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault_HighBanked(TangerineSprint305TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced_HighBanked(TangerineSprint305TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// The explicit interface member is only reachable through an interface reference,
			// hence the cast; the AI gets the advanced setup.
			ID2DCarSetups d2DLeagueSpecificTrackData = this;
			return d2DLeagueSpecificTrackData.GetAdvancedSetup();
		}
	}
}
