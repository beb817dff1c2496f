/*
 * Stores the element's data and renames its game object to the data's ToString text, so the data
 * must not be null.
 */
using UnityEngine;

namespace GARVINOR.Plugins.UI
{
    public class UIListElement<T> : AdvancedUIMonoBehaviour
    {
        public T ElementData { get; protected set; }

		public virtual void SetData(T elementData)
        {
            ElementData = elementData;
			name = ElementData.ToString();
        }
    }
}
