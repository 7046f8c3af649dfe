/*
 * Builds garage setups for one track and league from the shared CommonSetups builders, with
 * FINAL_DRIVE as the only per-class input.
 */
using UnityEngine;
using NHostData;

namespace D2DConvertedDataWarehouse
{
	/// <summary>
	/// For example, Solebury maps CUP to this class, so CUP cars get CommonSetups built with a
	/// final drive of 4.2.
	/// </summary>
	public class SoleburySprint410TrackData : ID2DLeagueSpecificTrackData, ID2DCarSetups
	{
		private const float FINAL_DRIVE = 4.2f;

		public SoleburySprint410TrackData()
		{
		}

		GarageSetup ID2DCarSetups.GetDefaultSetup()
		{
			return CommonSetups.GetCommonDefault(SoleburySprint410TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAdvancedSetup()
		{
			return CommonSetups.GetCommonAdvanced(SoleburySprint410TrackData.FINAL_DRIVE);
		}

		GarageSetup ID2DCarSetups.GetAISetup()
		{
			// The cast is needed to reach the explicitly implemented GetAdvancedSetup; the AI uses
			// that setup.
			ID2DCarSetups d2DLeagueSpecificTrackData = this;
			return d2DLeagueSpecificTrackData.GetAdvancedSetup();
		}
	}
}
