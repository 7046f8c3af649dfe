using DORNEMEX.Globals;
using Xunit;

namespace Game.Tests
{
    [Collection("Player")]
    public class StartTests
    {
        [Fact]
        public void BootRunsInTheGameProject()
        {
            Boot.Start();
            Assert.True(AppManager.AppRunModeIsGameProject());
        }
    }
}
