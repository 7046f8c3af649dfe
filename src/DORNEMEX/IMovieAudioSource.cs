/*
 * Controls a movie's audio: play, stop, pause, time and playing queries; it is disposable.
 */
using System;

namespace DORNEMEX
{
	public interface IMovieAudioSource : IDisposable
	{
		void Play();

		void Stop();

		void Pause();

		double GetTime();

		bool IsPlaying();
	}
}
