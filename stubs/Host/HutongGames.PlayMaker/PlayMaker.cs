// Stand-in for PlayMaker (HutongGames.PlayMaker): PlayMakerFSM components holding an Fsm with named, typed
// variables and states (one active, each with actions that can be disabled), the global variables, and
// PlayMakerArrayListProxy. States do not run: the world and the runner set variables and the active state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public abstract class NamedVariable
    {
        protected NamedVariable(string name)
        {
            Name = name;
        }

        public string Name { get; set; } = "";
        public abstract object RawValue { get; set; }
        public abstract string TypeName { get; }
        public override string ToString() => Convert.ToString(RawValue, CultureInfo.InvariantCulture) ?? "";
    }

    [Serializable]
    public class FsmFloat : NamedVariable
    {
        public FsmFloat(string name) : base(name)
        {
        }

        public float Value { get; set; }
        public override object RawValue { get { return Value; } set { Value = Convert.ToSingle(value, CultureInfo.InvariantCulture); } }
        public override string TypeName => "float";
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    [Serializable]
    public class FsmInt : NamedVariable
    {
        public FsmInt(string name) : base(name)
        {
        }

        public int Value { get; set; }
        public override object RawValue { get { return Value; } set { Value = Convert.ToInt32(value, CultureInfo.InvariantCulture); } }
        public override string TypeName => "int";
    }

    [Serializable]
    public class FsmBool : NamedVariable
    {
        public FsmBool(string name) : base(name)
        {
        }

        public bool Value { get; set; }
        public override object RawValue { get { return Value; } set { Value = Convert.ToBoolean(value, CultureInfo.InvariantCulture); } }
        public override string TypeName => "bool";
        public override string ToString() => Value ? "True" : "False";
    }

    [Serializable]
    public class FsmString : NamedVariable
    {
        public FsmString(string name) : base(name)
        {
        }

        public string Value { get; set; } = "";
        public override object RawValue { get { return Value; } set { Value = value?.ToString(); } }
        public override string TypeName => "string";
    }

    [Serializable]
    public class FsmVector3 : NamedVariable
    {
        public FsmVector3(string name) : base(name)
        {
        }

        public Vector3 Value { get; set; }
        public override object RawValue { get { return Value; } set { Value = (Vector3)value; } }
        public override string TypeName => "vector3";
    }

    [Serializable]
    public class FsmGameObject : NamedVariable
    {
        public FsmGameObject(string name) : base(name)
        {
        }

        public GameObject Value { get; set; }
        public override object RawValue { get { return Value; } set { Value = (GameObject)value; } }
        public override string TypeName => "gameobject";
        public override string ToString() => Value == null ? "None" : Value.name;
    }

    [Serializable]
    public class FsmVariables
    {
        public List<NamedVariable> Variables = new List<NamedVariable>();

        /// <summary>The game's global variables; PlayMakerGlobals.Instance.Variables is the same object.</summary>
        public static FsmVariables GlobalVariables { get; } = new FsmVariables();

        public FsmFloat[] FloatVariables => Variables.OfType<FsmFloat>().ToArray();
        public NamedVariable[] GetAllNamedVariables() => Variables.ToArray();
        public NamedVariable GetVariable(string name) => Variables.FirstOrDefault(v => v.Name == name);

        private T Find<T>(string name) where T : NamedVariable => Variables.OfType<T>().FirstOrDefault(v => v.Name == name);
        public FsmFloat FindFsmFloat(string name) => Find<FsmFloat>(name);
        public FsmBool FindFsmBool(string name) => Find<FsmBool>(name);
        public FsmInt FindFsmInt(string name) => Find<FsmInt>(name);
        public FsmString FindFsmString(string name) => Find<FsmString>(name);
        public FsmVector3 FindFsmVector3(string name) => Find<FsmVector3>(name);
        public FsmGameObject FindFsmGameObject(string name) => Find<FsmGameObject>(name);

        /// <summary>As FindFsm*, but a missing variable gives a new unattached one rather than null.</summary>
        public FsmBool GetFsmBool(string name) => Find<FsmBool>(name) ?? new FsmBool(name);

        /// <summary>Makes a variable of a type name used in the world format: float, int, bool, string, vector3, gameobject.</summary>
        public static NamedVariable Create(string type, string name)
        {
            switch (type.ToLowerInvariant())
            {
                case "float": return new FsmFloat(name);
                case "int": return new FsmInt(name);
                case "bool": return new FsmBool(name);
                case "string": return new FsmString(name);
                case "vector3": return new FsmVector3(name);
                case "gameobject": return new FsmGameObject(name);
                default: throw new FormatException("unknown variable type " + type);
            }
        }
    }

    public class PlayMakerGlobals
    {
        public static PlayMakerGlobals Instance { get; } = new PlayMakerGlobals();
        public FsmVariables Variables => FsmVariables.GlobalVariables;
    }

    [Serializable]
    public class FsmStateAction
    {
        public bool Enabled { get; set; } = true;
    }

    [Serializable]
    public class FsmState
    {
        public FsmState(Fsm fsm)
        {
            Fsm = fsm;
        }

        public string Name { get; set; } = "";
        public Fsm Fsm { get; set; }
        public FsmStateAction[] Actions { get; set; } = new FsmStateAction[0];
        public bool Active => Fsm != null && Fsm.ActiveState == this;
    }

    [Serializable]
    public class Fsm
    {
        public string Name { get; set; } = "FSM";
        public PlayMakerFSM Owner { get; set; }
        public FsmState[] States { get; set; } = new FsmState[0];
        public FsmState ActiveState { get; set; }
        public FsmVariables Variables { get; set; } = new FsmVariables();
        public string LastEvent { get; set; }
        public GameObject GameObject => Owner?.gameObject;
        public string OwnerName => Owner?.gameObject.name ?? "";

        /// <summary>Every FSM whose component is enabled on an active object.</summary>
        public static List<Fsm> FsmList => PlayMakerFSM.FsmList.Select(f => f.Fsm).ToList();

        public FsmState GetState(string name) => States.FirstOrDefault(s => s.Name == name);
    }

    public class PlayMakerArrayListProxy : MonoBehaviour
    {
        public ArrayList _arrayList = new ArrayList();
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    private static readonly List<PlayMakerFSM> active = new List<PlayMakerFSM>();

    public HutongGames.PlayMaker.Fsm Fsm { get; set; } = new HutongGames.PlayMaker.Fsm();

    public PlayMakerFSM()
    {
        Fsm.Owner = this;
    }

    public string FsmName
    {
        get { return Fsm.Name; }
        set { Fsm.Name = value; }
    }

    public HutongGames.PlayMaker.FsmVariables FsmVariables => Fsm.Variables;

    /// <summary>A copy, safe to walk while the scene changes.</summary>
    public static List<PlayMakerFSM> FsmList => active.ToList();

    /// <summary>Records the event and prints it; no transition runs.</summary>
    public void SendEvent(string eventName)
    {
        Fsm.LastEvent = eventName;
        UnityEngine.Engine.Log("[fsm] " + transform.Path + " (" + FsmName + ") got " + eventName);
    }

    private void OnEnable()
    {
        Fsm.Owner = this;
        active.Add(this);
    }

    private void OnDisable()
    {
        active.Remove(this);
    }
}

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>PlayMaker's actions live in this namespace; the mods import it but call none of them.</summary>
    [Serializable]
    public class ActivateGameObject : FsmStateAction
    {
    }
}
