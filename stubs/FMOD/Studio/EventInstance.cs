// Stand-in for the FMOD Studio API: one playing (or ready) copy of an event. A released instance
// is dropped once it has stopped, so a one-shot plays to its end.
namespace FMOD.Studio
{
    public struct EventInstance
    {
        readonly InstanceModel m_model;

        internal EventInstance(InstanceModel m) { m_model = m; }

        public bool isValid() { return m_model != null && !m_model.destroyed; }

        RESULT check()
        {
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT start()
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_model.Start();
            return RESULT.OK;
        }

        /// <summary>
        /// Either mode stops at once here; FMOD's ALLOWFADEOUT fades out through STOPPING.
        /// </summary>
        public RESULT stop(STOP_MODE mode)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_model.Stop(mode);
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_model.released = true;
            if (m_model.state == PLAYBACK_STATE.STOPPED)
            {
                System.s_instances.Remove(m_model);
                m_model.destroyed = true;
            }
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = isValid() ? m_model.state : PLAYBACK_STATE.STOPPED;
            return check();
        }

        public RESULT setPaused(bool paused)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_model.SetPaused(paused);
            return RESULT.OK;
        }

        public RESULT setVolume(float volume)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_model.changed |= m_model.volume != volume;
            m_model.volume = volume;
            return RESULT.OK;
        }

        /// <summary>
        /// ignoreseekspeed is ignored here; in FMOD, true sets the value at once, skipping the
        /// parameter's seek speed.
        /// </summary>
        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            float old;
            m_model.changed |= !m_model.parameters.TryGetValue(name, out old) || old != value;
            m_model.parameters[name] = value;
            return RESULT.OK;
        }

        /// <summary>
        /// Only the handle is checked here; FMOD places the instance's sound with these attributes.
        /// </summary>
        public RESULT set3DAttributes(ATTRIBUTES_3D attributes)
        {
            return check();
        }

        public RESULT setCallback(EVENT_CALLBACK callback, EVENT_CALLBACK_TYPE callbackmask = EVENT_CALLBACK_TYPE.ALL)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            m_model.callback = callback;
            m_model.callback_mask = callbackmask;
            return RESULT.OK;
        }

    }
}
