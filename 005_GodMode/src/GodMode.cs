/*
 * Runs a My Summer Car mod that suppresses death logic, keeps the player attached to the car while
 * seated, and on request tightens bolted car parts. Each frame, Update first mirrors the car's
 * "Player in car" state onto the player's transform parent, then disables actions in death-related
 * PlayMaker states, then checks the hotkey. The hotkey toggles a flag that OnGUI reads to decide
 * whether to draw a modal settings window. That window's button runs the part lock, which sets a
 * second flag that the window then shows as a label.
 */
using System;
using HutongGames.PlayMaker;
using MSCLoader;
using UnityEngine;

namespace GodMode
{
    /// <summary>
    /// MSCLoader calls OnLoad once and then Update and OnGUI repeatedly; the two private flags are
    /// the only state shared between those calls.
    /// </summary>
    public class GodMode : Mod
    {
        /// <summary>
        /// The default binding combines G with RightControl; it is registered in OnLoad and polled
        /// in Update.
        /// </summary>
        private readonly Keybind GodKey = new Keybind("GodKey", "GodMode Settings Key",KeyCode.G, KeyCode.RightControl);
        /// <summary>
        /// Decides whether OnGUI draws the window; GuiToggle flips it and the Close button clears
        /// it.
        /// </summary>
        private bool _guiShow;
        /// <summary>
        /// Computed once when the mod object is built, using integer halves of the screen size to
        /// center a 400 by 230 box; at 1920x1080 that gives x 760, y 420, and later resolution
        /// changes do not move it.
        /// </summary>
        private readonly Rect _guiBox = new Rect((Screen.width / 2) - 200, (Screen.height / 2) - 120, 400, 230);
        /// <summary>
        /// Set after a completed lock pass and never cleared, so the "PARTS LOCKED" label stays for
        /// the rest of the session.
        /// </summary>
        private bool _partsLocked;
        public override string ID => "GodMode"; //Your mod ID (unique)
        public override string Name => "MSC GodMode"; //You mod name
        public override string Author => "tornelia"; //Your Username
        public override string Version => "1.0.2";

        public override void OnLoad()
        {
            // Without this registration, the GodKey.IsDown check in Update would have no binding
            // behind it.
            Keybind.Add(this, GodKey);
            ModConsole.Print("GodMode by tornelia(JS) has been loaded!");
        }

        public override void OnGUI()
        {
            // These style values are assigned on every GUI pass, before the visibility check,
            // whether or not the window is shown.
            GUI.backgroundColor = Color.black;
            GUI.skin.window.fontSize = 12;
            // Window id 200 is passed through to GodModeWindow, which redraws the contents on each
            // GUI pass while the flag stays true.
            if (_guiShow)
                GUI.ModalWindow(200, _guiBox, GodModeWindow, "GodMode Settings | GodMode by tornelia (JS)");
        }

        /// <summary>
        /// Rectangles here are relative to the 400-wide window, so each control is centered by its
        /// margins: the lock button at x 100 with width 200 leaves 100 on each side. The id
        /// argument is not used.
        /// </summary>
        private void GodModeWindow(int id)
        {
            // A fresh style is built on every draw; both labels use it for centered, bold, white
            // text.
            GUIStyle titleStyle = new GUIStyle
            {
                alignment = TextAnchor.UpperCenter,
                fontSize = 14,
                fontStyle = FontStyle.Bold,
                normal = {textColor = Color.white}
            };
            GUI.Label(new Rect(50, 50, 300, 30), "This will prevent parts from falling off. \n WARNING! Save before you do this!", titleStyle);

            // GUI.Button is true only on the pass that receives the click, so each click runs one
            // full lock pass, and clicking again simply repeats it.
            if (GUI.Button(new Rect(100, 90, 200, 30), "Lock Satsuma Parts"))
            {
                LockSatsumaParts();
            }

            if (_partsLocked)
            {
                GUI.Label(new Rect(50, 140, 300, 30), "PARTS LOCKED", titleStyle);
            }

            // Closing only clears the flag; the hotkey can open the window again.
            if (GUI.Button(new Rect(125, 195, 150, 30), "Close"))
            {
                _guiShow = false;
            }
        }

        /// <summary>
        /// The order is player parenting, then death suppression, then the hotkey. Because
        /// CheckIfInSatsuma rethrows its errors, a failure there ends the frame before RunGodMode
        /// and the key check run.
        /// </summary>
        public override void Update()
        {
            CheckIfInSatsuma();
            RunGodMode();

            // A toggle on each press, so one press opens the window and the next closes it.
            if(GodKey.IsDown()){GuiToggle(); }
        }

        /// <summary>
        /// Searches every PlayMaker FSM for a "PlayerTrigger" whose root object is the car, then
        /// reads that FSM's "Player in car" state. An active state makes the player a child of the
        /// car; an inactive one detaches the player only if the car is the current parent.
        /// </summary>
        private void CheckIfInSatsuma()
        {
            try
            {
                // Both objects are found by exact name each frame. They must exist whenever a
                // matching state is reached, because their transforms are used at that point.
                GameObject playerObj = GameObject.Find("PLAYER");
                GameObject satsumaObj = GameObject.Find("SATSUMA(557kg, 248)");
                //What state is player in?
                foreach (Fsm fsm in Fsm.FsmList)
                {
                    foreach (FsmState fsmState in fsm.States)
                    {
                        // The FSM name test sits inside the state loop, so every FSM's states are
                        // walked, but only states of PlayerTrigger FSMs get past this test.
                        if (fsm.Name == "PlayerTrigger")
                        {
                            if (fsm.GameObject.transform.root.name == "SATSUMA(557kg, 248)")
                            {
                                if (fsmState.Name == "Player in car")
                                {
                                    if (fsmState.Active)
                                    {
                                        // As a child, the player's transform follows the car's
                                        // movement while seated.
                                        playerObj.transform.parent = satsumaObj.transform;
                                    }
                                    // Out of the car, the player no longer follows it.
                                    else if (playerObj.transform.parent == satsumaObj.transform)
                                    {
                                        // The parent check keeps this from detaching the player
                                        // from any parent other than the car.
                                        playerObj.transform.parent = null;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ModConsole.Error(e.ToString());
                ModConsole.Print("ERROR. REPORT TO RACEDEPARTMENT IF THIS ERROR IS SHOWN!");
                // Unlike the other handlers, this one rethrows after logging, so the exception
                // propagates out of Update.
                throw;
            }
        }
        /// <summary>
        /// Every frame, disables all actions of any FSM named "Death", plus the actions of states
        /// named "Death", "Die" or "Die 2" in any FSM. Because it repeats each frame, an action
        /// that gets re-enabled is disabled again on the next frame, and nothing here ever turns
        /// them back on.
        /// </summary>
        private void RunGodMode()
        {
            try
            {

                #region GodMode Damage Settings

                // This walks the whole global FSM list each frame, so the work grows with the
                // number of FSMs times states times actions.
                foreach (Fsm fsm in Fsm.FsmList)
                {
                    foreach (FsmState fsmState in fsm.States)
                    {
                        foreach (FsmStateAction fsmActions in fsmState.Actions)
                        {
                            //Turn Of Damage while GOD MODE is on
                            if (fsm.Name == "Death")
                            {
                                // A match on the FSM name covers every action in every state of
                                // that FSM.
                                fsmActions.Enabled = false;
                            }
                            // The state-name matches apply inside FSMs of any name.
                            if (fsmState.Name == "Death")
                            {
                                fsmActions.Enabled = false;
                            }
                            if (fsmState.Name == "Die 2")
                            {
                                fsmActions.Enabled = false;
                            }
                            if (fsmState.Name == "Die")
                            {
                                fsmActions.Enabled = false;
                            }
                        }
                    }
                }

                #endregion
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed here, so Update still reaches the hotkey check.
                ModConsole.Error(e.ToString());
                ModConsole.Print("ERROR. REPORT TO RACEDEPARTMENT IF THIS ERROR IS SHOWN!");
            }
        }

        /// <summary>
        /// Sets Tightness to 10000 on FSMs under the car whose owner is one of the listed parts.
        /// </summary>
        private void LockSatsumaParts()
        {
            // The lookup sits outside the try. If the car is not found, the call on the next line
            // throws inside the try, the handler logs it, and _partsLocked stays false.
            GameObject satsuma = GameObject.Find("SATSUMA(557kg, 248)");
            try
            {
                #region Tightness Locks
                // Collects PlayMakerFSM components on the car and all its descendants; this
                // overload leaves out inactive children.
                Component[] gameObjectsWithPlayMaker = satsuma.GetComponentsInChildren(typeof(PlayMakerFSM));

                foreach (Component gameObjectComponent in gameObjectsWithPlayMaker)
                {
                    // The cast holds because the components were requested by the PlayMakerFSM
                    // type.
                    PlayMakerFSM gameObjectFsm = (PlayMakerFSM)gameObjectComponent;
                    // Variables are checked by name, so in an FSM that matches, only its Tightness
                    // float changes and its other floats keep their values.
                    foreach (FsmFloat fsmVariablesFloatVariable in gameObjectFsm.FsmVariables.FloatVariables)
                    {
                        // Only FSMs that carry a float named Tightness are touched, and only those
                        // whose owner is one of the bolted parts named below get the new value.
                        if (fsmVariablesFloatVariable.Name == "Tightness")
                        {
                            //CAR
                            #region SUSPENSIONS
                            if (!(gameObjectFsm.Fsm.OwnerName != "halfshaft(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "strut fl(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "wishbone fl(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "halfshaft(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "strut fr(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "wishbone fr(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "trail arm rl(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "shock absorber(rlxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "trail arm rr(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "shock absorber(rrxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "steering rack(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "steering rod fl(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "steering rod fr(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "sub frame(xxxxx)"
                            #endregion
                            #region ENGINE
                            && gameObjectFsm.Fsm.OwnerName != "flywheel(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "block(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "alternator(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "camshaft(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "crankshaft pulley(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "camshaft gear(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "clutch cover plate(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "cylinder head(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "rocker shaft(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "steel headers(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "rocker cover(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "spark plug 1(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "spark plug 2(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "spark plug 3(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "spark plug 4(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "fuel pump(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "electrics(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "starter(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "twin carburators(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "distributor(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "main bearing3(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "main bearing2(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "gearbox(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "drive gear(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "main bearing1(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "oil filter(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "oilpan(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "piston1(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "piston2(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "piston3(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "piston4(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "timing cover(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "water pump(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "water pump pulley(Clone)"
                            #endregion
                            #region DRIVETRAIN
                            && gameObjectFsm.Fsm.OwnerName != "fuel line(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "brake lining(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "brake master cylinder(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "clutch master cylinder(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "fuel strainer(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "racing radiator(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "clutch lining(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "gear linkage(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "gear stick(xxxxx)"
                            #endregion
                            #region INTERIOR
                            && gameObjectFsm.Fsm.OwnerName != "dashboard(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "dashboard meters(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "rpm gauge(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "steering column(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "rally steering wheel(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "Redlining"
                                && gameObjectFsm.Fsm.OwnerName != "Transmission"
                            #endregion
                            #region WHEELS
                            && gameObjectFsm.Fsm.OwnerName != "discbrake(flxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "spindle fl(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "discbrake(frxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "spindle fr(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "drumbrake rl(xxxxx)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel rally fl(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel rally fr(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel rally rl(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel rally rr(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel steel fl(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel steel fr(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel steel rr(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel steel rl(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel spoke rr(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel spoke rl(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel spoke fr(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel spoke fl(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel hayosiko rl(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel hayosiko rr(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel hayosiko fr(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel hayosiko fl(Clone)"
                                && gameObjectFsm.Fsm.OwnerName != "wheel_spindle_fl"
                                && gameObjectFsm.Fsm.OwnerName != "wheel_spindle_rr"
                                && gameObjectFsm.Fsm.OwnerName != "wheel_spindle_fr"
                                && gameObjectFsm.Fsm.OwnerName != "wheel_spindle_r"
                                && gameObjectFsm.Fsm.OwnerName != "drumbrake rr(xxxxx)"
                            #endregion
                            ))
                            {
                                // The negated chain of inequalities is true exactly when OwnerName
                                // equals one of the listed names. For "block(Clone)", one test is
                                // false, so the conjunction is false and its negation true. An
                                // unlisted owner passes every test and is skipped.
                                fsmVariablesFloatVariable.Value = 10000;
                            }
                        }
                    }
                }
                #endregion

                // Reached whenever the loops finish without an exception, even if no FSM matched.
                _partsLocked = true;
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the flag is left as it was.
                ModConsole.Error(e.ToString());
                ModConsole.Print("ERROR. REPORT TO RACEDEPARTMENT IF THIS ERROR IS SHOWN!");

            }
        }

        /// <summary>
        /// Flips _guiShow; Update calls it on the frame the key reads as down.
        /// </summary>
        private void GuiToggle()
        {
            if (_guiShow)
                _guiShow = false;
            else
                _guiShow = true;
        }
    }
}
