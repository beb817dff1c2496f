namespace GARVINOR.Plugins.Collection{

public static class ArrayExtensions {

	public static bool Contains<T> (this T[] array, T item) {
		return IndexOf (array, item) >= 0;
	}

	public static int IndexOf<T> (this T[] array, T item) {
		return System.Array.IndexOf (array, item);
	}
}
}
