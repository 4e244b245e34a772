/*
 * Checks the NewJob mod's two fruit stands, both of which pay only while the store's register FSM
 * is open. It checks when the stands are built, taking a crate, refusing one that is not full,
 * picking 25 fruit into a full crate, the price paid for each crate type, the limit of ten crates
 * taken out, and saving of crates. Scripts start from continue. PickAndFill writes the long
 * picking and filling part of a script by aiming the player camera at the ten trees of one stand
 * in turn and then moving the held crate over them.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    public class NewJobTests
    {
        /// <summary>
        /// These flip Data.StoreOpen on the register's FSM; payment and the stands depend on the
        /// store being open.
        /// </summary>
        private const string Open = "set STORE/StoreCashRegister/Register Data.StoreOpen true\n";
        private const string Close = "set STORE/StoreCashRegister/Register Data.StoreOpen false\n";
        private const string Camera = "PLAYER/Pivot/AnimPivot/Camera/FPSCamera/FPSCamera";
        /// <summary>
        /// Both stands contain a child with the same name, so only the clone's root name tells them
        /// apart.
        /// </summary>
        private const string Apple = "trabajomanzana(Clone)/oficinamanzana/";
        private const string Orange = "trabajonaranja(Clone)/oficinamanzana/";
        /// <summary>
        /// Moving a crate here delivers it to the stand whose Dinerillo is read afterwards;
        /// AppleCrates is a point out of the delivery area that the crate is moved to so it can
        /// come in again.
        /// </summary>
        private const string AppleDelivery = "-1243.7 5.5 -821.2";
        private const string AppleCrates = "-1247.6 5.5 -816.3";

        /// <summary>
        /// Ten tree positions for each stand, used in order: the camera goes to trees[i % 10] while
        /// picking, and the crate visits each position once while filling.
        /// </summary>
        private static readonly float[][] AppleTrees =
        {
            new[] { -1240f, 4.4278f, -827f }, new[] { -1249f, 4.4278f, -828f }, new[] { -1235f, 4.4278f, -830f },
            new[] { -1232f, 4.4278f, -823f }, new[] { -1245f, 4.4278f, -839f }, new[] { -1253f, 4.4278f, -832f },
            new[] { -1235f, 4.4278f, -835f }, new[] { -1232f, 4.4278f, -827f }, new[] { -1240f, 4.4278f, -837f },
            new[] { -1242f, 4.4278f, -827f }
        };

        private static readonly float[][] OrangeTrees =
        {
            new[] { 1600.2494f, 5.3f, 650.1978f }, new[] { 1599.2494f, 5.3f, 640.1978f }, new[] { 1612.2494f, 5.1f, 645.1978f },
            new[] { 1605.2494f, 5.3f, 645.1978f }, new[] { 1615.2494f, 5.3f, 650.1978f }, new[] { 1608.2494f, 4.8f, 635.1978f },
            new[] { 1620.2494f, 5.1f, 640.1978f }, new[] { 1610.2494f, 5.1f, 645.1978f }, new[] { 1599.2494f, 5.3f, 655.1978f },
            new[] { 1609.2494f, 5.3f, 650.1978f }
        };

        /// <summary>
        /// Offsets only z, giving "x y z+dz"; a dz of 1 puts the camera beside the tree and 0.5
        /// places the crate at the tree's drop point.
        /// </summary>
        private static string P(float[] v, float dz) => v[0] + " " + v[1] + " " + (v[2] + dz);

        /// <summary>
        /// Picks 25 fruit, ten trees at a time (each tree picks one at a time), then carries the held
        /// crate over each tree's drop point, where that tree's fruit lie.
        /// </summary>
        private static string PickAndFill(string tree, string crate, float[][] trees, string afterFirstPick = "")
        {
            // Every mouse click below is aimed at this tree object, while the camera moves between
            // tree positions.
            StringBuilder s = new StringBuilder("lookat " + tree + "\n");
            // Over 25 picks the cycle is: i = 0..9 uses trees 0..9, i = 10..19 uses them again,
            // and i = 20..24 uses trees 0..4, so five trees are picked three times and five twice.
            for (int i = 0; i < 25; i++)
            {
                // afterFirstPick runs only after the first click, so the pick state can be read
                // mid-action. "wait 1.3" follows i = 9, 19 and 24, the end of each round and the
                // last pick, so each tree finishes its one pick before it is clicked again.
                s.Append("move " + Camera + " " + P(trees[i % 10], 1) + "\nmouse\n" + (i == 0 ? afterFirstPick : "") + (i % 10 == 9 || i == 24 ? "wait 1.3\n" : ""));
            }
            foreach (float[] t in trees)
            {
                // One frame at each drop point lets the crate gather the fruit lying there before
                // it moves on.
                s.Append("move " + crate + " " + P(t, 0.5f) + "\nframes 1\n");
            }
            return s.ToString();
        }

        [Fact]
        public void StartBuildsBothStandsUnlessBerrymanOrTheLoaderVersionIsWrong()
        {
            // Three runs: a normal start builds both stands with the orange stand's Appleman
            // inactive, a run with Berryman disabled builds no stand and logs a version error, and
            // a run whose loader-version argument is wrong builds no NewJob object. In that last
            // call the extra arguments come after a null directory.
            string output = Runner.Run("continue\nframes 3\nshow " + Apple + "Appleman\nshow " + Orange + "Appleman\n");
            Assert.Contains("[console] NewJob loaded successfully. / Autor = Tellador / Version = 0.7", Runner.After(output, "frames 3"));
            Assert.Contains("Appleman (inactive) pos", Runner.After(output, "show " + Orange + "Appleman"));

            output = Runner.Run("continue\nactive JOBS/StrawberryField/LOD/Functions/Berryman false\nframes 3\nshow trabajomanzana(Clone)\n");
            Assert.Contains("[error] Wrong version, need experimental version (28.01.2018)", output);
            Assert.Contains("error: no object trabajomanzana(Clone)", output);

            output = Runner.Run("continue\nframes 1\nshow NewJob\n", null, "--loader-version", "1.1.6");
            Assert.Contains("[error] Wrong version of MSCLoader detected.", Runner.After(output, "frames 1"));
            Assert.Contains("error: no object NewJob", output);
        }

        [Fact]
        public void AppleCrateIsTakenPickedFullDeliveredAndPaidWhileTheStoreIsOpen()
        {
            // The crate is delivered before it is full, taken away and delivered again, so the
            // refusal sound must play once on each arrival. It is then filled with PickAndFill,
            // delivered and sold, after which the store is closed.
            string output = Runner.Run("continue\nframes 3\nshow " + Apple + "Dinerillo\n" + Open + "frames 1\n"
                + "lookat " + Apple + "triggercajas\nmouse\nshow " + Apple + "apple_box2\n"
                // a crate not full is turned away once each time it comes in
                + "move cajamanzana(Clone) " + AppleDelivery + "\nframes 3\nmove cajamanzana(Clone) " + AppleCrates + "\nframes 1\n"
                + "move cajamanzana(Clone) " + AppleDelivery + "\nframes 3\nshow GUI/Indicators/Subtitles\n"
                + PickAndFill("mangrovetree(Clone)", "cajamanzana(Clone)", AppleTrees, "var GUIinteraction\nshow manzana(Clone)\n")
                + "show cajamanzana(Clone)\nshow mangrovetree(Clone)\nmove cajamanzana(Clone) " + AppleDelivery + "\nframes 2\n"
                + "lookat " + Apple + "Dinerillo\nframes 1\nvar GUIinteraction\nmouse\nvar PlayerMoney\nshow GUI/Indicators/Subtitles\n"
                + "show trabajomanzana(Clone)\n" + Close + "frames 1\nshow " + Apple + "Appleman\nshow trabajomanzana(Clone)\n");
            Assert.Contains("Dinerillo (inactive)", Runner.After(output, "show " + Apple + "Dinerillo"));
            Assert.Contains("apple_box2 (inactive)", Runner.After(output, "show " + Apple + "apple_box2"));
            // Two plays match the two arrivals of the crate that was not full.
            Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("[audio] plays vajaa_laatikko")));
            Assert.Contains("text=Bring only completely full boxes!", output);
            Assert.Contains("GUIinteraction = Picking...", output);
            Assert.Contains("manzana(Clone) (inactive)", output);
            Assert.Contains("nummanzanas=25 llena=True", output);
            Assert.Contains("manzanasenarbol=22 ", output);
            // The interaction text shows the price before the click, and the click adds the same
            // 50 to money that started at 0.
            Assert.Contains("GUIinteraction = 50.00 MK", output);
            Assert.Contains("PlayerMoney = 50", Runner.After(output, "var PlayerMoney"));
            Assert.Matches("text=(I almost forgot|Money dishes|Getting bored)", Runner.After(output, "show GUI/Indicators/Subtitles"));
            // The stand is shown after the sale and again after the store closes. The assertions
            // expect cajasllenasvendidas=1 in the output and 0 in the reading taken through
            // Runner.After.
            Assert.Contains("Appleman (inactive)", Runner.After(output, "show " + Apple + "Appleman"));
            Assert.Contains("cajasllenasvendidas=0 tienecaja=0", Runner.After(output, "show trabajomanzana(Clone)"));
            Assert.Contains("cajasllenasvendidas=1 tienecaja=0 acumulado=0", output);
        }

        [Fact]
        public void FullOrangeCrateAtTheAppleStandPaysFourTimesThePrice()
        {
            // The orange crate is taken from the orange stand but filled from the orange trees and
            // sold at the apple stand's Dinerillo.
            string output = Runner.Run("continue\n" + Open + "frames 3\nlookat " + Orange + "triggercajas\nmouse\n"
                + PickAndFill("mangrovetreenaranja(Clone)", "cajanaranja(Clone)", OrangeTrees)
                + "move cajanaranja(Clone) " + AppleDelivery + "\nframes 2\nlookat " + Apple + "Dinerillo\nframes 1\nvar GUIinteraction\n"
                + "mouse\nvar PlayerMoney\nshow trabajonaranja(Clone)\n");
            // 200.00 MK is four times the 50.00 MK paid for a full crate from the apple stand.
            Assert.Contains("GUIinteraction = 200.00 MK", output);
            Assert.Contains("PlayerMoney = 200", Runner.After(output, "var PlayerMoney"));
            Assert.Contains("cajasllenasvendidas=1 tienecaja=0", Runner.After(output, "show trabajonaranja(Clone)"));
        }

        [Fact]
        public void TheFarmerRemarksOnAHeldCrateAndTakesNoMoreThanTenOut()
        {
            // Eleven clicks on the crate trigger, then a 40-second wait for the farmer's remark
            // about the crate being held.
            string output = Runner.Run("continue\n" + Open + "frames 3\nlookat " + Apple + "triggercajas\n"
                + string.Concat(Enumerable.Repeat("mouse\n", 11)) + "show trabajomanzana(Clone)\nwait 40\nshow GUI/Indicators/Subtitles\n");
            // The eleventh click is refused, so the count stops at ten.
            Assert.Contains("tienecaja=10", Runner.After(output, "show trabajomanzana(Clone)"));
            Assert.Contains("[audio] trabajomanzana(Clone)/oficinamanzana plays", Runner.After(output, "wait 40"));
            Assert.Matches("text=(Damn|I haven)", Runner.After(output, "show GUI/Indicators/Subtitles"));
        }

        [Fact]
        public void SavedCratesComeBackAndSavingNoneOrCleanSavesDeletesThem()
        {
            string dir = Runner.NewDir();
            // The apple crate is moved to (1, 2, 3) before saving, while the orange crate is left
            // where it was handed out.
            Runner.Run("continue\n" + Open + "frames 3\nlookat " + Apple + "triggercajas\nmouse\nmove cajamanzana(Clone) 1 2 3\n"
                + "lookat " + Orange + "triggercajas\nmouse\nsave\n", dir);
            string output = Runner.Run("continue\nframes 3\nshow cajamanzana(Clone)\nshow cajanaranja(Clone)\n" + Open + "frames 1\n"
                + "show trabajomanzana(Clone)\ndestroy cajamanzana(Clone)\ndestroy cajanaranja(Clone)\nsave\n", dir);
            // Both crates come back at their saved positions, and the stand remembers one crate
            // taken.
            Assert.Contains("cajamanzana(Clone) pos (1.0, 2.0, 3.0)", output);
            Assert.Contains("cajanaranja(Clone) pos (1591.3, 6.2, 650.3)", output);
            Assert.Contains("tienecaja=1", Runner.After(output, "show trabajomanzana(Clone)"));
            string saves = Path.Combine(dir, "Mods", "Config", "Mod Settings", "NewJob");
            // Destroying both crates before saving must leave no .save files in the mod's folder.
            // The last run then saves a crate and runs the borrar setting, which must remove the
            // file again.
            Assert.Empty(Directory.GetFiles(saves, "*.save"));
            Runner.Run("continue\n" + Open + "frames 3\nlookat " + Apple + "triggercajas\nmouse\nsave\nsetting NewJob borrar\n", dir);
            Assert.Empty(Directory.GetFiles(saves, "*.save"));
        }
    }
}
