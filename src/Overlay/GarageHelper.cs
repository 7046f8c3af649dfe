namespace Overlay
{
    /// <summary>
    /// Opening the garage from a race-day menu.
    /// </summary>
    public static class GarageHelper
    {
        /// <summary>
        /// The garage for the player on the controller that asked, returning to back.
        /// </summary>
        public static IOverlay MakePreGarageSelectPresetOrCustom(IVisualLibrary vl, IOverlay back, int controller_idx)
        {
            int player = OverlayHelper.GetDefaultPlayerForViewport(controller_idx);
            return new GarageOverlay(vl["Garage"], back, player);
        }
    }
}
