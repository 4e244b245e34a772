/*
 * Checks the fast-travel map, which opens with LeftControl T. It checks when the map may open and
 * what closes it, that only destinations the player has walked into are listed, the hours, needs
 * and distance check shown for a choice, and what a trip does to the player's position, clock,
 * day, thirst, volume and movement lock. It also checks that explored places survive a save but
 * not a new game. Tests reach destinations with move commands followed by a frame, and read each
 * window through Guis.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class FastTravelTests
    {
        /// <summary>
        /// Each constant places the player at a destination and runs one frame, which is what marks
        /// the place as explored.
        /// </summary>
        private const string ToGrandma = "move PLAYER 435.6 2 -1320.4\nframes 1\n";
        private const string ToVentti = "move PLAYER -170.1 -3.9 1025.3\nframes 1\n";

        /// <summary>What each `gui` in the script printed, in order.</summary>
        private static string[] Guis(string output) =>
            output.Split("> gui\n").Skip(1).Select(s => string.Concat(s.Split('\n').TakeWhile(l => !l.StartsWith("> ")).Select(l => l + "\n"))).ToArray();

        [Fact]
        public void MapOpensOnFootOutsideOtherMenusAndClosesOnEscapeCloseOrSeat()
        {
            // Six gui reads in order: with PlayerInMenu set, while seated, free, after Escape,
            // after Close plus a frame, and after entering the Satsuma plus a frame. Only the
            // third may show the map.
            string output = Runner.Run("newgame\n"
                + "set PlayerInMenu true\npress LeftControl T\ngui\nset PlayerInMenu false\n"
                + "set PlayerSeated true\npress LeftControl T\ngui\nset PlayerSeated false\n"
                + "press LeftControl T\ngui\npress Escape\ngui\n"
                + "press LeftControl T\nclick Close\nframes 1\ngui\n"
                + "press LeftControl T\nset PlayerCurrentVehicle Satsuma\nframes 1\ngui\nvar PlayerInMenu\n");
            Assert.Equal(new[] { false, false, true, false, false, false }, Guis(output).Select(g => g.Contains("window Fast Travel")).ToArray());
            // Entering the vehicle closes the map, and closing it must also clear the menu flag it
            // had set.
            Assert.Contains("PlayerInMenu = False", Runner.After(output, "var PlayerInMenu"));
        }

        [Fact]
        public void WalkingIntoADestinationShowsItOnTheMap()
        {
            // Only Grandma was visited, so Ventti must stay off the list.
            string gui = Guis(Runner.Run("newgame\n" + ToGrandma + "press LeftControl T\ngui\n"))[0];
            Assert.Contains("button Grandma", gui);
            Assert.DoesNotContain("button Ventti", gui);
        }

        [Fact]
        public void ChoosingShowsHoursNeedsAndWarningsAndTravelOnlyWhenFarEnough()
        {
            // Thirst is raised to 90 before the trip to Ventti so that a need reaches its warning
            // level. The player is then moved to the origin, where Home counts as too close to
            // travel to.
            string[] guis = Guis(Runner.Run("newgame\nframes 1\nset PlayerThirst 90\n" + ToVentti + "press LeftControl T\n"
                + "click Home\ngui\nclick Close\nframes 1\ngui\n"
                + "move PLAYER 0 0 0\nframes 1\nclick Home\ngui\n"));
            Assert.Contains("label 6 - 8 hours", guis[0]);
            // The bar texture being 100 wide pairs with the warning label and the high thirst set
            // above.
            Assert.Contains("texture progress-bar-warning 100x20", guis[0]);
            Assert.Contains("label WARNING: Dangerous levels", guis[0]);
            Assert.Contains("button Travel", guis[0]);
            // Close on the destination page returns to the map list instead of shutting the whole
            // window.
            Assert.Contains("window Fast Travel", guis[1]);
            Assert.DoesNotContain("window Home", guis[1]);
            Assert.Contains("label Too close", guis[2]);
            Assert.DoesNotContain("button Travel", guis[2]);
        }

        [Fact]
        public void TravelMovesThePlayerAndAdvancesClockAndNeedsWhileTheScreenIsDark()
        {
            // The sun's Time is set to 22 and the day to 7 before travelling to Grandma. The trip
            // ends at Time 4 with GlobalDay 1, so it crosses midnight and the day counter goes
            // from 7 to 1.
            string output = Runner.Run("newgame\nset MAP/SUN/Pivot/SUN Color.Time 22\nset GlobalDay 7\n" + ToGrandma + ToVentti
                + "press LeftControl T\nclick Grandma\nclick Travel\nvar PlayerStop\nwait 4\nvar GameVolume\nwait 8\n"
                + "show PLAYER\nshow MAP/SUN/Pivot/SUN\nvar GlobalDay\nvar PlayerThirst\nvar PlayerStop\n");
            // The whole output is searched because PlayerStop is read twice; True appears only in
            // the read taken right after Travel.
            Assert.Contains("PlayerStop = True", output);
            // Four seconds in, the game volume is 0 while the screen is dark. By twelve seconds
            // the sun's Color machine has received WAKEUP and PlayerStop is False again.
            Assert.Contains("GameVolume = 0", Runner.After(output, "var GameVolume"));
            Assert.Contains("(Color) got WAKEUP", Runner.After(output, "wait 8"));
            Assert.Contains("pos (435.6, 2.0, -1320.4)", Runner.After(output, "show PLAYER"));
            Assert.Contains("int Time = 4", Runner.After(output, "show MAP/SUN/Pivot/SUN"));
            Assert.Contains("GlobalDay = 1", Runner.After(output, "var GlobalDay"));
            Assert.Contains("PlayerThirst = 74.15", Runner.After(output, "var PlayerThirst"));
            Assert.Contains("PlayerStop = False", Runner.After(output, "var PlayerStop"));
        }

        [Fact]
        public void SaveKeepsExploredPlacesAndANewGameForgetsThem()
        {
            // A fresh directory keeps this save away from the other tests. The second run
            // continues from it, then returns to the menu and starts a new game.
            string dir = Runner.NewDir();
            Runner.Run("newgame\n" + ToGrandma + ToVentti + "save\n", dir);
            string[] guis = Guis(Runner.Run("continue\npress LeftControl T\ngui\npress Escape\nmenu\nnewgame\n" + ToVentti + "press LeftControl T\ngui\n", dir));
            Assert.Contains("button Grandma", guis[0]);
            Assert.Contains("button Ventti", guis[0]);
            Assert.DoesNotContain("button Grandma", guis[1]);
            Assert.Contains("button Ventti", guis[1]);
        }
    }
}
