using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void IntroStartsAndRunsWithoutException()
        {
            using (GameRun game = new GameRun())
            {
                game.Player.Start();
                game.Run("wait 1", "show");
                string output = game.Output.ToString();
                Assert.DoesNotContain("Exception", output);
                Assert.Contains("DeviceSize", output);
            }
        }
    }
}
