/*
 * A ScriptableObject asset, made from the Audio menu, that only holds FMOD paths picked in the
 * inspector; nothing in it loads or plays them.
 */
namespace DORNEMEX.AudioSystem
{
    using UnityEngine;

    /// <summary>
    /// The race-day sounds that are not engine, gearbox or tires: wind, crashes, crowd and the
    /// mixing snapshots.
    /// </summary>
    [CreateAssetMenu(menuName = "Audio/Misc Sound Set")]
    public class MiscSoundSet : ScriptableObject
    {
        /// <summary>
        /// Each AI_ field follows its unprefixed twin, the same pairing the league sound sets use.
        /// </summary>
        [FMODUnity.EventRef] public string WindBuffet;
        [FMODUnity.EventRef] public string AI_WindBuffet;
        [FMODUnity.EventRef] public string WindRear;
        [FMODUnity.EventRef] public string AI_WindRear;
        [FMODUnity.EventRef] public string Suspension;
        [FMODUnity.EventRef] public string CrashSound;
        [FMODUnity.EventRef] public string AI_CrashSound;
        [FMODUnity.EventRef] public string CrowdNoise;
        [FMODUnity.EventRef] public string CabinRattle;

        /// <summary>
        /// FMOD starts snapshots as event instances to change the mix, so they use the same
        /// EventRef picker.
        /// </summary>
        [FMODUnity.EventRef] public string SlipstreamSnapshot;
        [FMODUnity.EventRef] public string AIDuckingSnapshot;
        [FMODUnity.EventRef] public string CrowdSnapshot;
        [FMODUnity.EventRef] public string BassBoostSnapshot;
    }
}
