using System;
using MSCLoader;
using static HutongGames.PlayMaker.FsmVariables;

namespace NoOverheating
{
	public class NoOverheating : Mod
	{
		public override string ID => "NoOverheating"; //Your mod ID (unique)
		public override string Name => "No Overheating"; //You mod name
		public override string Author => "Alex Sample"; //Your Username
		public override string Version => "1.0"; //Version

		public override string Description => "The engine no longer overheats"; //Short description of your mod
		public override void ModSetup()
		{
			SetupFunction(Setup.Update, Mod_Update);
			SetupFunction(Setup.ModSettings, Mod_Settings);
		}

		private void Mod_Settings()
		{
			//All settings should be created here. 
			//DO NOT put anything else here that isn't settings thing.
		}

		/// <summary>
		/// This writes the game's global EngineTemp float, so anything reading it sees the capped
		/// value.
		/// </summary>
		private void Mod_Update()
		{
			//Called once per frame when the game is running
			if (GlobalVariables.FindFsmFloat("EngineTemp").Value >= 83)
			{
				ModConsole.Print("Engine overheating! cooling to 80C!");
				// Resetting to 80, three below the 83 trigger, makes the notice print once per
				// climb rather than every frame.
				GlobalVariables.FindFsmFloat("EngineTemp").Value = 80f;
			}
		}
	}	//exit NoOverheating
}	//exit namespace
