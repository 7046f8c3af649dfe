namespace DORNEMEX.AudioSystem
{
    using DORNEMEX.AudioSystem.SerializableTypes;
    using UnityEngine;

    /// <summary>
    /// Engine sounds: LeagueSounds holds one entry per LeagueType, in the enum's order, and the
    /// snapshots apply to every league.
    /// </summary>
    [CreateAssetMenu(menuName = "Audio/Engine Sound Set")]
    public class EngineSoundSet : ScriptableObject
    {
        public LeagueEngineSounds[] LeagueSounds;

        [FMODUnity.EventRef] public string CockpitSnapshot;
        [FMODUnity.EventRef] public string CockpitOpenSnapshot;
        [FMODUnity.EventRef] public string LeftWallSnapshot;
        [FMODUnity.EventRef] public string RightWallSnapshot;
        [FMODUnity.EventRef] public string WallReverbSnapshot;
    }
}
