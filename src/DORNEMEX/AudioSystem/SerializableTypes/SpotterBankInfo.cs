namespace DORNEMEX.AudioSystem.SerializableTypes
{
    /// <summary>
    /// One spotter voice pack: its phrases are the events under the spotter prefix plus id, kept
    /// in the FMOD bank Bank. A pack sold as DLC is offered only once its unlock key is unlocked.
    /// </summary>
    [System.Serializable]
    public class SpotterBankInfo
    {
        public string id;
        public string FriendlyName;
        public string Bank;
        public bool IsDefault;
        public bool IsDLC;
        public string DLCUnlockKey;
    }
}
