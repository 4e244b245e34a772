/*
 * Holds one tracked game variable: where to find it, how to label it, and the live PlayMaker
 * variable that GetCarStatus binds to it.
 */
using HutongGames.PlayMaker;

namespace EngineInfo
{
    public class FsmVariableDetails
    {
        public string GameObject;
        public string DisplayName;
        public string VariableName;
        public NamedVariable NamedVariable;

        public FsmVariableDetails(string gameObject, string displayName, string variableName)
        {
            GameObject = gameObject;
            DisplayName = displayName;
            VariableName = variableName;
        }
    }
}
