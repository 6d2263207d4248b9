/*
 * Maps an integer inside a range onto a gradient of evenly spaced colors, blending between the two
 * colors around the value.
 */
using UnityEngine;

namespace MyNamespace {
    public class Utils {
        public static Color ValueToColor(int value,Vector2 valueRange,Color[] colors)
        {
            // Example: range 0 to 100, three colors, value 75. Normalized is 0.75 and index is
            // floor(1.5) = 1; the local fraction is (0.75 - 0.5) / 0.5 = 0.5, so the result is
            // halfway from colors[1] to colors[2].
            float normalized =( value - valueRange.x)/(valueRange.y-valueRange.x);

            int index = (int)Mathf.Floor(normalized*(colors.Length-1));
            // At or above the range maximum the index reaches the last slot, which has no next
            // color, so that color is returned as is.
            if (index>=colors.Length-1)
            {
                return colors[colors.Length-1];
            }
            else
            {
                float ColorRange = normalized-(index*(1f/(colors.Length-1)));
                float normalizedColorRange = ColorRange/(1f/(colors.Length-1));
                return  Color.Lerp(colors[index],colors[index+1],normalizedColorRange);
            }
        }
    }
}
