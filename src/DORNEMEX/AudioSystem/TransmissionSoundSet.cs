namespace DORNEMEX.AudioSystem
{
    using DORNEMEX.AudioSystem.SerializableTypes;
    using UnityEngine;

    /// <summary>
    /// Gearbox sounds: LeagueSounds holds one entry per LeagueType, in the enum's order.
    /// </summary>
    [CreateAssetMenu(menuName = "Audio/Transmission Sound Set")]
    public class TransmissionSoundSet : ScriptableObject
    {
        public LeagueTransmissionSounds[] LeagueSounds;
    }
}
