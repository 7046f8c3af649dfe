namespace DORNEMEX.Platform.PC
{
    /// <summary>
    /// One player's PC controller as the game sees it: the mappings of its buttons and keys.
    /// </summary>
    public interface IVirtualPCController
    {
        /// <summary>
        /// Puts the controller's mappings back to the ones it was loaded with.
        /// </summary>
        void LoadMappings();
    }
}
