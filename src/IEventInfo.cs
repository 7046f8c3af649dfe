/*
 * An id-keyed race event resource. It gives the track, the name, and lap counts for the heat, B
 * main and A main, plus the last lap of each of three stages. It also holds sort and winnings
 * values, and for practice, qualifying and each stage an hour, a sky index and a sun override
 * vector.
 */
using UnityEngine;
using DORNEMEX;
using EventData = DORNEMEX.EventData;

public interface IEventInfo: IIdResourceType<EventId>
{
   string resourceId { get; }
   ITrackInfo track { get; }
   string eventName { get; }
   int heatLaps { get; }
   int bMainLaps { get; }
   int aMainLaps { get; }
   int stage1EndLap { get; }
   int stage2EndLap { get; }
   int stage3EndLap { get; }
   int sortValue { get; }
   int winningsValue { get; }
   float practiceHour { get; }
   int practiceSkyIdx { get; }
   Vector3 practiceSunOverride { get; }
   float qualifyHour { get; }
   int qualifySkyIdx { get; }
   Vector3 qualifySunOverride { get; }
   float stage1Hour { get; }
   int stage1SkyIdx { get; }
   Vector3 stage1SunOverride { get; }
   float stage2Hour { get; }
   int stage2SkyIdx { get; }
   Vector3 stage2SunOverride { get; }
   float stage3Hour { get; }
   int stage3SkyIdx { get; }
   Vector3 stage3SunOverride { get; }
   int eventSignageIdx { get; }
   EventData.TimeOfDay timeOfDay { get; }
   Sprite eventLogo { get; }
   ITrophyInfo trophy { get; }
   IVictoryLaneInfo victoryLaneInfo { get; }
   string unlockKey { get; }

   /// <summary>
   /// Reports whether the event belongs to the multiplayer event set of the given type.
   /// </summary>
   bool IsPresentInMultiplayerEventSet(EventSetType t);
   /// <summary>
   /// An event of the base game, not one a DLC unlocks.
   /// </summary>
   bool IsEventFromBaseSet();
}
