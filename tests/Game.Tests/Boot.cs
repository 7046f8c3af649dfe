using DORNEMEX.Globals;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Starts the program as the host does: the boot object on a fresh player, frames until the
    /// boot is done.
    /// </summary>
    public static class Boot
    {
        public static void Start()
        {
            Player.Reset();
            Player.ContentRoot = Program.FindContent();
            new GameObject("AppManager").AddComponent<AppManager>();
            RunUntil(AppManager.IsInited, 600);
        }

        public static void RunUntil(System.Func<bool> done, int max_frames)
        {
            for (int i = 0; i < max_frames && !done(); ++i)
            {
                Player.Frame();
            }
            Assert.True(done(), "not done after " + max_frames + " frames");
        }
    }

    [CollectionDefinition("Player", DisableParallelization = true)]
    public class PlayerCollection
    {
    }
}
