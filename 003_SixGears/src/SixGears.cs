/*
 * Runs once when the mod loads: it looks up the Satsuma car object by its exact scene name and
 * adds two more gear ratios to its Drivetrain component, then prints a confirmation. If no object
 * has that name, nothing changes and nothing is printed.
 */
using MSCLoader;
using System.Collections.Generic;
using UnityEngine;

namespace SixGears
{
    public partial class SixGears : Mod
    {
        public override string ID => "SixGears";
        public override string Name => "SixGearsReloaded";
        public override string Author => "Sam Example, Modder_01";
        public override string Version => "1.0.3";

        public override void OnLoad()
        {
            // get satsuma object
            GameObject satsuma = GameObject.Find("SATSUMA(557kg, 248)");

            if (satsuma != null) {
                // edit drivetrain component of satsuma
                drivetrain = satsuma.GetComponent<Drivetrain>();

                float[] oldRatios = drivetrain.gearRatios;
                List<float> newRatios = new List<float>();

                newRatios.AddRange(oldRatios);
                // The two ratios go after all existing entries, so they become the last gears in
                // the array.
                newRatios.Add(0.81f);
                newRatios.Add(0.68f);
                
                // This replaces the array reference, so repeated loads would keep adding ratios.
                drivetrain.gearRatios = newRatios.ToArray();

                ModConsole.Print("Updated Satsuma gear ratios");
            }
        }
    }
}
