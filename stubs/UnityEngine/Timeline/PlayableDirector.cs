// Stand-in for the Unity engine: UnityEngine.Playables.PlayableDirector. It keeps its asset, the
// object bound to each track and its play time; time advances with the frame while playing.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        [SerializeField]
        PlayableAsset m_playable_asset;

        readonly Dictionary<Object, Object> m_bindings = new Dictionary<Object, Object>();

        public PlayableAsset playableAsset
        {
            get { return m_playable_asset; }
            set { m_playable_asset = value; }
        }

        public double time { get; set; }
        public double duration { get { return m_playable_asset != null ? m_playable_asset.duration : 0.0; } }
        public PlayState state { get; private set; }

        public void SetGenericBinding(Object key, Object value)
        {
            if (key == null)
            {
                return;
            }
            if (value == null)
            {
                m_bindings.Remove(key);
            }
            else
            {
                m_bindings[key] = value;
            }
        }

        public Object GetGenericBinding(Object key)
        {
            return key != null && m_bindings.TryGetValue(key, out Object v) ? v : null;
        }

        public void Play()
        {
            state = PlayState.Playing;
        }

        public void Pause() { state = PlayState.Paused; }

        public void Stop()
        {
            state = PlayState.Paused;
            time = 0.0;
        }

        /// <summary>
        /// Evaluate does nothing, and no track ever acts on its bound objects; in Unity, Evaluate
        /// applies the timeline to them at the current time.
        /// </summary>
        public void Evaluate() { }

        void Update()
        {
            if (state == PlayState.Playing)
            {
                time += Time.deltaTime;
                if (time >= duration)
                {
                    Stop();
                }
            }
        }
    }
}
