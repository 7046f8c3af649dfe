using System;
using System.Collections;
using System.IO;
using System.Reflection;
using DORNEMEX.Globals;
using DORNEMEX.Types;
using DORNEMEX.Utility.AssetBundles;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Starts the program as the host does: the boot object on a fresh player, frames until the
    /// boot is done. Each start is a new run of the program: the game's screens, input system,
    /// singletons and the asset bundles it holds are dropped first. The game keeps its files in
    /// the given folder (a new one when none is given), so a second start on the same folder
    /// finds what the first one saved.
    /// </summary>
    public static class Boot
    {
        public static string Start(string data_dir = null)
        {
            Player.Reset();
            DORNEMEX.UI.MachUI.MachUIWindowManager.CloseAllScreens();
            typeof(DORNEMEX.InputSys).GetField("s_global", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            drop_singletons();
            Steamworks.SteamStandIn.Reset();
            data_dir = data_dir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Player.ContentRoot = Program.FindContent();
            Player.PersistentDataPath = Path.Combine(data_dir, "persistent");
            Steamworks.SteamStandIn.UserDataPath = Path.Combine(data_dir, "steam");
            new GameObject("AppManager").AddComponent<AppManager>();
            RunUntil(AppManager.IsInited, 600);
            return data_dir;
        }

        /// <summary>
        /// Frames until done, at most max_frames of them. As in the host, frames spent waiting for
        /// the game server's answers, which come in real time, don't count.
        /// </summary>
        public static void RunUntil(Func<bool> done, int max_frames)
        {
            for (int i = 0; i < max_frames && !done(); )
            {
                if (!WebAPI.WWWResult.AnyWaiting)
                {
                    ++i;
                }
                Player.Frame();
            }
            Assert.True(done(), "not done after " + max_frames + " frames");
        }

        /// <summary>Frames, pressing each key in turn with a few frames between them.</summary>
        public static void Press(params KeyCode[] keys)
        {
            foreach (KeyCode k in keys)
            {
                Player.PressKey(k);
                Frames(30);
            }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; ++i)
            {
                Player.Frame();
            }
        }

        private static void drop_singletons()
        {
            foreach (Type t in typeof(AppManager).Assembly.GetTypes())
            {
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                {
                    if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(BaseSingleton<>) && !b.ContainsGenericParameters)
                    {
                        b.GetField("s_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                    }
                }
            }
            // The asset bundles the game holds (a run may stop while one is still loading).
            IDictionary bundles = (IDictionary)typeof(AssetBundleManager).GetField("s_bundles", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            bundles.Clear();
        }
    }

    [CollectionDefinition("Player", DisableParallelization = true)]
    public class PlayerCollection
    {
    }
}
