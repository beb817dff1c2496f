using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace GARVINOR.Plugins.DataStorage{
public abstract class JsonDataStorageManager<T_DATA> : DataStorageManager<T_DATA> where T_DATA : StorableObject, new()
{

		[SerializeField] Formatting jsonFormat;
		protected JsonSerializerSettings jsonSettings = new JsonSerializerSettings();

		protected JsonDataStorageManager()
		{
		}

		protected override string SerializeObjects(List<T_DATA> objects)
		{
				string serial = null;

				serial = JsonConvert.SerializeObject(objects, jsonFormat, jsonSettings);

				return serial;
		}

		protected override T_DATA[] DeserializeObjects(string objectsSerial)
		{
				T_DATA[] serializableObjects = null;

				serializableObjects = JsonConvert.DeserializeObject<T_DATA[]>(objectsSerial, jsonSettings);

				return serializableObjects;
		}
    }
}
