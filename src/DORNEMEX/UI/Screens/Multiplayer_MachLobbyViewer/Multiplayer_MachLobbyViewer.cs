using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.UI;

using TMPro;


using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.ElementControllers.MachElementControllers;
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

/// <summary>
/// A lobby as its users wait in it: its host, the next race's track and settings, the users
/// with their rolling season points, a status line (what the lobby waits for) and the host's
/// start and settings buttons.
/// </summary>
public class Multiplayer_MachLobbyViewer : AMachScreen {
	[SerializeField]
	private TextMeshProUGUI m_host_text;
	[SerializeField]
	private TextMeshProUGUI m_track_text;
	[SerializeField]
	private TextMeshProUGUI m_settings_text;
	[SerializeField]
	private MultiplayerEntryListVerticalMenuController m_entry_list;
	[SerializeField]
	private TextMeshProUGUI m_status_text;
	[SerializeField]
	private GameObject m_start_button;
	[SerializeField]
	private TextMeshProUGUI m_start_button_text;
	[SerializeField]
	private GameObject m_settings_button;
	[SerializeField]
	private TextMeshProUGUI m_settings_button_text;

	protected override void mach_init() {
		m_msg_handler_registry.RegisterImmediateAction<VerifiedNameInfo>("SetHost", set_host);
		m_msg_handler_registry.RegisterImmediateAction<EventSettingsDisplayInfo>("SetEventSettings", set_event_settings);
		m_msg_handler_registry.RegisterImmediateAction<UserUpdateData>("UpdateUsers", update_users);
		m_msg_handler_registry.RegisterImmediateAction<CountdownDisplayInfo>("SetCountdown", set_countdown);
		m_msg_handler_registry.RegisterImmediateAction<ButtonDisplayInfo>("SetStartButton", set_start_button);
		m_msg_handler_registry.RegisterImmediateAction<ButtonDisplayInfo>("SetSettingsButton", set_settings_button);
		m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_entry_list.SelectUp);
		m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_entry_list.SelectDown);
	}

	private void set_host(VerifiedNameInfo host) {
		m_host_text.SetText(host.name + "'s Lobby", host.isVerified);
	}

	/// <summary>
	/// An event the game data does not hold shows no track.
	/// </summary>
	private void set_event_settings(EventSettingsDisplayInfo info) {
		IEventInfo event_info = info.eventId != EventId.NONE_EVENT_ID ? DORNEMEX.GameState.EventListUtil.GetEventInfo(info.eventId) : null;
		m_track_text.text = event_info != null ? event_info.track.trackName : string.Empty;
		m_settings_text.text = string.Format("Race length {0}, tire wear {1}, damage {2}",
			TrackSettingsConfig.GetRaceLengthInfo(info.raceLength).displayText,
			TrackSettingsConfig.GetWearFactorInfo(info.wearFactor).displayText,
			DORNEMEX.Utility.MultiplayerUtil.DAMAGE_LABELS[info.hasDamage ? 1 : 0]);
	}

	/// <summary>
	/// One row a user, in the lobby's order; the selected user stays selected while still in
	/// the lobby. A user talks in voice chat when the chat activity names them.
	/// </summary>
	private void update_users(UserUpdateData data) {
		List<MultiplayerEntryListDataElement> rows = new List<MultiplayerEntryListDataElement>();
		string previous = m_entry_list.GetSelectableElementCount() > 0 ? m_entry_list.GetCurrentSelectedID() : null;
		string selected = null;
		for (int i = 0; i < data.userList.Count; ++i) {
			DORNEMEX.GameState.INetUser user = data.userList[i];
			MultiplayerEntryListDataElement row = new MultiplayerEntryListDataElement();
			row.id = user.userId;
			row.name = user.name;
			row.position = i;
			row.rollingPoints = user.rollingPoints;
			row.hasChat = data.chatActivity != null && data.chatActivity.talkingUserIds.Contains(user.userId);
			rows.Add(row);
			if (selected == null || row.id == previous) {
				selected = row.id;
			}
		}
		m_entry_list.Initialize(rows, selected, m_anim_system);
	}

	private void set_countdown(CountdownDisplayInfo info) {
		m_status_text.text = info.countdownText;
		if (info.countdownFont != null) {
			m_status_text.font = info.countdownFont;
		}
	}

	private void set_start_button(ButtonDisplayInfo info) {
		set_button(m_start_button, m_start_button_text, info);
	}

	private void set_settings_button(ButtonDisplayInfo info) {
		set_button(m_settings_button, m_settings_button_text, info);
	}

	private static void set_button(GameObject button, TextMeshProUGUI text, ButtonDisplayInfo info) {
		button.SetActive(info.show);
		if (info.show) {
			text.text = info.title;
		}
	}
}

}
