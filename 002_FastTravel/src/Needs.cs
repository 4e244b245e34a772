/*
 * Groups eight float values under need names such as thirst, hunger, stress and alcohol.
 */
namespace FastTravel
{
    public struct Needs
    {
        public float thirst;
        public float hunger;
        public float stress;
        public float urine;
        public float fatigue;
        public float dirtiness;
        public float alcohol;
        public float alcoholAdjusted;
    }
}
