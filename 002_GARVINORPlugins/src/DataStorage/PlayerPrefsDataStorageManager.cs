using UnityEngine;
using UnityEngine.Serialization;

namespace GARVINOR.Plugins.DataStorage{
public class PlayerPrefsDataStorageManager<T_DATA> : JsonDataStorageManager<T_DATA> where T_DATA : StorableObject, new()
{

		[SerializeField, FormerlySerializedAs("storagePropertyName")] protected string storagePlayerPrefKey;
		[SerializeField] protected int serializationVersion;
		[SerializeField] bool differentForEditor = true;

		protected string GetStoragePlayerPrefKey(){
				string playerPrefKey = string.Format("{0}_{1}", storagePlayerPrefKey, serializationVersion);

				return playerPrefKey;
		}

		protected override string ReadObjectsSerial ()
		{
				string storagePlayerPrefKeyalue = GetStoragePlayerPrefKey();
				string objectsSerial = PlayerPrefs.GetString (storagePlayerPrefKeyalue);
				return objectsSerial;
		}

		protected override void WriteObjectsSerial (string objectsSerial)
		{
				string storagePlayerPrefKeyalue = GetStoragePlayerPrefKey();
				PlayerPrefs.SetString (storagePlayerPrefKeyalue, objectsSerial);
    }
}
}
