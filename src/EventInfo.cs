/*
 * Asset describing one race event. It holds lap counts for heat, B main, A main and three stage
 * ends, and separate lighting for practice, qualifying and each stage. It also holds presentation
 * assets, the track, the trophy, the victory lane and membership flags for multiplayer event sets.
 * Properties return the serialized fields unchanged through IEventInfo, except id and resourceId,
 * which read the assigned EventIdAsset. EventSet filters a master list with
 * IsPresentInMultiplayerEventSet, and the unlock key separates base events from unlockable ones.
 */
using UnityEngine;
using DORNEMEX;
using EventData = DORNEMEX.EventData;

[System.Serializable]
public class EventInfo : ScriptableObject, IEventInfo {
	/// <summary>
	/// Both id and resourceId read through this asset, so each event asset needs one assigned.
	/// </summary>
	[SerializeField] EventIdAsset _id_asset;
	[SerializeField] string _eventName;
	[SerializeField] int _heatLaps;
	[SerializeField] int _bMainLaps;
	[SerializeField] int _aMainLaps;
	[SerializeField] int _stage1EndLap;
	[SerializeField] int _stage2EndLap;
	[SerializeField] int _stage3EndLap;
	[SerializeField] EventData.TimeOfDay _timeOfDay;
	[SerializeField] int _sortValue;
	[SerializeField] int _winningsValue;

	/// <summary>
	/// Each session (practice, qualifying and the three stages) has its own hour, sky index and sun
	/// override vector, which are returned as stored.
	/// </summary>
	[SerializeField] float _practiceHour;
	[SerializeField] int _practiceSkyIdx;
	[SerializeField] Vector3 _practiceSunOverride;

	[SerializeField] float _qualifyHour;
	[SerializeField] int _qualifySkyIdx;
	[SerializeField] Vector3 _qualifySunOverride;

	[SerializeField] float _stage1Hour;
	[SerializeField] int _stage1SkyIdx;
	[SerializeField] Vector3 _stage1SunOverride;

	[SerializeField] float _stage2Hour;
	[SerializeField] int _stage2SkyIdx;
	[SerializeField] Vector3 _stage2SunOverride;

	[SerializeField] float _stage3Hour;
	[SerializeField] int _stage3SkyIdx;
	[SerializeField] Vector3 _stage3SunOverride;

	[SerializeField] int _eventSignageIdx;
	[SerializeField] Sprite _eventLogo;
	[SerializeField] TrackInfo _track;
	[SerializeField] TrophyInfo _trophy;
	[SerializeField] VictoryLaneInfo _victoryLaneInfo;

	/// <summary>
	/// Each flag is read only by IsPresentInMultiplayerEventSet for its matching set type;
	/// SINGLE_TRACK and TWENTYTHREE_TRACK have no flag.
	/// </summary>
	[SerializeField] bool _multiplayerEventSet_SIX_TRACK;
	[SerializeField] bool _multiplayerEventSet_TWELVE_TRACK;
	[SerializeField] bool _multiplayerEventSet_SHORT_TRACK;
	[SerializeField] bool _multiplayerEventSet_SPEEDWAY;
	[SerializeField] bool _multiplayerEventSet_SUPERSPEEDWAY;
	[SerializeField] bool _multiplayerEventSet_ROADCOURSE;
	/// <summary>
	/// A null or empty key marks the event as part of the base set, as IsEventFromBaseSet checks.
	/// </summary>
	[SerializeField] string _unlockKey;

	public EventInfo() {
	}

	/// <summary>
	/// String form of the id held by the id asset.
	/// </summary>
	public string resourceId { get { return _id_asset.id.ToString(); } }

	public ITrackInfo track { get { return _track; } }
	public string eventName { get { return _eventName; } }
	public int heatLaps { get { return _heatLaps; } }
	public int bMainLaps { get { return _bMainLaps; } }
	public int aMainLaps { get { return _aMainLaps; } }
	public int stage1EndLap { get { return _stage1EndLap; } }
	public int stage2EndLap { get { return _stage2EndLap; } }
	public int stage3EndLap { get { return _stage3EndLap; } }
	public int sortValue { get { return _sortValue; } }
	public int winningsValue { get { return _winningsValue; } }
	public float practiceHour { get { return _practiceHour; } }
	public int practiceSkyIdx { get { return _practiceSkyIdx; } }
	public Vector3 practiceSunOverride { get { return _practiceSunOverride; } }
	public float qualifyHour { get { return _qualifyHour; } }
	public int qualifySkyIdx { get { return _qualifySkyIdx; } }
	public Vector3 qualifySunOverride { get { return _qualifySunOverride; } }
	public float stage1Hour { get { return _stage1Hour; } }
	public int stage1SkyIdx { get { return _stage1SkyIdx; } }
	public Vector3 stage1SunOverride { get { return _stage1SunOverride; } }
	public float stage2Hour { get { return _stage2Hour; } }
	public int stage2SkyIdx { get { return _stage2SkyIdx; } }
	public Vector3 stage2SunOverride { get { return _stage2SunOverride; } }
	public float stage3Hour { get { return _stage3Hour; } }
	public int stage3SkyIdx { get { return _stage3SkyIdx; } }
	public Vector3 stage3SunOverride { get { return _stage3SunOverride; } }
	public int eventSignageIdx { get { return _eventSignageIdx; } }
	public EventData.TimeOfDay timeOfDay { get { return _timeOfDay; } }
	public Sprite eventLogo { get { return _eventLogo; } }
	public ITrophyInfo trophy { get { return _trophy; } }
	public IVictoryLaneInfo victoryLaneInfo { get { return _victoryLaneInfo; } }
	public string unlockKey { get { return _unlockKey; } }

	public EventId id { get { return _id_asset.id; } }

	public bool IsEventFromBaseSet() {
		return string.IsNullOrEmpty( _unlockKey );
	}

	/// <summary>
	/// Explicit interface member, so it is reachable only through an IEventInfo reference, as
	/// EventSet uses it. SINGLE_TRACK and TWENTYTHREE_TRACK include every event, other known types
	/// follow their flag, and unknown types give false. An event with only the speedway flag ticked
	/// appears in the single-track, twenty-three-track and speedway sets.
	/// </summary>
	bool IEventInfo.IsPresentInMultiplayerEventSet( EventSetType t ) {
		switch ( t ) {
			case EventSetType.SINGLE_TRACK:
				return true;
			case EventSetType.SIX_TRACK:
				return _multiplayerEventSet_SIX_TRACK;
			case EventSetType.TWELVE_TRACK:
				return _multiplayerEventSet_TWELVE_TRACK;
			case EventSetType.TWENTYTHREE_TRACK:
				return true;
			case EventSetType.SHORT_TRACK:
				return _multiplayerEventSet_SHORT_TRACK;
			case EventSetType.SPEEDWAY:
				return _multiplayerEventSet_SPEEDWAY;
			case EventSetType.SUPERSPEEDWAY:
				return _multiplayerEventSet_SUPERSPEEDWAY;
			case EventSetType.ROADCOURSE:
				return _multiplayerEventSet_ROADCOURSE;
			default:
				return false;
		}
	}
}
