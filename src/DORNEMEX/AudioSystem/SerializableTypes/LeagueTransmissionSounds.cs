namespace DORNEMEX.AudioSystem.SerializableTypes
{
    /// <summary>
    /// The gearbox sounds of one league's cars; the AI_ events are the ones AI cars use.
    /// </summary>
    [System.Serializable]
    public class LeagueTransmissionSounds
    {
        [FMODUnity.EventRef] public string Trans_In;
        [FMODUnity.EventRef] public string AI_Trans_In;
        [FMODUnity.EventRef] public string Trans_Out;
        [FMODUnity.EventRef] public string AI_Trans_Out;
        [FMODUnity.EventRef] public string Shift;
        [FMODUnity.EventRef] public string AI_Shift;
    }
}
