using System;
using FMOD.Studio;
using UnityEngine;

namespace DORNEMEX.AudioSystem
{

    /// <summary>
    /// One FMOD event the game plays: it holds at most one instance at a time. DestroyInstance
    /// releases the instance without stopping it, so a sound already playing is heard to its end;
    /// call Stop first to cut it. The volume is kept across instances.
    /// </summary>
    public class DORNEMEXAudioEvent
    {
        /// <summary>
        /// ENABLED makes the instance report its start and stop through e_OnStarted and
        /// e_OnStopped (raised from the FMOD update).
        /// </summary>
        public enum CallbackMode
        {
            DISABLED,
            ENABLED,
        }

        public enum PlaybackState
        {
            Playing,
            Sustaining,
            Stopped,
            Starting,
            Stopping,
        }

        public event Action e_OnStarted;
        public event Action e_OnStopped;

        private EventInstance m_instance;
        private bool m_has_instance = false;
        private string m_path = null;
        private float m_volume = 1.0f;
        private EVENT_CALLBACK m_callback;

        public bool HasInstance
        {
            get { return m_has_instance && m_instance.isValid(); }
        }

        public string path
        {
            get { return m_path; }
        }

        public float volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                if (HasInstance)
                {
                    m_instance.setVolume(m_volume);
                }
            }
        }

        public PlaybackState playbackState
        {
            get
            {
                if (!HasInstance)
                {
                    return PlaybackState.Stopped;
                }
                PLAYBACK_STATE s;
                m_instance.getPlaybackState(out s);
                switch (s)
                {
                    case PLAYBACK_STATE.PLAYING: return PlaybackState.Playing;
                    case PLAYBACK_STATE.SUSTAINING: return PlaybackState.Sustaining;
                    case PLAYBACK_STATE.STARTING: return PlaybackState.Starting;
                    case PLAYBACK_STATE.STOPPING: return PlaybackState.Stopping;
                    default: return PlaybackState.Stopped;
                }
            }
        }

        /// <summary>
        /// True while the instance is starting, playing or sustaining.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                PlaybackState s = playbackState;
                return s == PlaybackState.Playing || s == PlaybackState.Starting || s == PlaybackState.Sustaining;
            }
        }

        /// <summary>
        /// Releases any instance held, then makes a new one of the event at path. Returns false
        /// (and holds nothing) when no loaded bank has the event.
        /// </summary>
        public bool CreateInstance(string path, CallbackMode mode)
        {
            DestroyInstance();

            EventDescription desc;
            if (FMODUnity.RuntimeManager.StudioSystem.getEvent(path, out desc) != FMOD.RESULT.OK)
            {
                return false;
            }
            desc.createInstance(out m_instance);
            m_has_instance = true;
            m_path = path;
            m_instance.setVolume(m_volume);

            if (mode == CallbackMode.ENABLED)
            {
                m_callback = cb_event;
                m_instance.setCallback(m_callback, EVENT_CALLBACK_TYPE.STARTED | EVENT_CALLBACK_TYPE.STOPPED);
            }
            return true;
        }

        public void DestroyInstance()
        {
            if (HasInstance)
            {
                m_instance.release();
            }
            m_has_instance = false;
            m_path = null;
        }

        public void Play()
        {
            if (HasInstance)
            {
                m_instance.start();
            }
        }

        public void PlayAt(Vector3 position)
        {
            if (HasInstance)
            {
                FMOD.ATTRIBUTES_3D a = new FMOD.ATTRIBUTES_3D();
                a.position.x = position.x;
                a.position.y = position.y;
                a.position.z = position.z;
                a.forward.z = 1.0f;
                a.up.y = 1.0f;
                m_instance.set3DAttributes(a);
                m_instance.start();
            }
        }

        /// <summary>
        /// Stops at once when immediate, else lets the event fade out as it was authored.
        /// </summary>
        public void Stop(bool immediate)
        {
            if (HasInstance)
            {
                m_instance.stop(immediate ? STOP_MODE.IMMEDIATE : STOP_MODE.ALLOWFADEOUT);
            }
        }

        public void Pause(bool paused)
        {
            if (HasInstance)
            {
                m_instance.setPaused(paused);
            }
        }

        public void SetParameter(string name, float value)
        {
            if (HasInstance)
            {
                m_instance.setParameterByName(name, value);
            }
        }

        private FMOD.RESULT cb_event(EVENT_CALLBACK_TYPE type, IntPtr instance, IntPtr parameters)
        {
            if (type == EVENT_CALLBACK_TYPE.STARTED && e_OnStarted != null)
            {
                e_OnStarted();
            }
            else if (type == EVENT_CALLBACK_TYPE.STOPPED && e_OnStopped != null)
            {
                e_OnStopped();
            }
            return FMOD.RESULT.OK;
        }
    }
}
