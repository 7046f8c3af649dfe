/*
 * Shows a pop-up with the title and artist of each newly started song. Start hooks the music
 * player's song-started event and calls the handler once for a song that is already playing. The
 * handler checks the global gates, fills the labels and restarts the display coroutine, which
 * waits out any jingle and a delay before playing the on and off animations. On PC, while music
 * plays, Update keeps the first child's size matched either to the fixed frontend resolution or to
 * this object's own size.
 */
using System.Collections;
using DORNEMEX.Types;
using DORNEMEX.UI;
using DORNEMEX.AudioSystem;
using TMPro;
using UnityEngine;

public class MusicPlayerNotification : MonoPersistentSingleton<MusicPlayerNotification>
{
	[SerializeField]
	private GameObject m_frontend_ui = null;

	[SerializeField]
	private float m_display_time = 3f;
	[SerializeField]
	private float m_wait_time    = 3.5f;

	[SerializeField]
	private GameObject m_widget = null;

	[SerializeField]
	private TextMeshProUGUI m_track_name = null;
	[SerializeField]
	private TextMeshProUGUI m_artist_name = null;

	private Animator m_anim;

	private float m_prev_screen_x;
	private float m_prev_screen_y;

	/// <summary>
	/// True whenever a JalvoTixMaster instance is found.
	/// </summary>
	private static bool are_we_at_track()
	{
		if (JalvoTixMaster.TryGlobal() != null) return true;

		return false;
	}

	private static bool enable_music_notifications() {
		return false;
	}

	/// <summary>
	/// Every gate must pass: enable_music_notifications, not a LAN kiosk client or lobby observer,
	/// spectator UI not hidden, music volume above zero, and not at the track.
	/// </summary>
	private static bool allow_music_notifications()
	{
		if (enable_music_notifications() == false) return false;

		bool is_lan_kiosk_client        = DORNEMEX.PlatformProxy.platformFeatures.GetCommandLineParams().IsLANKioskClient() || DORNEMEX.PlatformProxy.platformFeatures.GetCommandLineParams().IsLANKioskLobbyObserver();
		bool is_music_volume_greater_0  = DORNEMEX.GameState.GSProxy.playerState.GetSettingsData().musicVolume > 0;
		bool are_we_at_track            = MusicPlayerNotification.are_we_at_track();

		return is_lan_kiosk_client == false
			&& DORNEMEX.PlatformProxy.platformFeatures.GetCommandLineParams().ShouldHideSpectatorUI() == false
			&& is_music_volume_greater_0 == true
			&& are_we_at_track == false;
	}

	private void Start()
	{
		m_anim = m_widget.GetComponentInChildren<Animator>();
		DORNEMEXAudio.musicPlayer.SongStartedEvent += cb_song_started_event;

		cb_song_started_event();
	}

	private void Update()
	{
		var platform = DORNEMEX.PlatformProxy.platformFeatures.GetPlatformType();
		if (platform.isPC && DORNEMEXAudio.musicPlayer.IsPlaying())
		{
			set_rect_size();
		}
	}

	private void cb_song_started_event()
	{
		if (allow_music_notifications() == false) return;
		if (this.gameObject.activeInHierarchy == false) return;

		// Cancels any running sequence, so a song that starts during a display restarts the timing
		// from the beginning.
		StopAllCoroutines();

		DORNEMEXMusicPlayer.MusicInfo song_info = DORNEMEXAudio.musicPlayer.GetCurrentMusicInfo();

		m_track_name.text  = song_info.song_title;
		m_artist_name.text = song_info.artist;

		StartCoroutine(do_animation());
	}

	private IEnumerator do_animation()
	{
		while (DORNEMEXAudio.jinglePlayer.IsPlaying())
		{
			yield return null;
		}

		yield return new WaitForSeconds(m_wait_time);

		// Skips the pop-up if the music stopped during the wait.
		if (DORNEMEXAudio.musicPlayer.IsPlaying() == false)
		{
			yield break;
		}

		m_anim.Play("TransitionOn", 0);
		yield return new WaitForSeconds(m_display_time);
		m_anim.Play("TransitionOff", 0);
	}

	private void set_rect_size()
	{
		RectTransform rect_trans = GetComponent<RectTransform>();	// Will resize this rect.
		RectTransform child_rect = transform.GetChild(0).GetComponent<RectTransform>();	// Grab the first child.

		const float frontend_x = 1920f;
		const float frontend_y = 1080f;
		float       screen_x   = frontend_x;
		float       screen_y   = frontend_y;

		// While the frontend UI is active, the fixed 1920 by 1080 size is used; otherwise this
		// object's own size is copied.
		if (m_frontend_ui.activeInHierarchy == false)
		{
			screen_x = rect_trans.sizeDelta.x;
			screen_y = rect_trans.sizeDelta.y;
		}

		// The child is resized only when the size changes, so the per-frame calls write nothing
		// while it stays the same.
		if (Mathf.Approximately(screen_x, m_prev_screen_x) == false || Mathf.Approximately(screen_y, m_prev_screen_y) == false)
		{
			m_prev_screen_x = screen_x;
			m_prev_screen_y = screen_y;
			child_rect.sizeDelta = new Vector2(m_prev_screen_x, m_prev_screen_y);
		}
	}
}
