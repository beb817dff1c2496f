/*
 * Color helpers: one keeps a color's RGB but takes its alpha from another color, and one formats
 * RGB as six uppercase hex digits with no leading # and no alpha.
 */
namespace GARVINOR.Plugins.Color {
    using UnityEngine;

    public class ColorTools {

        public static Color MixRGBAndA(Color rgb, Color alphaSource)
        {
            return new Color(rgb.r, rgb.g, rgb.b, alphaSource.a);
        }
        
        private static char IntToHex(int base10Value)
        {
            string hexChars = "0123456789ABCDEF";
            return hexChars[base10Value];
        }


        public static string ToHex (Color color)
        {
            // Each channel is scaled to 0–255 and split into high and low hex digits: r 0.2 gives
            // 51, so 51/16 floors to 3 and 51%16 is 3, giving "33".
            var r = Mathf.Round(color.r * 255);
            var g = Mathf.Round(color.g * 255);
            var b = Mathf.Round(color.b * 255);

            var hex1 = IntToHex(Mathf.FloorToInt(r / 16));
            var hex2 = IntToHex(Mathf.RoundToInt(r % 16));
            var hex3 = IntToHex(Mathf.FloorToInt(g / 16));
            var hex4 = IntToHex(Mathf.RoundToInt(g % 16));
            var hex5 = IntToHex(Mathf.FloorToInt(b / 16));
            var hex6 = IntToHex(Mathf.RoundToInt(b % 16));

            return string.Format("{0}{1}{2}{3}{4}{5}", hex1, hex2, hex3, hex4, hex5, hex6);
        }
    }
}
