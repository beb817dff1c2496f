/*
 * Lets string.IsNullOrEmpty be called as an extension, even on null.
 */
namespace GARVINOR.Plugins.String{

public static class StringExtensions {

	public static bool IsNullOrEmpty (this string str) {
		return string.IsNullOrEmpty (str);
	}
}
}
