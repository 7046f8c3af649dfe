namespace DORNEMEX.AudioSystem.SerializableTypes
{
    /// <summary>
    /// The engine sounds of one league's cars; the AI_ events are the lighter versions AI cars use.
    /// </summary>
    [System.Serializable]
    public class LeagueEngineSounds
    {
        [FMODUnity.EventRef] public string Engine;
        [FMODUnity.EventRef] public string AI_Engine;
        [FMODUnity.EventRef] public string Exhaust;
        [FMODUnity.EventRef] public string AI_Exhaust;
        [FMODUnity.EventRef] public string Starter;
        [FMODUnity.EventRef] public string AI_Starter;
        [FMODUnity.EventRef] public string ChaseTone;
        [FMODUnity.EventRef] public string AI_ChaseTone;
        [FMODUnity.EventRef] public string ChaseCrackle;
        [FMODUnity.EventRef] public string AI_ChaseCrackle;
    }
}
