/*
 * Resets a list passed by reference: clears it, or creates it when null, then optionally fills it
 * from initContent.
 */
using System.Collections.Generic;

namespace GARVINOR.Plugins.Collection{
public class CollectionTools {

		public static void Init<T> (ref List<T> list, IEnumerable<T> initContent = null) {
			if (list != null) {
				list.Clear ();
			} else {
				list = new List<T> ();
			}
			if (initContent != null) {
				list.AddRange (initContent);
			}
		}
}
}
