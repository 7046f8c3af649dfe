using System;
using System.Collections;
using UnityEngine;

namespace DORNEMEX
{
	/// flagset properties.
	[Flags]
	public enum PlatMoviePlaybackFlags
    {
		/// <summary>
		/// none.
		/// </summary>
        NONE = 0,

		/// <summary>
		/// loop.
		/// </summary>
        LOOP = 1,

		/// <summary>
		/// has external audio.
		/// </summary>
        HAS_EXTERNAL_AUDIO = 2,
    }

	/// <summary>
	/// plat movie player, a static bottleneck.
	/// </summary>
    public interface IPlatMoviePlayer
    {
		/// <summary>
		/// creates the movie renderer.  Before calling *init*.
		/// </summary>
		/// <returns>the movie renderer.</returns>
		/// <param name="movie_name">movie name.</param>
		/// <param name="target">target, where to render.</param>
		/// <param name="flags">movie flags.</param>
        IPlatMovieRenderer CreateMovieRenderer(string movie_name, RenderTexture target, PlatMoviePlaybackFlags flags);
		
		/// <summary>
		/// destroy movie renderer.
		/// </summary>
		/// <param name="mr">movie renderer you are destroying.</param>
		void DestroyMovieRenderer(IPlatMovieRenderer mr);
		
		/// <summary>
		/// determines whether this intances movie exists the specified name.
		/// </summary>
		/// <returns><c>true</c> if this instance does movie exists the specified name; otherwise, <c>false</c>.</returns>
		/// <param name="name">Name.</param>
		bool DoesMovieExist(string name);
    }

	/// <summary>
	/// plat movie renderer.
	/// </summary>
    public interface IPlatMovieRenderer
    {
		/// <summary>
		/// movie renderers are pooled, before playback you have to wait through the init.
		/// </summary>
		/// <returns>itr.</returns>
        IEnumerator InitiatePlayback();

		/// <summary>
		/// Stop movie playback.
		/// </summary>
        void Stop();

		/// <summary>
		/// Pause movie playback
		/// </summary>
		void Pause();
		
		/// <summary>
		/// unpause movie playback.
		/// </summary>
		void Unpause();

		/// <summary>
		/// determines whether this instance is playing.
		/// </summary>
		/// <returns><c>true</c> if this instance is playing; otherwise, <c>false</c>.</returns>
		bool IsPlaying();

		/// <summary>
		/// Syncs the time.
		/// </summary>
		/// <param name="time">Time.</param>
		void SyncTime(double time);

		/// <summary>
		/// Gets the internal texture.
		/// </summary>
		/// <returns>The internal texture.</returns>
        Texture GetInternalTexture();
    }
}
