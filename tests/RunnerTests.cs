/*
 * Runs one script end to end: a new game advances five frames, prints the player and a variable,
 * and an unknown command prints an error line without making Run throw.
 */
using Xunit;

namespace Tests
{
    public class RunnerTests
    {
        [Fact]
        public void NewGameShowsTheWorldAndReportsABadCommand()
        {
            string output = Runner.Run("newgame\nframes 5\nshow PLAYER\nvar PlayerInMenu\nbogus\n");
            Assert.Contains("PLAYER pos", Runner.After(output, "show PLAYER"));
            Assert.Contains("PlayerInMenu = False", Runner.After(output, "var PlayerInMenu"));
            Assert.Contains("error: unknown command bogus", output);
        }
    }
}
