using DORNEMEX;
using DORNEMEX.Types;
using Xunit;

namespace Game.Tests
{
    [Collection("Player")]
    public class StartTests
    {
        [Theory]
        [InlineData(LeagueType.CUP, "Premier Cup Series")]
        [InlineData(LeagueType.XFINITY, "National Series")]
        [InlineData(LeagueType.TRUCK, "Truck Series")]
        public void BootLoadsEachValidLeagueFromContent(LeagueType league, string name)
        {
            Boot.Start();

            ILeagueManager lm = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance;
            Assert.Equal(name, lm.GetLeagueInfo(league).fullName);
            ILeagueDataProvider data = lm.GetLeagueDataProvider(league);
            Assert.Equal(4, data.eventList.Count);
            Assert.Equal(3, data.teamList.Count);
            Assert.Equal(8, data.personaList.Count);
            Assert.Equal("Pine Valley", data.eventList[0].track.trackName);
            Assert.NotNull(lm.GetEventInfoFromAnyLeagueByEventId(data.eventList[2].id));
            Assert.Equal(LeagueType.CUP, lm.GetCurrentLeagueInfo().leagueType);
        }
    }
}
