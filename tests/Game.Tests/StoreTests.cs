using System.Collections.Generic;
using System.IO;
using DORNEMEX;
using DORNEMEX.UI.MachUI;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The store over the Steam stand-in's catalog, from the main menu: what it shows owned and
    /// not owned, a purchase that goes to Steam's store page, and the DLC a purchase brings in.
    /// </summary>
    [Collection("Player")]
    public class StoreTests
    {
        private const uint PACK = 1001;
        private const uint OTHER_PACK = 1002;

        /// <summary>Main menu to the store, until the store takes keys.</summary>
        private static void open_store()
        {
            Boot.Frames(30);
            Boot.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Boot.RunUntil(() => Screens.IsOpen("Common_Store"), 300);
            Boot.Frames(60);
        }

        [Fact]
        public void StoreShowsItemsNotOwnedAndAPurchaseEndsUnpaid()
        {
            Boot.Start();
            SteamStandIn.AddDlc(PACK, "Dirt Pack");
            SteamStandIn.AddDlc(OTHER_PACK, "Truck Pack");
            open_store();

            List<string> store = Screens.Texts("Common_Store");
            Assert.Contains("Steam Store", store);
            Assert.Equal(new[] { "Dirt Pack", "Not Owned", "Truck Pack", "Not Owned" }, store.GetRange(0, 4));

            Boot.Press(KeyCode.RightArrow, KeyCode.Return);
            Boot.RunUntil(() => Screens.IsOpen("MachPopup"), 300);

            Assert.Equal(new[] { new AppId_t(OTHER_PACK) }, SteamStandIn.StorePagesOpened);
            Assert.Contains("Purchase Not Completed", Screens.Texts("MachPopup"));
            Assert.Contains("Truck Pack was not bought.", Screens.Texts("MachPopup"));
            Assert.False(SteamApps.BIsSubscribedApp(new AppId_t(OTHER_PACK)));
            Assert.Equal(2, Screens.Texts("Common_Store").FindAll(t => t == "Not Owned").Count);
        }

        [Fact]
        public void AnOwnedItemIsNotSoldAgain()
        {
            Boot.Start();
            SteamStandIn.AddDlc(PACK, "Dirt Pack");
            SteamStandIn.MarkDlcOwned(PACK);
            open_store();

            Assert.Equal(new[] { "Dirt Pack", "Owned" }, Screens.Texts("Common_Store").GetRange(0, 2));

            Boot.Press(KeyCode.Return);
            Boot.RunUntil(() => Screens.IsOpen("MachPopup"), 300);
            Assert.Contains("Dirt Pack is already yours.", Screens.Texts("MachPopup"));
            Assert.Empty(SteamStandIn.StorePagesOpened);

            // The popup closes back to the store, and cancel leaves it for the main menu.
            Boot.Press(KeyCode.Return);
            Boot.Frames(60);
            Boot.Press(KeyCode.Escape);
            Boot.RunUntil(() => Screens.IsOpen("Common_GridMainMenu") && !Screens.IsOpen("Common_Store"), 300);
        }

        /// <summary>
        /// A DLC's content is the files of the game's DLC folder its name brackets; once bought,
        /// the store mounts it and its unlock file unlocks what it lists. Nothing unlocks before.
        /// </summary>
        [Fact]
        public void APaidPurchaseMountsTheDlcAndUnlocksItsContent()
        {
            string data = Boot.Start();
            string install = Path.Combine(data, "install");
            Directory.CreateDirectory(Path.Combine(install, "DLC"));
            File.WriteAllText(Path.Combine(install, "DLC", "unlock_cuppaint.txt"), "CarAppearance:CUP_APP_0_DLC\n");
            string old_install = SteamStandIn.AppInstallDir;
            SteamStandIn.AppInstallDir = install;
            try
            {
                SteamStandIn.AddDlc(PACK, "Cup Paint Pack (cuppaint)");
                SteamStandIn.AddDlc(OTHER_PACK, "Truck Pack (truckpaint)");
                open_store();
                Assert.False(DLCUnlockManager.Instance.IsUnlocked("CarAppearance", "CUP_APP_0_DLC"));

                // The test pays while Steam's store page is open.
                Player.PressKey(KeyCode.Return);
                Boot.RunUntil(() => SteamStandIn.StorePagesOpened.Count == 1, 300);
                SteamStandIn.MarkDlcOwned(PACK);
                Boot.RunUntil(() => Screens.IsOpen("MachPopup"), 300);

                Assert.Contains("Purchase Complete", Screens.Texts("MachPopup"));
                Assert.Equal(new[] { "Cup Paint Pack (cuppaint)", "Owned", "Truck Pack (truckpaint)", "Not Owned" }, Screens.Texts("Common_Store").GetRange(0, 4));
                Assert.True(DLCUnlockManager.Instance.IsUnlocked("CarAppearance", "CUP_APP_0_DLC"));
                Assert.False(DLCUnlockManager.Instance.IsUnlocked("CarAppearance", "CUP_APP_1_DLC"));
            }
            finally
            {
                SteamStandIn.AppInstallDir = old_install;
            }
        }

        [Fact]
        public void AnEmptyCatalogSaysSoInsteadOfTheStore()
        {
            Boot.Start();
            Boot.Frames(30);
            Boot.Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Boot.RunUntil(() => Screens.IsOpen("MachPopup"), 300);

            Assert.Contains("No content available.", Screens.Texts("MachPopup"));
            Assert.False(Screens.IsOpen("Common_Store"));
        }
    }

    /// <summary>
    /// What the open screens show, as the host prints it.
    /// </summary>
    public static class Screens
    {
        public static bool IsOpen(string name)
        {
            return find(name) != null;
        }

        /// <summary>
        /// The texts of the shown text elements of the screen (the last open one of that name), in
        /// the order they sit in it; a screen inside it (a tab) is left out.
        /// </summary>
        public static List<string> Texts(string name)
        {
            List<string> texts = new List<string>();
            AMachScreen screen = find(name);
            if (screen != null)
            {
                add_texts(screen.transform, screen.transform, texts);
            }
            return texts;
        }

        private static AMachScreen find(string name)
        {
            AMachScreen found = null;
            foreach (AMachScreen s in MachUIWindowManager.GetOpenScreens())
            {
                if (s.gameObject.activeInHierarchy && s.GetType().Name == name)
                {
                    found = s;
                }
            }
            return found;
        }

        private static void add_texts(Transform t, Transform root, List<string> texts)
        {
            if (!t.gameObject.activeSelf || (t != root && t.GetComponent<AMachScreen>() != null))
            {
                return;
            }
            foreach (TMPro.TMP_Text text in t.GetComponents<TMPro.TMP_Text>())
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    texts.Add(text.text);
                }
            }
            for (int i = 0; i < t.childCount; ++i)
            {
                add_texts(t.GetChild(i), root, texts);
            }
        }
    }
}
