namespace DORNEMEX.UI
{
    /// <summary>
    /// Reaches the garage scene the front end shows the UI car and the driver in.
    /// </summary>
    public static class UIGarage
    {
        private static UIGarageScene s_scene;

        internal static void Register(UIGarageScene scene)
        {
            s_scene = scene;
        }

        internal static void Unregister(UIGarageScene scene)
        {
            if (s_scene == scene)
            {
                s_scene = null;
            }
        }

        /// <summary>
        /// The garage scene's script, or null while no garage scene is loaded.
        /// </summary>
        public static UIGarageScene GetGarageUIScript()
        {
            return s_scene;
        }

        /// <summary>
        /// Puts back the garage's own ambient lighting after a screen changed it.
        /// </summary>
        public static void SetGarageLighting()
        {
            if (s_scene != null)
            {
                s_scene.ApplyGarageLighting();
            }
        }
    }
}
