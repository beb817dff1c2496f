/*
 * Extension methods that pass color hex conversion and RGB/alpha mixing through to ColorTools.
 */
namespace GARVINOR.Plugins.Color{
using UnityEngine;

public static class ColorExtensions {

	public static string ToHex (this Color color) {
		return ColorTools.ToHex (color);
	}

	public static Color MixRGBAndA (this Color rgb, Color alphaSource) {
		return ColorTools.MixRGBAndA (rgb, alphaSource);
	}
}
}
