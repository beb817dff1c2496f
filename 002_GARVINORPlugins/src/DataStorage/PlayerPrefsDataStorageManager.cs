/*
 * Stores the JSON as a PlayerPrefs string under a key built from the configured name and the
 * serialization version.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace GARVINOR.Plugins.DataStorage{
public class PlayerPrefsDataStorageManager<T_DATA> : JsonDataStorageManager<T_DATA> where T_DATA : StorableObject, new()
{

		/// <summary>
		/// FormerlySerializedAs keeps values that were saved under the older field name.
		/// </summary>
		[SerializeField, FormerlySerializedAs("storagePropertyName")] protected string storagePlayerPrefKey;
		[SerializeField] protected int serializationVersion;
		[SerializeField] bool differentForEditor = true;

		protected string GetStoragePlayerPrefKey(){
				// Example: "Items" with version 3 gives "Items_3", so raising the version reads a
				// fresh, empty entry.
				return string.Format("{0}_{1}", storagePlayerPrefKey, serializationVersion);
		}

		protected override string ReadObjectsSerial ()
		{
				return PlayerPrefs.GetString (GetStoragePlayerPrefKey());
		}

		protected override void WriteObjectsSerial (string objectsSerial)
		{
				PlayerPrefs.SetString (GetStoragePlayerPrefKey(), objectsSerial);
    }
}
}
