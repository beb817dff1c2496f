/*
 * Keeps the JSON in a serialized string field on the component; each write updates the field and
 * also logs an error about editor-only saving.
 */
using UnityEngine;

namespace GARVINOR.Plugins.DataStorage{
public class MonoBehaviourFieldDataStorageManager<T_DATA> : JsonDataStorageManager<T_DATA> where T_DATA : StorableObject, new()
{

		[SerializeField] string objectsSerial;

		protected override string ReadObjectsSerial ()
		{
				return objectsSerial;
		}

		protected override void WriteObjectsSerial (string objectsSerial)
		{
				this.objectsSerial = objectsSerial;
				Debug.LogError ("MonoBehaviourFieldDataStorageManager can only save in editor mode!");
        }
    }
}
