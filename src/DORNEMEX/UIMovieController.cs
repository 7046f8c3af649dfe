/*
 * Wraps an IUIMoviePlayer supplied through SetPlayer and plays the serialized movie name on it as
 * a looping coroutine. Disabling the object ends playback at once, while StopMovie returns the
 * player's gradual kill coroutine.
 */
using System.Collections;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.UI;

namespace DORNEMEX
{
	public class UIMovieController : MonoBehaviour
	{
		[SerializeField] private string m_movieName;
		private IUIMoviePlayer m_player;

		private IEnumerator play()
		{
			return m_player.PlayMovie( m_movieName, MoviePlayer.PlaybackFlags.LOOPING );
		}

		/// <summary>
		/// m_player is used without a null check, so SetPlayer must run before the object is
		/// disabled.
		/// </summary>
		private void OnDisable()
		{
			m_player.TerminatePlaybackImmediately();
		}


		//-------------------------------------------------------------------------

		public void SetPlayer( IUIMoviePlayer p ) { m_player = p; }
		public void PlayMovie() { StartCoroutine( play() ); }
		public IEnumerator StopMovie() { return m_player.KillPlayback(); }
		public Material GetMovieMaterial() { return m_player.GetMovieMaterial(); }
		public bool IsPlaying() { return m_player.IsPlaying(); }
	}
}
