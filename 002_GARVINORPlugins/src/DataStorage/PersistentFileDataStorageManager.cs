/*
 * Stores the JSON in a file under persistentDataPath named after the data type, for example
 * Item.json for T_DATA Item.
 */
using UnityEngine;
using System;
using System.IO;

namespace GARVINOR.Plugins.DataStorage{
public class PersistentFileDataStorageManager<T_DATA> : JsonDataStorageManager<T_DATA> where T_DATA : StorableObject, new()
{

		string GetStorageFilePath(){
				string fileName = typeof(T_DATA).Name + ".json";
				return Path.Combine(UnityEngine.Application.persistentDataPath, fileName);
		}

		protected override string ReadObjectsSerial ()
		{
				string filePath = GetStorageFilePath();
				string fileContent = string.Empty;

				// A missing or unreadable file is logged and returns empty content, which
				// LoadObjects treats as an empty, loaded collection.
				try{
						fileContent = File.ReadAllText(filePath);
				}catch(Exception e){
						Debug.LogException(e);
				}

				return fileContent;
		}

		protected override void WriteObjectsSerial (string objectsSerial)
		{
				string filePath = GetStorageFilePath();
				
				// Write failures are only logged, and the in-memory objects stay as they are.
				try{
						File.WriteAllText(filePath, objectsSerial);
				}catch(Exception e){
						Debug.LogException(e);
				}
    }
}
}
