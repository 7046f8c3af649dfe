using UnityEngine;
using System.Collections;

namespace DORNEMEX {
	public interface IUIMoviePlayer {

		// gets called too make a unity object for the renderer to display a movie with this texture material
		// canvas might actually get a shader by name...
		Material GetMovieMaterial();

		// calls down into the platform specific movie creation function
		IEnumerator PlayMovie(string name, MoviePlayer.PlaybackFlags flags);

		/// <summary>
		/// Coroutine that ends playback and waits for it to stop; TerminatePlaybackImmediately
		/// stops without waiting.
		/// </summary>
		IEnumerator KillPlayback();

		void TerminatePlaybackImmediately();

		/// <summary>
		/// True while the movie is playing.
		/// </summary>
		bool IsPlaying();
	}
}
