/*
 * A read-only description of a league: its names and acronym, logo, color, data store scene, wing
 * and official flags, and type. It also gives resource ids for the car loader, tires and dash,
 * plus UI tire, chassis and shadow imposter offsets or scales.
 */
using UnityEngine;
using DORNEMEX;
using DORNEMEX.CarManager;

public interface ILeagueInfo {
    
	string fullName { get; }		
   string shortName { get; }
   string acronym { get; }
   Sprite logo { get; }
   Color32 leagueColor { get; }
   string dataStoreScene { get; }
   bool hasWings { get; }
   bool isOfficialLeague { get; }
   LeagueType leagueType { get; }
   string carloaderResourceId { get; }
   string tiresResourceId { get; }
   string dashResourceId { get; }
   string resourceId { get; }
   Vector3[] uiTireOffset { get; }
   Vector3 uiChassisOffset { get; }
   Vector3[] shadowImposterScales { get; }
}
