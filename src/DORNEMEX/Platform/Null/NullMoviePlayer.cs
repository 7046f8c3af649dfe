using System.Collections;
using UnityEngine;

namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// The movie player of a run with no picture: it has no movies, and a movie asked for anyway
    /// is over as soon as it starts.
    /// </summary>
    public class NullMoviePlayer : IPlatMoviePlayer
    {
        private class NullMovieRenderer : IPlatMovieRenderer
        {
            IEnumerator IPlatMovieRenderer.InitiatePlayback() { yield break; }

            void IPlatMovieRenderer.Stop() { }

            void IPlatMovieRenderer.Pause() { }

            void IPlatMovieRenderer.Unpause() { }

            bool IPlatMovieRenderer.IsPlaying() { return false; }

            void IPlatMovieRenderer.SyncTime(double time) { }

            Texture IPlatMovieRenderer.GetInternalTexture() { return null; }
        }

        IPlatMovieRenderer IPlatMoviePlayer.CreateMovieRenderer(string movie_name, RenderTexture target, PlatMoviePlaybackFlags flags)
        {
            return new NullMovieRenderer();
        }

        void IPlatMoviePlayer.DestroyMovieRenderer(IPlatMovieRenderer mr)
        {
        }

        bool IPlatMoviePlayer.DoesMovieExist(string name)
        {
            return false;
        }
    }
}
