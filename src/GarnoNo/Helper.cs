using UnityEngine;

namespace GarnoNo
{
    public static class Helper
    {
        /// <summary>
        /// A screen taller than 2:1, as the notched phones have.
        /// </summary>
        public static bool IsIPhoneX { get { return Screen.height > Screen.width * 2; } }

        public static Color ChangeAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        public static T GetRandom<T>(this T[] array)
        {
            return array[Random.Range(0, array.Length)];
        }
    }
}
