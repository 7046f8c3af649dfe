using System;
using System.Collections;
using UnityEngine;

namespace DORNEMEX
{
	public interface IMovieInstance : IDisposable
	{
		// loads movie file into memory
		void Create();

		// start playing the movie,
		// but this does not wait for a "playing" event.
		// instead it plays until either AppExited event occurs or MoviePlaybackControl
		// requests a shutdown (by a press to enter, escape, whatevs) via a message
		// do not destroy this until the two conditions are met.
		IEnumerator Play();

		/// <summary>
		/// The callback lets the caller react once playback starts.
		/// </summary>
		IEnumerator Play( Action on_play_cb );

		// as above, terminate playback in a safe way
		void Stop ();

		/// <summary>
		/// Pauses the movie.
		/// </summary>
		void Pause();

		/// <summary>
		/// Polling this is one way to see playback end.
		/// </summary>
		bool IsPlaying();

		// once platform interface loads a movie into memory,
		// delay...
		Texture GetInternalTexture ();
	}
}
