namespace DORNEMEX.Utility.MemCard
{
    /// <summary>
    /// A part of the game state that is saved to the memory card. Each savable keeps two blocks:
    /// one tied to the current game year and one shared by every game year. Reset puts a block
    /// back to a new profile's data; Get hands out the block to save (null for none); NotifyLoad
    /// takes a loaded block and returns false when it cannot use it.
    /// </summary>
    public interface IMemCardSavable
    {
        void ResetSaveDataGameYearAgnostic();
        void ResetSaveDataGameYearDependent();

        object GetSaveDataGameYearAgnostic();
        object GetSaveDataGameYearDependent();

        bool NotifyLoadGameYearAgnostic(object data);
        bool NotifyLoadGameYearDependent(object data);
    }
}
