using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.UI;

using TMPro;


using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.Screens.Multiplayer_MachLobbyViewer {
/// <summary>
/// Display data for one button. The string constructor always sets show to true and the
/// parameterless one always pairs a null title with show false, so a hidden button never carries a
/// title.
/// </summary>
public class ButtonDisplayInfo {

	public string title;
	public bool show;

	// Do show.
	public ButtonDisplayInfo(string _title) {
		title = _title;
		show = true;
	}

	// Don't show.
	public ButtonDisplayInfo() {
		title = null;
		show = false;
	}

}

public class TrackButtonInfo {
	public TrackId trackId;
	public Sprite trackLogo;
	public bool isSelected;

	/// <summary>
	/// isSelected defaults to false, so callers name only the track and logo for an unselected
	/// button.
	/// </summary>
	public TrackButtonInfo(
		TrackId id,
		Sprite logo,
		bool is_selected = false) {
		trackId = id;
		trackLogo = logo;
		isSelected = is_selected;
	}
}

/// <summary>
/// As a struct, default(CountdownDisplayInfo) has a null text and a null font, so code that reads
/// it must allow for both.
/// </summary>
public struct CountdownDisplayInfo {
	public string countdownText;
	public TMP_FontAsset countdownFont;

	//Constructer Param
	public CountdownDisplayInfo(string text, TMP_FontAsset font) {
		countdownText = text;
		countdownFont = font;
	}
}

public struct EventSettingsDisplayInfo {
	public EventId eventId;
	public TrackSettingsConfig.RaceLengthType raceLength;
	public TrackSettingsConfig.WearFactorType wearFactor;
	public bool hasDamage;

	public EventSettingsDisplayInfo(// Constructer Param
		EventId event_id,
		TrackSettingsConfig.RaceLengthType race_length,
		TrackSettingsConfig.WearFactorType wear_factor,
		bool has_damage) {

		eventId = event_id;
		raceLength = race_length;
		wearFactor = wear_factor;
		hasDamage = has_damage;
	}
}

// contains both the user's name and whether they're verified
public struct VerifiedNameInfo {
	public string name;
	public bool isVerified;

	public VerifiedNameInfo(string _name, bool is_verified) {
		name = _name;
		isVerified = is_verified;
	}
}

public struct UserUpdateData {

	public IList<DORNEMEX.GameState.INetUser> userList;
	public CryptoDLL.ChatActivity chatActivity;

	/// <summary>
	/// chat_activity defaults to null, so a user-list update can be sent without any chat activity.
	/// </summary>
	public UserUpdateData(
		IList<DORNEMEX.GameState.INetUser> user_list,
		CryptoDLL.ChatActivity chat_activity=null) {

		userList = user_list;
		chatActivity = chat_activity;
	}
}

/// <summary>
/// A bucket of information that the screen uses to inform players where they are
/// in the current session.
/// </summary>
public struct CompetitionPositionDisplayInfo {
	public DORNEMEX.GameState.TournamentClass rsClass;
	public int playerRank; // 0 is 1st, 1 is 2nd, etc.
	public int bracketSize;
	public float leaderRaceTime;
	public float lastRaceTime;

	/// <summary>
	/// All values are stored as given, with no range checks. The caller must keep playerRank
	/// zero-based, as noted on the field.
	/// </summary>
	public CompetitionPositionDisplayInfo(
			DORNEMEX.GameState.TournamentClass rs_class,
			int player_rank,
			int bracket_size,
			float leader_race_time,
			float last_race_time) {

		rsClass = rs_class;
		playerRank = player_rank;
		bracketSize = bracket_size;
		leaderRaceTime = leader_race_time;
		lastRaceTime = last_race_time;
	}

}

}
