/*
 * Builds a random registration string and passes it to the front and rear plate components. The
 * format is three letters, the separator, then three digits, or two digits for short plates.
 */
using UnityEngine;

namespace TrafficCarExpansion
{
    public class PlateGen : MonoBehaviour
    {
        public string char1;
        public string char2;
        public string char3;
        public int Num1;
        public int Num2;
        public int Num3;

        public string PlateValue = "ERROR";
        public RegPlateGen PlateF;
        public RegPlateGen PlateR;

        /// <summary>
        /// The first letter comes from this set, which lacks d, p and w; AllowedChars2 is the full
        /// alphabet, used for the second and third letters.
        /// </summary>
        private string AllowedChars = "abcefghijklmnoqrstuvxyz";
        private string AllowedChars2 = "abcdefghijklmnopqrstuvwxyz";

        public string separator = "-";
        public bool IsTrailer = false;
        public bool IsShort = false;

        void Start()
        {
            Randomize();
        }

        public void Randomize()
        {
            // A trailer's first letter is always p. The replacement is permanent, so later
            // Randomize calls keep it.
            if(IsTrailer) AllowedChars = "p";
                
            char1 = AllowedChars[Random.Range(0, AllowedChars.Length)].ToString();
            char2 = AllowedChars2[Random.Range(0, AllowedChars2.Length)].ToString();
            char3 = AllowedChars2[Random.Range(0, AllowedChars2.Length)].ToString();

            // The first digit is 1 to 9 and the others are 0 to 9, so the number never starts with
            // zero.
            Num1 = Random.Range(1, 10);
            Num2 = Random.Range(0, 10);
            Num3 = Random.Range(0, 10);

            // Example: letters a, b, c and digits 1, 2, 3 give abc-123; a short plate gives
            // abc-12.
            PlateValue = char1 + char2 + char3 + separator + Num1.ToString() + Num2.ToString() + Num3.ToString();

            if(IsShort) PlateValue = char1 + char2 + char3 + separator + Num1.ToString() + Num2.ToString();

            SetupPlate(PlateF);
            SetupPlate(PlateR);
        }

        /// <summary>
        /// Sets the string before enabling the plate component, so the component sees the new value
        /// once enabled.
        /// </summary>
        void SetupPlate(RegPlateGen plate)
        {
            plate.PlateString = PlateValue;
            plate.enabled = true;
        }
    }
}
