/*
 * Boots the game and checks that each valid league loads its content with the expected full name,
 * list sizes and first track. It then runs frames until the game reaches the main menu with the
 * grid main menu screen open.
 */
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Common_GridMainMenu;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs tests that share this collection one at a time, never in parallel.
    /// </summary>
    [Collection("Player")]
    public class StartTests
    {
        [Fact]
        public void BootLoadsEveryValidLeagueFromContent()
        {
            Boot.Start();

            ILeagueManager lm = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
            string[] names = { "Premier Cup Series", "National Series", "Truck Series" };
            LeagueType[] leagues = LeagueManager.GetValidLeagues();
            Assert.Equal(names.Length, leagues.Length);
            for (int i = 0; i < leagues.Length; ++i)
            {
                // Names are matched by index, so GetValidLeagues must return leagues in this
                // order.
                Assert.Equal(names[i], lm.GetLeagueInfo(leagues[i]).fullName);
                ILeagueDataProvider data = lm.GetLeagueDataProvider(leagues[i]);
                Assert.Equal(4, data.eventList.Count);
                Assert.Equal(3, data.teamList.Count);
                Assert.Equal(8, data.personaList.Count);
                Assert.Equal("Pine Valley", data.eventList[0].track.trackName);
                // Assert.Same checks that the lookup across all leagues by id returns this same
                // event object.
                Assert.Same(data.eventList[2], lm.GetEventInfoFromAnyLeagueByEventId(data.eventList[2].id));
            }
            Assert.Equal(LeagueType.CUP, lm.GetCurrentLeagueInfo().leagueType);

            // Then the main menu.
            Boot.Frames(30);
            Assert.Equal(GSProxy.GameMode.MAIN_MENU, GSProxy.GetCurrentGameMode());
            Assert.Contains(MachUIWindowManager.GetOpenScreens(), s => s is Common_GridMainMenu);
        }
    }
}
