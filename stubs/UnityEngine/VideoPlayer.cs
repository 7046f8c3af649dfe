// Stand-in for the Unity engine: UnityEngine.Video.VideoPlayer. Nothing is decoded: a clip
// "plays" for its length in game time (its frame count at its frame rate) and then ends, or
// starts over when looping. It reports to the log when a clip starts and ends. (A MonoBehaviour
// here, so the player loop moves it on each frame.)
namespace UnityEngine.Video
{
    public enum VideoRenderMode
    {
        CameraFarPlane,
        CameraNearPlane,
        RenderTexture,
        MaterialOverride,
        APIOnly
    }

    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; }

        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        /// <summary>Seconds into the clip.</summary>
        public double time { get; set; }

        public long frame { get { return clip == null ? 0 : (long)(time * clip.frameRate); } }

        public ulong frameCount { get { return clip == null ? 0 : clip.frameCount; } }

        public Texture texture { get { return isPrepared ? targetTexture : null; } }

        public void Prepare()
        {
            isPrepared = clip != null;
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            isPrepared = true;
            if (!isPlaying)
            {
                Debug.Log(string.Format("[Video] play {0} ({1} frames)", clip.name, clip.frameCount));
            }
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                isPaused = true;
            }
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
            time = 0.0;
        }

        /// <summary>Moves the clip on by the frame's time; at its end it loops or stops.</summary>
        void Update()
        {
            if (!isPlaying || isPaused)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= clip.length)
            {
                if (loopPointReached != null)
                {
                    loopPointReached(this);
                }
                if (isLooping)
                {
                    time = clip.length > 0.0 ? time % clip.length : 0.0;
                }
                else
                {
                    Debug.Log("[Video] end " + clip.name);
                    isPlaying = false;
                    time = 0.0;
                }
            }
        }
    }
}
