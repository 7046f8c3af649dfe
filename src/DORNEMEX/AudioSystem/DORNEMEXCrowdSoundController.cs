namespace DORNEMEX.AudioSystem
{
    using System.Collections.Generic;

    /// <summary>
    /// The crowd's volume at the track (0-1), shared by every crowd noise there; a crowd noise
    /// that starts later takes the volume last set.
    /// </summary>
    public static class DORNEMEXCrowdSoundController
    {
        private static float s_volume = 1.0f;
        private static readonly List<DORNEMEXCrowdNoise> s_crowds = new List<DORNEMEXCrowdNoise>();

        public static void SetCrowdVolume(float v)
        {
            s_volume = v;
            foreach (DORNEMEXCrowdNoise c in s_crowds)
            {
                c.SetVolume(s_volume);
            }
        }

        public static float GetCrowdVolume()
        {
            return s_volume;
        }

        public static void Register(DORNEMEXCrowdNoise c)
        {
            s_crowds.Add(c);
            c.SetVolume(s_volume);
        }

        public static void Unregister(DORNEMEXCrowdNoise c)
        {
            s_crowds.Remove(c);
        }
    }
}
