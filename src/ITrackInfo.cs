/*
 * An id-keyed track resource with day and night asset sets and map data. It gives track, banking
 * and spotter types, a career upgrade type and a preferred chassis type, and per-league type name
 * overrides. It holds ranking and high line categories, its names and location, and an attendance
 * range. It also gives its length, logo, a pit box mirroring flag, and day and night fog settings
 * and colors.
 */
using UnityEngine;
using DORNEMEX;
using TrackData = DORNEMEX.TrackData;
using System.Collections.Generic;

public interface ITrackInfo: IIdResourceType<TrackId>
{
   string resourceId { get; }
   TrackData.TrackAssetInfo dayAssets { get; }
   TrackData.TrackAssetInfo nightAssets { get; }
   TrackMapData trackMapData { get; }
   TrackData.TrackType trackType { get; }
   TrackData.TrackBankingType trackBankingType { get; }
   TrackData.TrackType spotterTrackType { get; }
   DORNEMEX.GameState.CareerTrackUpgradeType careerTrackUpgradeType { get; }
   DORNEMEX.GameState.TeamChassisType preferredChassisType { get; }
   IList<TrackTypeNameLeagueOverride> trackTypeNameLeagueOverrides { get; }
   TrackData.DriverRankingCategory driverRankingCategory { get; }
   TrackData.HighLineCategory highlineCategory { get; }
   string trackName { get; }
   string fullName { get; }
   string location { get; }
   Vector2Int attendanceRange { get; }
   float trackLength { get; }
   Sprite logoTexture { get; }
   bool mirrorPitBoxes { get; }
   FogSettings dayFogSettings { get; }
   FogSettings nightFogSettings { get; }
   Color dayFogColor { get; }
   Color nightFogColor { get; }

   /// <summary>
   /// Tells whether the track is recommended for the given league.
   /// </summary>
   bool IsRecommendedForLeague(LeagueType l);
}
