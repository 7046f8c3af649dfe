/*
 * Plays named movies from Resources through Unity's VideoPlayer. CreateMovieRenderer builds a
 * MovieRenderer that owns one persistent GameObject with its own player; callers drive it through
 * InitiatePlayback, Pause, Unpause, SyncTime and Stop, then hand it to DestroyMovieRenderer.
 * Frames go into the caller's render texture or into one the renderer makes, and
 * GetInternalTexture returns whichever it is.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

namespace DORNEMEX
{
    /// <summary>
    /// Movies through the engine's video player: a movie is the VideoClip at the resource path
    /// MOVIE_FOLDER + name, drawn into a render texture.
    /// </summary>
    public class UnityPlatformMoviePlayer : IPlatMoviePlayer
    {
        public const string MOVIE_FOLDER = "Movies/";

        /// <summary>
        /// Size of the render texture made when the caller passes none; it is created with no depth
        /// buffer.
        /// </summary>
        public const int DEFAULT_WIDTH = 1920;
        public const int DEFAULT_HEIGHT = 1080;

        /// <summary>
        /// One movie on its own object's video player.
        /// </summary>
        private class MovieRenderer : IPlatMovieRenderer
        {
            private readonly GameObject m_object;
            private readonly VideoPlayer m_player;

            public MovieRenderer(string movie_name, RenderTexture target, PlatMoviePlaybackFlags flags)
            {
                m_object = new GameObject("Movie " + movie_name);
                // DontDestroyOnLoad keeps the player through scene loads, so only Destroy removes
                // it.
                Object.DontDestroyOnLoad(m_object);
                m_player = m_object.AddComponent<VideoPlayer>();
                m_player.playOnAwake = false;
                m_player.clip = Resources.Load<VideoClip>(MOVIE_FOLDER + movie_name);
                // LOOP is one bit of flags: with LOOP set, alongside any others, the clip loops;
                // with no flags it plays once.
                m_player.isLooping = (flags & PlatMoviePlaybackFlags.LOOP) != 0;
                m_player.renderMode = VideoRenderMode.RenderTexture;
                m_player.targetTexture = target != null ? target : new RenderTexture(DEFAULT_WIDTH, DEFAULT_HEIGHT, 0);
            }

            IEnumerator IPlatMovieRenderer.InitiatePlayback()
            {
                m_player.Prepare();
                // A movie that can't be prepared ends here without playing.
                if (!m_player.isPrepared)
                {
                    yield break;
                }
                m_player.Play();
            }

            void IPlatMovieRenderer.Stop() { m_player.Stop(); }

            void IPlatMovieRenderer.Pause() { m_player.Pause(); }

            /// <summary>
            /// Play after Pause carries on from the paused point.
            /// </summary>
            void IPlatMovieRenderer.Unpause() { m_player.Play(); }

            bool IPlatMovieRenderer.IsPlaying() { return m_player.isPlaying; }

            void IPlatMovieRenderer.SyncTime(double time) { m_player.time = time; }

            Texture IPlatMovieRenderer.GetInternalTexture() { return m_player.targetTexture; }

            public void Destroy()
            {
                m_player.Stop();
                Object.Destroy(m_object);
            }
        }

        IPlatMovieRenderer IPlatMoviePlayer.CreateMovieRenderer(string movie_name, RenderTexture target, PlatMoviePlaybackFlags flags)
        {
            return new MovieRenderer(movie_name, target, flags);
        }

        /// <summary>
        /// mr must come from CreateMovieRenderer here; any other IPlatMovieRenderer fails the cast.
        /// </summary>
        void IPlatMoviePlayer.DestroyMovieRenderer(IPlatMovieRenderer mr)
        {
            ((MovieRenderer)mr).Destroy();
        }

        /// <summary>
        /// Loads the clip just to test for it; Resources.Load gives null for a missing path.
        /// </summary>
        bool IPlatMoviePlayer.DoesMovieExist(string name)
        {
            return Resources.Load<VideoClip>(MOVIE_FOLDER + name) != null;
        }
    }
}
