/*
 * Shows a modal window with live readings of the car's PlayMaker variables: part wear, wheel
 * health, suspension, fluid levels, battery charge, tuning settings and damage flags. OnLoad fills
 * fixed lists of entries, each naming a game object, a label and a variable. Update toggles the
 * window on a keybind. While the window is open, Update calls GetCarStatus about once per
 * _updatePeriod to bind each entry to the matching live variable and to find wear and damage
 * variables by name. OnGUI draws the window through EngineInfoGui, which reads the bound variables
 * on every call through DisplayLabel, so the values shown follow the game between scans.
 */
using HutongGames.PlayMaker;
using MSCLoader;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EngineInfo
{
    public class EngineInfo : Mod
    {
        /// <summary>
        /// Chooses which page EngineInfoGui draws, starting on the wear page. The Wear and Tuning
        /// buttons set both page flags, so only one of them is true at a time.
        /// </summary>
        private bool _showWearPage = true;
        /// <summary>
        /// Window visibility. Only toggleGUI changes it, and toggleGUI also copies it into the
        /// game's PlayerInMenu flag.
        /// </summary>
        private bool _guiShow;
        private bool _showTuningPage;
        /// <summary>
        /// Seconds between scans in Update. _timer adds up Time.deltaTime and is set back to 0
        /// after each scan rather than reduced by the period.
        /// </summary>
        private float _updatePeriod = 1;
        private float _timer;
        /// <summary>
        /// Computed once when the mod is constructed, so a later change of resolution does not move
        /// it. On a 1920x1080 screen the window starts at (660, 240) and is 600 wide and 650 tall.
        /// </summary>
        private readonly Rect _mainGui = new Rect(Screen.width / 2 - 300, Screen.height / 2 - 300, 600, 650);
        private readonly Keybind _showWearGuiKeybind = new Keybind("EngineInfoGuyKey", "EngineInfo Gui", KeyCode.F, KeyCode.RightAlt);
        /// <summary>
        /// These lists are filled once in OnLoad. GetCarStatus only rebinds the NamedVariable of
        /// their entries and never adds or removes entries.
        /// </summary>
        private readonly List<FsmVariableDetails> _tuningElements = new List<FsmVariableDetails>();
        private readonly List<FsmVariableDetails> _wheelElements = new List<FsmVariableDetails>();
        private readonly List<FsmVariableDetails> _suspensionElements = new List<FsmVariableDetails>();
        private readonly List<FsmVariableDetails> _fluidElements = new List<FsmVariableDetails>();
        /// <summary>
        /// DisplayLabel divides its raw value by 10 when ShowTuningPage shows it.
        /// </summary>
        private readonly FsmVariableDetails _battery = new FsmVariableDetails("Battery", "Battery", "Charge");
        /// <summary>
        /// Keyed two ways. Variables on the MechanicalWear object are keyed by their full variable
        /// name, and objects whose FSM has a float named Wear are keyed by object name. Entries
        /// stay across scans and only their binding is replaced.
        /// </summary>
        private Dictionary<string, FsmVariableDetails> wearElements = new Dictionary<string, FsmVariableDetails>();
        /// <summary>
        /// Replaced as a whole list at the end of each scan.
        /// </summary>
        private List<FsmVariableDetails> wearElementsSorted = new List<FsmVariableDetails>();
        /// <summary>
        /// Keyed by game object name for each FSM that holds a bool named Damaged. As with wear,
        /// entries are never removed.
        /// </summary>
        private Dictionary<string, FsmVariableDetails> damagedElements = new Dictionary<string, FsmVariableDetails>();
        private List<FsmVariableDetails> damagedElementsSorted = new List<FsmVariableDetails>();

        /// <summary>
        /// The first scan sets this, and nothing in this class clears it.
        /// </summary>
        private bool _motorStatusUpdated;
        public override string ID => "EngineInfo";
        public override string Name => "EngineInfo";
        public override string Author => "Dev (original: ModMaker)";
        public override string Version => "1.2.1";
        private GUIStyle _textStyle;
        private GUIStyle _valueStyle;

        public override void OnLoad()
        {
            // GetCarStatus matches these entries against FSMs named Data on the game object given
            // first, and reads the float variable given third. Two entries can share one object,
            // as the brake cylinder entries do.
            _fluidElements.Add(new FsmVariableDetails("Racing Radiator", "Racing Radiator Water", "Water"));
            _fluidElements.Add(new FsmVariableDetails("Radiator", "Radiator Water", "Water"));
            _fluidElements.Add(new FsmVariableDetails("FuelTank", "Fuel", "FuelLevel"));
            _fluidElements.Add(new FsmVariableDetails("Oilpan", "Oil", "Oil"));
            _fluidElements.Add(new FsmVariableDetails("BrakeMasterCylinder", "Brake Fluid F", "BrakeFluidF"));
            _fluidElements.Add(new FsmVariableDetails("BrakeMasterCylinder", "Brake Fluid R", "BrakeFluidR"));
            _fluidElements.Add(new FsmVariableDetails("ClutchMasterCylinder", "Clutch Fluid", "ClutchFluid"));
            _fluidElements.Add(new FsmVariableDetails("MechanicalWear", "MW tightness", "Tightness"));

            _wheelElements.Add(new FsmVariableDetails("wheelFL", "Wheel FL", "Health"));
            _wheelElements.Add(new FsmVariableDetails("wheelFR", "Wheel FR", "Health"));
            _wheelElements.Add(new FsmVariableDetails("wheelRL", "Wheel RL", "Health"));
            _wheelElements.Add(new FsmVariableDetails("wheelRR", "Wheel RR", "Health"));

            // These use the same objects as the wheel entries, but are read from the Data FSM as a
            // Vector3, so DisplayLabel shows them with ToString.
            _suspensionElements.Add(new FsmVariableDetails("wheelFL", "Suspension FL Angle", "Rotation"));
            _suspensionElements.Add(new FsmVariableDetails("wheelFR", "Suspension FR Angle", "Rotation"));
            _suspensionElements.Add(new FsmVariableDetails("wheelRL", "Suspension RL Angle", "Rotation"));
            _suspensionElements.Add(new FsmVariableDetails("wheelRR", "Suspension RR Angle", "Rotation"));

            _tuningElements.Add(new FsmVariableDetails("RockerShaft", "Cylinder 1 Exhaust", "cyl1exhaust"));
            _tuningElements.Add(new FsmVariableDetails("RockerShaft", "Cylinder 2 Exhaust", "cyl2exhaust"));
            _tuningElements.Add(new FsmVariableDetails("RockerShaft", "Cylinder 3 Exhaust", "cyl3exhaust"));
            _tuningElements.Add(new FsmVariableDetails("RockerShaft", "Cylinder 4 Exhaust", "cyl4exhaust"));
            _tuningElements.Add(new FsmVariableDetails("RockerShaft", "Cylinder 1 Intake", "cyl1intake"));
            _tuningElements.Add(new FsmVariableDetails("RockerShaft", "Cylinder 2 Intake", "cyl2intake"));
            _tuningElements.Add(new FsmVariableDetails("RockerShaft", "Cylinder 3 Intake", "cyl3intake"));
            _tuningElements.Add(new FsmVariableDetails("RockerShaft", "Cylinder 4 Intake", "cyl4intake"));
            _tuningElements.Add(new FsmVariableDetails("Distributor", "Distributor Spark Angle", "SparkAngle"));
            _tuningElements.Add(new FsmVariableDetails("Carburator", "Carburetor Adjust", "IdleAdjust"));
            _tuningElements.Add(new FsmVariableDetails("Twin Carburators", "Twin Carburetor Adjust", "IdleAdjust"));
            _tuningElements.Add(new FsmVariableDetails("Racing Carburators", "Racing Carb. Adjust 1", "Adjust1"));
            _tuningElements.Add(new FsmVariableDetails("Racing Carburators", "Racing Carb. Adjust 2", "Adjust2"));
            _tuningElements.Add(new FsmVariableDetails("Racing Carburators", "Racing Carb. Adjust 3", "Adjust3"));
            _tuningElements.Add(new FsmVariableDetails("Racing Carburators", "Racing Carb. Adjust 4", "Adjust4"));
            _tuningElements.Add(new FsmVariableDetails("CamshaftGear", "Camshaft Gear Alignment", "Angle"));
            _tuningElements.Add(new FsmVariableDetails("SteeringRod_FL", "Steering FL Alignment", "Alignment"));
            _tuningElements.Add(new FsmVariableDetails("SteeringRod_FR", "Steering FR Alignment", "Alignment"));
            _tuningElements.Add(new FsmVariableDetails("Gears", "Gear Ratio", "FinalGear"));

            // Registering the keybind is what lets IsDown in Update report it.
            Keybind.Add(this, _showWearGuiKeybind);
        }

        public override void Update()
        {
            if (_showWearGuiKeybind.IsDown())
            {
                toggleGUI();
            }

            // Scans run only when Application.loadedLevel is 3 and the window is open, so nothing
            // is read in other levels or while the window is hidden.
            if (_guiShow && Application.loadedLevel == 3)
            {
                // The first scan runs as soon as the window opens instead of waiting for the
                // timer, so values appear at once.
                if (!_motorStatusUpdated)
                {
                    _motorStatusUpdated = true;
                    GetCarStatus();
                }
                _timer += Time.deltaTime;
                // With a period of 1 second, a new scan runs about once a second, on the main
                // thread, since engine objects and FSMs can only be read there.
                if (_timer > _updatePeriod)
                {
                    GetCarStatus();
                    _timer = 0;
                }
            }
        }
        public override void OnGUI()
        {
            GUI.backgroundColor = Color.black;
            // The styles are rebuilt on every OnGUI call because GUI.skin can only be used inside
            // OnGUI. Both are green labels, with names aligned left and values aligned right.
            _textStyle = new GUIStyle(GUI.skin.GetStyle("Label"))
            {
                alignment = TextAnchor.MiddleLeft
            };
            _textStyle.normal.textColor = Color.green;
            _valueStyle = new GUIStyle(GUI.skin.GetStyle("Label"))
            {
                alignment = TextAnchor.MiddleRight
            };
            _valueStyle.normal.textColor = Color.green;
            if (Application.loadedLevel == 3 && _guiShow)
            {
                // A modal window with id 1 blocks input to other GUI windows while it is open, and
                // EngineInfoGui draws its contents.
                GUI.ModalWindow(1, _mainGui, EngineInfoGui, $"<color=green><b>Engine Info  v{Version}</b></color>");
            }
        }

        /// <summary>
        /// Draws the name in a box widthName wide and the value in the box to its right, both 25
        /// pixels high. An unbound entry shows (Not found). editFunc formats only FsmFloat values;
        /// a null editFunc or any other variable type falls back to the variable's ToString.
        /// </summary>
        private void DisplayLabel(FsmVariableDetails fsm, int left, int offset, int widthName, int widthVal, Func<float, string> editFunc)
        {
            GUI.Label(new Rect(left, offset, widthName, 25), fsm.DisplayName, _textStyle);
            string displayValue = "(Not found)";
            if (fsm.NamedVariable != null)
            {
                if (editFunc == null || !(fsm.NamedVariable is FsmFloat floatVal))
                {
                    displayValue = fsm.NamedVariable.ToString();
                }
                else
                {
                    displayValue = editFunc(floatVal.Value);
                }
            }
            GUI.Label(new Rect(left + widthName, offset, widthVal, 25), displayValue, _valueStyle);
        }

        private void toggleGUI()
        {
            // Opening is refused while PlayerInMenu is already true, so the window does not open
            // over another menu, but closing is always allowed. Setting PlayerInMenu to the window
            // state makes the game treat the window as a menu while it is shown.
            if (!_guiShow && FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value) { return; }
            _guiShow = !_guiShow;
            FsmVariables.GlobalVariables.FindFsmBool("PlayerInMenu").Value = _guiShow;
        }

        private void EngineInfoGui(int id)
        {
            // Returning after Close skips drawing the page on this call, since the window has just
            // been hidden.
            if (GUI.Button(new Rect(_mainGui.width - 70, 10, 60, 30), "Close"))
            {
                this.toggleGUI();
                return;
            }
            if (GUI.Button(new Rect(10, 10, 60, 30), "Wear"))
            {
                _showWearPage = true;
                _showTuningPage = false;
            }
            if (GUI.Button(new Rect(80, 10, 60, 30), "Tuning"))
            {
                _showWearPage = false;
                _showTuningPage = true;
            }
            if (_showWearPage)
            {
                ShowWearPage();
            }
            if (_showTuningPage)
            {
                ShowTuningPage();
            }
        }

        void ShowTuningPage()
        {
            // Two columns both start at y 40: fluids and battery at x 20, and tuning values at x
            // 320. Each row moves down 20 pixels.
            int offset = 40;
            foreach(FsmVariableDetails element in _fluidElements)
            {
                // A fluid value of 3.5, for example, shows as 3.500 L.
                this.DisplayLabel(element, 20, offset, 150, 100, floatVal => floatVal.ToString("0.000") + " L");
                offset += 20;
            }
            offset += 20; // separator
            // A raw charge of 126 shows as 12.600 V.
            this.DisplayLabel(_battery, 20, offset, 150, 100, floatVal => (floatVal / 10f).ToString("0.000") + " V");
            offset += 20;

            // Reset so the tuning column lines up with the top of the fluid column.
            offset = 40;
            foreach (FsmVariableDetails element in _tuningElements)
            {
                this.DisplayLabel(element, 320, offset, 150, 100, floatVal => floatVal.ToString("0.000"));
                offset += 20;
            }
        }

        void ShowWearPage()
        {
            int offset = 40;
            foreach (FsmVariableDetails wearelement in this.wearElementsSorted)
            {
                // Only the entry whose display name is AlternatorBelt is inverted, so a raw value
                // of 30 shows as 70.00 %.
                if (wearelement.DisplayName.Equals("AlternatorBelt"))
                {
                    this.DisplayLabel(wearelement, 20, offset, 150, 100, floatVal => (100f - floatVal).ToString("0.00") + " %");
                }
                else
                {
                    this.DisplayLabel(wearelement, 20, offset, 150, 100, floatVal => floatVal.ToString("0.00") + " %");
                }
                offset += 20;

            }

            offset += 20; // separator

            foreach (FsmVariableDetails wheelelement in this._wheelElements)
            {
                this.DisplayLabel(wheelelement, 20, offset, 150, 100,
                    floatVal => floatVal.ToString("0.00") + " %");
                offset += 20;
            }

            offset += 20; // separator

            foreach (FsmVariableDetails suspensionelement in this._suspensionElements)
            {
                // Passing null makes DisplayLabel print the Vector3 through ToString.
                this.DisplayLabel(suspensionelement, 20, offset, 150, 100, null);
                offset += 20;
            }

            // The right column at x 320 lists only parts whose Damaged flag is true, and leaves no
            // gap for undamaged parts.
            offset = 40;
            foreach (FsmVariableDetails element in damagedElementsSorted)
            {
                // The cast holds because damagedElements only receives variables from FindFsmBool.
                if (element.NamedVariable != null && ((FsmBool)element.NamedVariable).Value)
                {
                    GUI.Label(new Rect(320, offset, 200, 25), element.DisplayName + ": Damaged", _valueStyle);
                    offset += 20;
                }
            }
        }


        /// <summary>
        /// Runs on the main thread, from Update. It walks every PlayMaker FSM and re-binds each tracked entry to
        /// the live variable it finds, so later reads see current game values. Entries keep their
        /// previous binding when no matching FSM is found during a scan.
        /// </summary>
        private void GetCarStatus()
        {

            // Makes one pass over all FSMs and checks each FSM against every list, so the work
            // grows with the number of FSMs times the number of entries.
            foreach (PlayMakerFSM fsm in PlayMakerFSM.FsmList)
            {
                #region Individual Car Part Checks

                // Wheel health comes from FSMs named Condition, matched by game object name.
                // Suspension, tuning, fluid and battery values come from FSMs named Data.
                if ("Condition".Equals(fsm.FsmName))
                {
                    foreach (FsmVariableDetails wheelelement in _wheelElements)
                    {
                        if (fsm.gameObject.name.Equals(wheelelement.GameObject))
                        {
                            wheelelement.NamedVariable = fsm.FsmVariables.FindFsmFloat(wheelelement.VariableName);
                        }
                    }
                }

                if ("Data".Equals(fsm.FsmName))
                {
                    foreach (FsmVariableDetails suspensionelement in _suspensionElements)
                    {
                        if (fsm.gameObject.name.Equals(suspensionelement.GameObject))
                        {
                            suspensionelement.NamedVariable = fsm.FsmVariables.FindFsmVector3(suspensionelement.VariableName);
                        }
                    }


                    /*handle tuning parameters*/
                    foreach (FsmVariableDetails vardetail in _tuningElements)
                    {
                        if (fsm.gameObject.name.Equals(vardetail.GameObject))
                        {
                            vardetail.NamedVariable = fsm.FsmVariables.FindFsmFloat(vardetail.VariableName);
                        }
                    }

                    /*handle fluid levels*/
                    foreach (FsmVariableDetails vardetail in _fluidElements)
                    {
                        if (fsm.gameObject.name.Equals(vardetail.GameObject))
                        {
                            vardetail.NamedVariable = fsm.FsmVariables.FindFsmFloat(vardetail.VariableName);
                        }
                    }

                    /*handle battery*/
                    if (fsm.gameObject.name.Equals(_battery.GameObject))
                    {
                        _battery.NamedVariable = fsm.FsmVariables.FindFsmFloat(_battery.VariableName);
                    }
                }
                #endregion
                #region General Wear/Damage Detection

                // On the MechanicalWear object, each float whose name starts with Wear becomes its
                // own entry, labelled with the name minus those four letters, so WearX shows as X.
                if ("MechanicalWear".Equals(fsm.gameObject.name))
                {
                    foreach (var variable in fsm.FsmVariables.GetAllNamedVariables())
                    {
                        if (variable.Name.StartsWith("Wear") && variable is FsmFloat)
                        {
                            if (wearElements.ContainsKey(variable.Name))
                            {
                                wearElements[variable.Name].NamedVariable = variable;

                            }
                            else
                            {
                                var wearDetail = new FsmVariableDetails(fsm.gameObject.name, variable.Name.Substring(4), variable.Name);
                                wearDetail.NamedVariable = variable;
                                wearElements.Add(variable.Name, wearDetail);
                            }
                        }
                    }
                }

                // Whatever the FSM's name, any FSM with a float named Wear gives an entry keyed
                // and labelled by its object name. If several FSMs match one object, the last one
                // scanned holds the binding.
                if (fsm.FsmVariables.FindFsmFloat("Wear") != null)
                {
                    if (wearElements.ContainsKey(fsm.gameObject.name))
                    {
                        wearElements[fsm.gameObject.name].NamedVariable = fsm.FsmVariables.FindFsmFloat("Wear");

                    }
                    else
                    {
                        var wearDetail = new FsmVariableDetails(fsm.gameObject.name, fsm.gameObject.name, "Wear");
                        wearDetail.NamedVariable = fsm.FsmVariables.FindFsmFloat("Wear");
                        wearElements.Add(fsm.gameObject.name, wearDetail);
                    }
                }

                // Damaged flags follow the same pattern and feed the right column of the wear
                // page.
                if (fsm.FsmVariables.FindFsmBool("Damaged") != null)
                {
                    if (damagedElements.ContainsKey(fsm.gameObject.name))
                    {
                        damagedElements[fsm.gameObject.name].NamedVariable = fsm.FsmVariables.FindFsmBool("Damaged");
                    }
                    else
                    {
                        var wearDetail = new FsmVariableDetails(fsm.gameObject.name, fsm.gameObject.name, "Damaged");
                        wearDetail.NamedVariable = fsm.FsmVariables.FindFsmBool("Damaged");
                        damagedElements.Add(fsm.gameObject.name, wearDetail);
                    }
                }
                #endregion
            }

            // New sorted lists are built from the dictionaries after the pass, since dictionary
            // order is not defined. The pages then show entries in alphabetical order of display
            // name.
            wearElementsSorted = wearElements.Values.ToList();
            wearElementsSorted.Sort((we1, we2) => we1.DisplayName.CompareTo(we2.DisplayName));
            damagedElementsSorted = damagedElements.Values.ToList();
            damagedElementsSorted.Sort((we1, we2) => we1.DisplayName.CompareTo(we2.DisplayName));
        }
    }
}
