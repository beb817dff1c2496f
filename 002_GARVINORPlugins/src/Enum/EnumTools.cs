/*
 * Typed wrappers returning enum T's members as values or as names.
 */
namespace GARVINOR.Plugins.Enum{

public static class EnumTools {

	public static T[] GetEnumValues<T> () {
		return (T[])System.Enum.GetValues (typeof (T));
	}

	public static string[] GetEnumNames<T> () {
		return System.Enum.GetNames (typeof (T));
	}
}
}
