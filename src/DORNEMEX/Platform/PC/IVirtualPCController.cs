namespace DORNEMEX.Platform.PC
{
    /// <summary>
    /// A PC controller whose controls come through a mapping.
    /// </summary>
    public interface IVirtualPCController
    {
        /// <summary>
        /// (Re)loads the controller's mapping of its keys or buttons to the game's controls.
        /// </summary>
        void LoadMappings();
    }
}
