/*
 * Drives the game through Runner.Run scripts and checks four car features: the Engine Info
 * window's wear and tuning pages and how it opens and closes, the gear ratios added to the car at
 * load, engine cooling once the temperature reaches 83, and GodMode's effects on death states,
 * seating and part tightness. Each test runs one script and then reads slices of the echoed
 * output. A command the script repeats is checked at an earlier echo by first cutting the output
 * with Upto.
 */
using Xunit;

namespace Tests
{
    /// <summary>EngineInfo, SixGears, NoOverheating and GodMode on the world's car.</summary>
    public class CarModsTests
    {
        /// <summary>
        /// The object name holds spaces, a comma and parentheses, so it is quoted to pass as a
        /// single script argument; it is also used as a path prefix for the car's PlayerTrigger.
        /// </summary>
        private const string Car = "\"SATSUMA(557kg, 248)\"";

        /// <summary>The output up to the first echo of the command, so Runner.After finds an earlier command.</summary>
        private static string Upto(string output, string command) => output.Substring(0, output.IndexOf("> " + command + "\n"));

        /// <summary>
        /// Echoes in the output have the form "&gt; command\n", so cutting at the first echo of a
        /// later command leaves only the earlier echoes of a repeated one. If the echo is absent,
        /// IndexOf returns -1, Substring throws and the test fails.
        /// </summary>
        [Fact]
        public void EngineInfoShowsWearAndTuningAndClosesWithItsButton()
        {
            // Script order: open with RightAlt F, check the menu flag, show the wear page, switch
            // to Tuning, show it, close and show again. Each gui is read from the slice that ends
            // just before the next command.
            string output = Runner.Run("newgame\npress RightAlt F\nvar PlayerInMenu\nwait 1\ngui\nclick Tuning\ngui\nclick Close\nframes 1\ngui\nvar PlayerInMenu\n");
            // Upto stops before "wait 1", so the only var PlayerInMenu left in this slice is the
            // one read right after opening.
            Assert.Contains("PlayerInMenu = True", Runner.After(Upto(output, "wait 1"), "var PlayerInMenu"));
            string wear = Runner.After(Upto(output, "click Tuning"), "gui");
            Assert.Contains("label AlternatorBelt\n  label 70.00 %", wear);
            Assert.Contains("label Pistons\n  label 12.50 %", wear);
            Assert.Contains("label block(Clone)\n  label 20.00 %", wear);
            Assert.Contains("label Wheel FL\n  label 95.00 %", wear);
            Assert.Contains("label Suspension FL Angle\n  label (0.0, 1.5, 0.0)", wear);
            Assert.Contains("label bumper front(Clone): Damaged", wear);
            // The wear page leaves this part out, so the label list is filtered rather than copied
            // whole.
            Assert.DoesNotContain("headlight left", wear);
            // Cutting before "click Close" leaves the second gui, which shows the Tuning page.
            string tuning = Runner.After(Upto(output, "click Close"), "gui");
            Assert.Contains("label Racing Radiator Water\n  label (Not found)", tuning);
            Assert.Contains("label Radiator Water\n  label 4.500 L", tuning);
            Assert.Contains("label Battery\n  label 12.600 V", tuning);
            Assert.Contains("label Gear Ratio\n  label 3.700", tuning);
            Assert.DoesNotContain("Engine Info", Runner.After(output, "gui"));
            Assert.Contains("PlayerInMenu = False", Runner.After(output, "var PlayerInMenu"));
        }

        [Fact]
        public void EngineInfoIsRefusedInAMenuAndItsKeysCloseIt()
        {
            // Three presses of RightAlt F: one while PlayerInMenu is forced true, which must open
            // nothing; one after it is cleared, which opens the window; and a last one, which
            // closes it again.
            string output = Runner.Run("newgame\nset PlayerInMenu true\npress RightAlt F\nframes 1\ngui\nset PlayerInMenu false\npress RightAlt F\nframes 1\nvar PlayerInMenu\npress RightAlt F\nframes 2\nvar PlayerInMenu\ngui\n");
            Assert.DoesNotContain("Engine Info", Runner.After(Upto(output, "set PlayerInMenu false"), "gui"));
            // The slice before "frames 2" ends with the var read after the second press, when the
            // window is open.
            Assert.Contains("PlayerInMenu = True", Runner.After(Upto(output, "frames 2"), "var PlayerInMenu"));
            Assert.Contains("PlayerInMenu = False", Runner.After(output, "var PlayerInMenu"));
            Assert.DoesNotContain("Engine Info", Runner.After(output, "gui"));
        }

        [Fact]
        public void SixGearsAppendsTwoRatiosAtLoad()
        {
            // Loading the new game is enough for the ratios to change; no key or setting is
            // involved.
            string output = Runner.Run("newgame\nshow " + Car + "\n");
            Assert.Contains("[console] Updated Satsuma gear ratios", Runner.After(output, "newgame"));
            // Eight entries are expected, the last two being the ones added at load. The trailing
            // space ends the field, so a list with further entries would not match.
            Assert.Contains("gearRatios=[-3.7, 0, 3.7, 2.1, 1.4, 1, 0.81, 0.68] ", Runner.After(output, "show " + Car));
        }

        [Fact]
        public void NoOverheatingCoolsFrom83()
        {
            // 83 and 82.9 test both sides of the threshold: at 83 one frame logs the cooling
            // message and sets the temperature to 80, while 82.9 over two frames logs nothing.
            string output = Runner.Run("newgame\nset EngineTemp 83\nframes 1\nvar EngineTemp\nset EngineTemp 82.9\nframes 2\n");
            Assert.Contains("[console] Engine overheating! cooling to 80C!", Runner.After(output, "frames 1"));
            Assert.Contains("EngineTemp = 80", Runner.After(output, "var EngineTemp"));
            Assert.DoesNotContain("overheating", Runner.After(output, "frames 2"));
        }

        [Fact]
        public void GodModeDisablesDeathSeatsThePlayerAndLocksListedParts()
        {
            // One script covers the whole check: the Life state machine, seating by forcing the
            // car's PlayerTrigger state, the GodMode window at RightControl G with its lock
            // button, and leaving by setting the trigger back to "Wait for player".
            string output = Runner.Run("newgame\nframes 1\nshow PLAYER/Life\nshow PLAYER\nstate " + Car + "/PlayerTrigger PlayerTrigger \"Player in car\"\nframes 2\nshow PLAYER\n"
                + "press RightControl G\nclick \"Lock Satsuma Parts\"\ngui\nshow \"block(Clone)\"\nshow \"bumper front(Clone)\"\nclick Close\nframes 3\ngui\n"
                + "state " + Car + "/PlayerTrigger PlayerTrigger \"Wait for player\"\nframes 1\nshow PLAYER\n");
            string life = Runner.After(output, "show PLAYER/Life");
            Assert.Contains("state Alive (active) actions off\n", life);
            Assert.Contains("state Healthy (active) actions on\n", life);
            Assert.Contains("state Die actions off,off\n", life);
            // Three show PLAYER calls give the player's parent before seating, after seating and
            // after leaving. Each slice keeps only the echo that is wanted.
            Assert.StartsWith("PLAYER pos", Runner.After(Upto(output, "frames 2"), "show PLAYER"));
            Assert.StartsWith("SATSUMA(557kg, 248)/PLAYER pos", Runner.After(Upto(output, "press RightControl G"), "show PLAYER"));
            Assert.StartsWith("PLAYER pos", Runner.After(output, "show PLAYER"));
            Assert.Contains("label PARTS LOCKED", Runner.After(Upto(output, "click Close"), "gui"));
            // Only the engine block is raised to 10000 by the lock; the bumper keeps a tightness
            // of 3, so the lock applies to listed parts alone.
            Assert.Contains("float Tightness = 10000\n", Runner.After(output, "show \"block(Clone)\""));
            Assert.Contains("float Tightness = 3\n", Runner.After(output, "show \"bumper front(Clone)\""));
            Assert.DoesNotContain("GodMode Settings", Runner.After(output, "gui"));
        }
    }
}
