/*
 * Parses a member name into enum T; Enum.Parse throws on unknown names.
 */
namespace GARVINOR.Plugins.Enum{

public static class EnumExtensions {

	public static T ToEnum<T> (this string name) {
		return (T)System.Enum.Parse (typeof (T), name);
	}
}
}
