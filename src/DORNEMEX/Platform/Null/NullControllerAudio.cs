using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;

namespace DORNEMEX.Platform.Null
{
    /// <summary>
    /// For platforms whose controllers have no speaker: all sound plays on the speakers.
    /// </summary>
    public class NullControllerAudio : IPlatformControllerAudio
    {
        public Settings.SpeakerOutput GetCaps()
        {
            return Settings.SpeakerOutput.SPEAKERS;
        }

        public void RouteMixerToSpeakers(Mixer m)
        {
        }

        public void RouteMixerToController(Mixer m)
        {
        }

        public void RouteMixerToHeadphones(Mixer m)
        {
        }
    }
}
