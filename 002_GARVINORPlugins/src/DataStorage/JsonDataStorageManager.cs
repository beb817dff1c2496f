/*
 * Implements serialization with Json.NET: the object list is written as a JSON array using the
 * inspector-chosen formatting and read back as a T_DATA array.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace GARVINOR.Plugins.DataStorage{
public abstract class JsonDataStorageManager<T_DATA> : DataStorageManager<T_DATA> where T_DATA : StorableObject, new()
{

		[SerializeField] Formatting jsonFormat;
		/// <summary>
		/// Used in both directions, so settings changed by a subclass apply to reading and writing
		/// alike.
		/// </summary>
		protected JsonSerializerSettings jsonSettings = new JsonSerializerSettings();

		protected JsonDataStorageManager()
		{
		}

		protected override string SerializeObjects(List<T_DATA> objects)
		{
				return JsonConvert.SerializeObject(objects, jsonFormat, jsonSettings);
		}

		protected override T_DATA[] DeserializeObjects(string objectsSerial)
		{
				return JsonConvert.DeserializeObject<T_DATA[]>(objectsSerial, jsonSettings);
		}
    }
}
