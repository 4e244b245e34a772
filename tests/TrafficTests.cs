/*
 * Drives the game with TrafficCarExpansion settings and command scripts, then checks what `show`
 * prints for the traffic objects after loading, entering the highway, sleeping, changing time and
 * day, and placing cars in front of each other. The helpers split one run's output per command.
 * Runner.After always finds the last echo, so Upto trims the output to reach an earlier one.
 * Children keeps only lines indented by exactly two spaces that do not start with "  +", which are
 * the listed child objects rather than components or their fields.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>TrafficCarExpansion: its settings, the spawners it sets up at load, the traffic, sleeping and unique cars.</summary>
    public class TrafficTests
    {
        /// <summary>
        /// Folder holding the spawned traffic cars; Traffic filters its children.
        /// </summary>
        private const string Cars = "TRAFFIC/VehiclesHighway/TrafficModCars";
        /// <summary>
        /// Spawner whose children are the sub-spawners followed by the unique cars it has created.
        /// </summary>
        private const string Unique = "TRAFFIC/VehiclesHighway/TrafficModCarSpawner/UniqueCarSpawner";

        /// <summary>The output up to the first echo of the command, so Runner.After finds an earlier command.</summary>
        private static string Upto(string output, string command) => output.Substring(0, output.IndexOf("> " + command + "\n"));

        /// <summary>The lines a command printed, up to the next command.</summary>
        private static string Until(string lines)
        {
            // Same end cut as Runner.After, for pieces already split at an echo by Regex.Split.
            int next = lines.IndexOf("\n> ");
            return next < 0 ? lines : lines.Substring(0, next + 1);
        }

        /// <summary>
        /// Matches only an [error] line that also names TrafficCarExpansion; [^\n]* keeps both on
        /// one line, so errors from elsewhere do not fail the test.
        /// </summary>
        private static void NoErrors(string output) => Assert.DoesNotMatch(@"\[error\][^\n]*TrafficCarExpansion", output);

        /// <summary>The child names that `show` lists.</summary>
        private static string[] Children(string shown) =>
            shown.Split('\n').Skip(1).Where(l => l.StartsWith("  ") && !l.StartsWith("  +") && !l.StartsWith("    ")).Select(l => l.Trim()).ToArray();

        /// <summary>The spawner's own cars, trucks left out.</summary>
        private static string[] Traffic(string shown) => Children(shown).Where(n => !n.Contains("Truck")).ToArray();

        [Fact]
        public void LoadSetsUpTheSpawnerWithTheSettingsAndHidesTheVanillaCars()
        {
            // The settings come before continue so the load reads them; min 12 and max 14 lead the
            // test to expect 12 or 13 cars.
            string output = Runner.Run("setting TrafficCarExpansion min_spawns 12\nsetting TrafficCarExpansion max_spawns 14\n"
                + "setting TrafficCarExpansion disable_fittan false\ncontinue\nframes 1\nshow TRAFFIC\nshow TRAFFIC/Routes\n"
                + "show TRAFFIC/VehiclesHighway\nshow TRAFFIC/VehiclesHighway/TrafficModCarSpawner\nshow " + Cars + "\n");
            NoErrors(output);
            string traffic = Runner.After(output, "show TRAFFIC");
            Assert.Contains("+ PerajarviDecider spawner=TrafficModCarSpawner", traffic);
            Assert.Contains("+ DespawnCarsOnSleep spawner=TrafficModCarSpawner manager=UniqueCarSpawner", traffic);
            // The routes are expected as children in exactly this order.
            Assert.Equal(new[] { "Highway", "Brakezones_Modded", "Routes_Modded" }, Children(Runner.After(output, "show TRAFFIC/Routes")));
            string highway = Runner.After(output, "show TRAFFIC/VehiclesHighway");
            // The per-action on/off list shows which actions in that state are enabled.
            Assert.Contains("state Check day (active) actions on,on,on,off,off", highway);
            Assert.Contains("state Car actions off", highway);
            // The vanilla car spawners stay as inactive children, and the added spawner and car
            // folder come last.
            Assert.Equal(new[] { "SVOBODA (inactive)", "TRUCK (inactive)", "FITTAN (inactive)", "LAMORE (inactive)", "VICTRO (inactive)", "TrafficModCarSpawner", "TrafficModCars" }, Children(highway));
            string spawner = Runner.After(output, "show TRAFFIC/VehiclesHighway/TrafficModCarSpawner");
            Assert.Contains("RespawnOnSleep=True DontRegenCars=False", spawner);
            Assert.Contains("night=False carsSpawned=True minCars=12 maxCars=14", spawner);
            Assert.Contains("UniqueCarSpawner", Children(spawner));
            string[] cars = Traffic(Runner.After(output, "show " + Cars));
            Assert.InRange(cars.Length, 12, 13);
            // Each car name is a car kind followed by an underscore and a number.
            Assert.All(cars, n => Assert.Matches("^(CommonCar1|CommonCar2|RareCar|VeryRareCar)_[0-9]+$", n));
        }

        [Fact]
        public void EnteringTheHighwayRegeneratesTheTrafficFewerAtNightUnlessRegenerationIsOff()
        {
            // The car folder is shown once in daytime and again after the highway is re-entered at
            // night.
            string script = "continue\nframes 1\nshow " + Cars + "\nactive TRAFFIC/VehiclesHighway false\nframes 1\n"
                + "set MAP/SUN/Pivot/SUN Color.Night true\nactive TRAFFIC/VehiclesHighway true\nframes 1\nshow " + Cars + "\n";
            string output = Runner.Run(script);
            // Upto cuts before the deactivation so After finds the daytime show, not the night
            // one.
            string[] day = Traffic(Runner.After(Upto(output, "active TRAFFIC/VehiclesHighway false"), "show " + Cars));
            string[] night = Traffic(Runner.After(output, "show " + Cars));
            Assert.InRange(day.Length, 10, 24);
            // Night traffic is expected to be 8 or 9 cars, and no name may survive from daytime,
            // which shows the cars were replaced.
            Assert.InRange(night.Length, 8, 9);
            Assert.Empty(day.Intersect(night));

            // The same script with disable_regen set to false keeps the daytime car names
            // unchanged.
            output = Runner.Run("setting TrafficCarExpansion disable_regen false\n" + script);
            string[] kept = Traffic(Runner.After(output, "show " + Cars));
            Assert.Equal(Traffic(Runner.After(Upto(output, "active TRAFFIC/VehiclesHighway false"), "show " + Cars)), kept);
        }

        [Fact]
        public void SleepingRespawnsTheTrafficWhenSetAndClearsTheUniqueCars()
        {
            // The final wait 5 runs after the second shows, so errors printed later in sleep are
            // still caught.
            string script = "continue\nframes 1\nshow " + Cars + "\nshow " + Unique + "\nset PlayerSleeps true\nwait 7\nshow " + Cars + "\nshow " + Unique + "\nwait 5\n";
            string output = Runner.Run(script);
            // (?m) lets ^ match at every line start, so any error line in that output fails.
            Assert.DoesNotMatch("(?m)^error:", Runner.After(output, "wait 5"));
            string before = Upto(output, "set PlayerSleeps true");
            // The trailing space stops "3" from matching a longer number such as 30.
            Assert.Contains("CarsSpawned=3 ", Runner.After(before, "show " + Unique));
            Assert.Empty(Traffic(Runner.After(before, "show " + Cars)).Intersect(Traffic(Runner.After(output, "show " + Cars))));
            Assert.NotEmpty(Traffic(Runner.After(output, "show " + Cars)));
            string unique = Runner.After(output, "show " + Unique);
            Assert.Contains("CarsSpawned=0 ", unique);
            // After sleep only the six sub-spawners remain, so every unique car is removed.
            Assert.Equal(new[] { "SundayCarSpawner", "DrunkSpawner", "Unique1", "Unique2", "Unique3", "Unique4" }, Children(unique));

            // With sleep_regen false the traffic names are unchanged, but the unique cars are
            // still cleared.
            output = Runner.Run("setting TrafficCarExpansion sleep_regen false\n" + script);
            Assert.Equal(Traffic(Runner.After(Upto(output, "set PlayerSleeps true"), "show " + Cars)), Traffic(Runner.After(output, "show " + Cars)));
            Assert.Contains("CarsSpawned=0 ", Runner.After(output, "show " + Unique));
        }

        [Fact]
        public void UniqueCarsStopAtThreeTheDrunkComesAtNightAndTheMuscleCarOnSunday()
        {
            // {0} receives the command run between deactivating and reactivating the spawner, so
            // each toggle respawns under the new time or day.
            string toggle = "active " + Unique + " false\n{0}active " + Unique + " true\nframes 1\nshow " + Unique + "\n";
            string output = Runner.Run("continue\nframes 1\nshow " + Unique + "\n"
                + string.Format(toggle, "set MAP/SUN/Pivot/SUN Color.Time 23\n")
                + string.Format(toggle, "set MAP/SUN/Pivot/SUN Color.Time 6\n")
                + string.Format(toggle, "set GlobalDay 7\n")
                + string.Format(toggle, "set MAP/SUN/Pivot/SUN Color.Time 7\n"));
            // Skip(1) drops the text before the first show; five shows are expected, the initial
            // one plus one per toggle.
            string[] shows = Regex.Split(output, "> show " + Unique + "\n").Skip(1).Select(Until).ToArray();
            Assert.Equal(5, shows.Length);
            string[] spawners = { "SundayCarSpawner", "DrunkSpawner", "Unique1", "Unique2", "Unique3", "Unique4" };
            Assert.Equal(spawners.Concat(new[] { "VeryRareCar", "CommonCar1", "VeryRareCar" }), Children(shows[0]));
            Assert.Contains("DrunkCar", Children(shows[1]));
            Assert.DoesNotContain("DrunkCar", Children(shows[2]));
            // After the hour is set to 6 the list starts with four nulls.
            Assert.Contains("SpawnedCarsList=[null, null, null, null, ", shows[2]);
            Assert.DoesNotContain("MuscleCar", Children(shows[3]));
            // The muscle car is expected only once day 7 and hour 7 are both set.
            Assert.Contains("MuscleCar", Children(shows[4]));
        }

        [Fact]
        public void ACarBrakesBehindAnotherAndForgetsItWhenTheRayHitsSomethingElseOrItIsGone()
        {
            string a = Unique + "/CommonCar1";
            // a is a unique car and b a spawned traffic car placed 15 units ahead in the same
            // lane, both facing the same way.
            string b = Cars + "/CommonCar2_9919";
            // The quotes keep the names with spaces as single arguments.
            string trigger = "\"SATSUMA(557kg, 248)\"/PlayerTrigger PlayerTrigger ";
            string output = Runner.Run("continue\nmove PLAYER 0 0 3000\nwait 5\nmove " + a + " 2 0 3000\nturn " + a + " 0 0 0\nmove " + b + " 2 0 3015\nturn " + b + " 0 0 0\n"
                + "frames 3\nshow " + a + "/Ray\nshow " + a + "\nactive " + a + "/Overtaking false\nframes 1\nshow " + a + "\n"
                + "state " + trigger + "\"Player in car\"\nframes 1\nmove PLAYER 2 0 3010\nframes 1\nshow " + a + "/Ray\n"
                + "state " + trigger + "\"Wait for player\"\nframes 1\nmove PLAYER 0 0 2000\nframes 1\nshow " + a + "/Ray\ndestroy " + b + "\nframes 2\nshow " + a + "/Ray\n");
            NoErrors(output);
            string[] rays = Regex.Split(output, "> show " + a + "/Ray\n").Skip(1).Select(Until).ToArray();
            Assert.Contains("VehicleDetected=True collider=TriangleDetecter vehicle=CommonCar2_9919", rays[0]);
            // Upto finds the show before Overtaking is disabled: braking is 1 with it active and 0
            // once it is off.
            Assert.Contains("BrakeForce=1 ", Runner.After(Upto(output, "active " + a + "/Overtaking false"), "show " + a));
            Assert.Contains("BrakeForce=0 ", Runner.After(output, "show " + a));
            // With the trigger in "Player in car" and the player between the cars, the ray reports
            // the player's car but VehicleDetected is False.
            Assert.Contains("VehicleDetected=False collider=PLAYER vehicle=SATSUMA", rays[1]);
            Assert.Contains("VehicleDetected=True collider=TriangleDetecter vehicle=CommonCar2_9919", rays[2]);
            // Once b is destroyed and two frames pass, the ray holds neither a collider nor a
            // vehicle.
            Assert.Contains("VehicleDetected=False collider=null vehicle=null", rays[3]);
        }

        [Fact]
        public void CarsDrivePublishTheirLaneAndSpeedAndFlashBeforeTheCheckpoint()
        {
            string car = Unique + "/CommonCar1";
            // The player stands stopped in lane 1 at speed 70 near the car; the car is shown after
            // 4 seconds and again 6 seconds later.
            string output = Runner.Run("continue\nmove PLAYER 0 0 3400\nset PlayerStop true\nset PlayerRoadLane 1\n"
                + "set PLAYER/Pivot/AnimPivot/Camera/FPSCamera PlayerFunctions.PlayerSpeed 70\nwait 4\nshow " + car + "\nwait 6\nshow " + car + "\n");
            NoErrors(output);
            string early = Runner.After(Upto(output, "wait 6"), "show " + car);
            string late = Runner.After(output, "show " + car);
            // The Steering block must list Lane as 2 or -2 and then a speed whose first digit is
            // nonzero.
            Assert.Matches(@"\+ PlayMakerFSM Steering\n      float Lane = -?2\n      float SpeedKMH = [1-9]", late);
            // "pos [^a]*" takes the position text up to the next letter a; the two values must
            // differ, so the car moved.
            Assert.NotEqual(Regex.Match(early, "pos [^a]*").Value, Regex.Match(late, "pos [^a]*").Value);
            Assert.Contains("+ Headlights lights=Lights Disable=False", early);
            // The headlights are enabled at the first show and disabled at the second.
            Assert.Contains("+ Headlights lights=Lights Disable=True", late);
        }
    }
}
