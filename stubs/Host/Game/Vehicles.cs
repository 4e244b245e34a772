// Stand-in for the game's own vehicle classes (Drivetrain, Wheel, CarDynamics, Brakelights): plain components
// holding the fields the mods read and write; the game's driving physics is not rebuilt.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    public float[] gearRatios = new float[0];
    public int gear;
    public float rpm;
    public float throttle;
    public float maxPower;
    public float maxPowerRPM;
    public float maxTorque;
    public float maxTorqueRPM;
    public float maxRPM;
    public float finalDriveRatio;
}

public class Wheel : MonoBehaviour
{
    public float radius;
}

public class CarDynamics : MonoBehaviour
{
}

public class Brakelights : MonoBehaviour
{
    public CarDynamics dyna;
}
